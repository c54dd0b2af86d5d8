using UnityEngine;

/// <summary>
/// A cube that drops from above onto its place while its shadow on the ground fades in and grows.
/// </summary>
public class CubeController : MonoBehaviour
{
    public SpriteRenderer shadow_renderer;
    public bool has_shadow;

    private Vector3 m_StartPosition;
    private Vector3 m_TargetPosition;
    private float m_MoveProgress = 1;

    private const float k_FallTime = 0.3f;

    public void MoveToTargetPosition(Vector3 target)
    {
        m_StartPosition = transform.localPosition;
        m_TargetPosition = target;
        m_MoveProgress = 0;
    }

    private void Update()
    {
        if (m_MoveProgress >= 1)
        {
            return;
        }

        m_MoveProgress = Mathf.Min(1, m_MoveProgress + Time.deltaTime / k_FallTime);
        transform.localPosition = Vector3.Lerp(m_StartPosition, m_TargetPosition, m_MoveProgress * m_MoveProgress);
        if (has_shadow)
        {
            shadow_renderer.color = new Color(1, 1, 1, m_MoveProgress);
            shadow_renderer.transform.localScale = Vector3.one * m_MoveProgress;
        }
    }
}
