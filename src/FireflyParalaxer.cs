/*
 * Scrolls a row of child sprites leftward as an endless background strip pinned to the top or
 * bottom of the screen. Start lines the children up edge to edge using the first child's size.
 * Whenever the leftmost tile drifts far enough off screen, it is moved behind the rightmost tile
 * and rotated to the end of the list, so list order always matches left-to-right order.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FireflyParalaxer : MonoBehaviour
{
    [SerializeField] private bool isSnappingUp;
    [SerializeField] private bool isMoving;

    private float moveSpeed;
    private Vector2 pos;
    private Vector2 screenCorner;
    private Vector2 extents;

    private List<SpriteRenderer> mySpriteRenderers = new List<SpriteRenderer>();

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }

        set
        {
            isMoving = value;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }

        set
        {
            moveSpeed = value;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        if (isSnappingUp)
        {
            // A point two pixels beyond the top or bottom screen edge. The strip's outer edge is
            // aligned to it.
            screenCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height + 2));
        }
        else
        {
            screenCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, -2));
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            mySpriteRenderers.Add(transform.GetChild(i).GetComponent<SpriteRenderer>());
            mySpriteRenderers[i].gameObject.SetActive(true);
        }
        // Every tile is assumed to share the first child's size, and at least one child is needed.
        extents = mySpriteRenderers[0].bounds.extents;

        if (isSnappingUp)
        {
            transform.position = new Vector3(0, screenCorner.y - extents.y);
        }
        else
        {
            transform.position = new Vector3(0, screenCorner.y + extents.y);
        }
        for (int i = 0; i < mySpriteRenderers.Count; i++)
        {
            // Tiles sit at (2i - 1) times the half-width. With extents.x = 5 they land at -5,
            // 5 and 15.
            mySpriteRenderers[i].transform.localPosition = Vector3.right * (2 * i - 1) * extents.x;
        }
    }

    private void Update()
    {
        if (!isMoving)
        {
            return;
        }
        foreach (SpriteRenderer spr in mySpriteRenderers)
        {
            spr.transform.localPosition += Vector3.left * moveSpeed * Time.deltaTime;
        }
        
        CheckDispose();
    }

    private void CheckDispose()
    {
        // Local x is compared with world x. This works because Start sets the parent's x to 0.
        // With a left edge of -9 and extents.x of 5, a tile is recycled below -17 and placed 10
        // units past the last tile.
        if(mySpriteRenderers[0].transform.localPosition.x < screenCorner.x - extents.x - 3.0f)
        {
            float right = mySpriteRenderers[mySpriteRenderers.Count - 1].transform.localPosition.x + 2 * extents.x;
            mySpriteRenderers[0].transform.localPosition = right * Vector2.right;
            SpriteRenderer sr = mySpriteRenderers[0];
            mySpriteRenderers.RemoveAt(0);
            mySpriteRenderers.Add(sr);
        }
    }
}
