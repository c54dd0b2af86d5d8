/*
 * Holds one fisher's line, sprite and tap collider. When the line is given a target, its last
 * point is pinned to that target every frame.
 */
using UnityEngine;

public class FishingOption : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform lineStart;
    public SpriteRenderer manSprite;
    private Collider2D collider2D;
    Transform target;
    private void Start()
    {

    }

    private void Update()
    {
        if (target)
        {
            // Following the target keeps the line end on the swinging mark or fish, which move
            // after the curve was sampled.
            lineRenderer.SetPosition(lineRenderer.positionCount-1, target.position);
        }
    }

    public void SetColliderState(bool state)
    {
        // The collider is looked up on first use and cached after that.
        if (collider2D == null)
            collider2D = GetComponent<Collider2D>();
        collider2D.enabled = state;
    }

    public void LineRendererState(bool state)
    {
        lineRenderer.enabled = state;
    }

    public void SetManSprite(Sprite sprite)
    {
        manSprite.sprite = sprite;
    }

    public void SnapMyLineTo(Transform _target)
    {
        target = _target;
    }

    public void SetLineRendererPosition(Vector3[] positions)
    {
        lineRenderer.positionCount = positions.Length;
        lineRenderer.SetPositions(positions);
    }
}
