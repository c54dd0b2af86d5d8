using UnityEngine;

/// <summary>
/// A cube that drops from above onto its place while its shadow on the ground fades in and grows.
/// </summary>
public class CubeController : MonoBehaviour
{
    public SpriteRenderer shadow_renderer;
    public bool has_shadow;

    private Vector3 start_position;
    private Vector3 target_position;
    private float move_progress = 1;

    private const float fall_time = 0.3f;

    public void MoveToTargetPosition(Vector3 target)
    {
        start_position = transform.localPosition;
        target_position = target;
        move_progress = 0;
    }

    private void Update()
    {
        if (move_progress >= 1)
        {
            return;
        }

        move_progress = Mathf.Min(1, move_progress + Time.deltaTime / fall_time);
        transform.localPosition = Vector3.Lerp(start_position, target_position, move_progress * move_progress);
        if (has_shadow)
        {
            shadow_renderer.color = new Color(1, 1, 1, move_progress);
            shadow_renderer.transform.localScale = Vector3.one * move_progress;
        }
    }
}
