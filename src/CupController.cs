using UnityEngine;

/// <summary>
/// A cup that slides to a new place on an arc (passing the other cup of the swap) and lifts to show what is under it.
/// The ball under it is seen only while the cup is lifted.
/// </summary>
public class CupController : MonoBehaviour
{
    public GameObject reflection;
    public Vector3 current_position;
    public Vector3 target_position;
    public GameObject ball_gameobject;
    public bool has_ball;

    private Vector3 m_MoveStart;
    private float m_MoveProgress = 1;
    private float m_AnimationSpeed = 1;
    private bool m_IsLifted;
    private float m_Lift;

    private const float k_LiftHeight = 1.5f;
    private const float k_ArcHeight = 0.6f;
    private const float k_BallHeight = 0.5f;

    private void Start()
    {
        if (ball_gameobject != null)
        {
            ball_gameobject.GetComponent<SpriteRenderer>().enabled = m_IsLifted;
        }
    }

    public void ToggleCup()
    {
        m_IsLifted = !m_IsLifted;
        if (ball_gameobject != null)
        {
            ball_gameobject.GetComponent<SpriteRenderer>().enabled = m_IsLifted;
        }
    }

    public void SetAnimationSpeed(float speed)
    {
        m_AnimationSpeed = speed;
    }

    public void MoveToTarget()
    {
        m_MoveStart = current_position;
        current_position = target_position;
        m_MoveProgress = 0;
    }

    private void Update()
    {
        m_Lift = Mathf.Lerp(m_Lift, m_IsLifted ? k_LiftHeight : 0, 10 * Time.deltaTime);

        Vector3 ground_position = current_position;
        if (m_MoveProgress < 1)
        {
            m_MoveProgress = Mathf.Min(1, m_MoveProgress + Time.deltaTime * m_AnimationSpeed);
            float side = current_position.x > m_MoveStart.x ? 1 : -1;
            ground_position = Vector3.Lerp(m_MoveStart, current_position, m_MoveProgress)
                + Vector3.up * side * k_ArcHeight * Mathf.Sin(m_MoveProgress * 180 * Mathf.Deg2Rad);
        }

        transform.localPosition = ground_position + Vector3.up * m_Lift;
        if (reflection != null)
        {
            reflection.transform.localPosition = ground_position + Vector3.down * transform.localScale.y;
        }
        if (ball_gameobject != null)
        {
            ball_gameobject.transform.localPosition = new Vector3(0, k_BallHeight - m_Lift / transform.localScale.y, 10);
        }
    }
}
