using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial hand: it goes from position to position, presses where a press is shown, and where the
/// player has to tap it waits for ClickAction before it goes on.
/// </summary>
public class TutorialHandController : MonoBehaviour
{
    public static TutorialHandController Instance;

    [SerializeField] private GameObject m_Hand;
    [SerializeField] private float m_MoveTime = 0.5f;
    [SerializeField] private float m_PressTime = 0.4f;

    private Queue<TutorialHandClass> m_Positions = new Queue<TutorialHandClass>();
    private TutorialHandClass m_Current;
    private bool m_HideWhenDone;
    private bool m_IsUIPosition;
    private float m_Timer;

    private void Awake()
    {
        Instance = this;
    }

    /// <param name="hideWhenDone">hide the hand after the last position (else it stays there)</param>
    /// <param name="isUIPosition">positions are anchored positions on the canvas, not world positions</param>
    public void AnimateHandToPositions(Queue<TutorialHandClass> positions, bool hideWhenDone = false, bool isUIPosition = false)
    {
        m_Positions = new Queue<TutorialHandClass>(positions);
        m_HideWhenDone = hideWhenDone;
        m_IsUIPosition = isUIPosition;
        m_Hand.SetActive(m_Positions.Count > 0);
        NextPosition();
    }

    /// <summary>The hand starts at startPosition and then goes through the positions (a drag).</summary>
    public void AnimateHandToPositions(Queue<TutorialHandClass> positions, Vector3 startPosition, bool hideWhenDone)
    {
        AnimateHandToPositions(positions, hideWhenDone);
        SetHandPosition(startPosition);
    }

    public void ClickAction()
    {
        if (m_Current != null && m_Current.isWaitingClickAction)
        {
            NextPosition();
        }
    }

    public void HideTutorial()
    {
        m_Positions.Clear();
        m_Current = null;
        m_Hand.SetActive(false);
    }

    private void NextPosition()
    {
        m_Timer = 0;
        if (m_Positions.Count > 0)
        {
            m_Current = m_Positions.Dequeue();
        }
        else
        {
            m_Current = null;
            if (m_HideWhenDone)
            {
                m_Hand.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (m_Current == null)
        {
            return;
        }

        m_Timer += Time.deltaTime;
        if (m_Timer < m_MoveTime)
        {
            SetHandPosition(Vector3.Lerp(GetHandPosition(), m_Current.postition, m_Timer / m_MoveTime));
            return;
        }
        SetHandPosition(m_Current.postition);

        float press_timer = m_Timer - m_MoveTime;
        if (m_Current.isRequireClickAnimation && (press_timer < m_PressTime || (m_Current.isWaitingClickAction && m_Current.isClickAnimationRequireLoop)))
        {
            m_Hand.transform.localScale = Vector3.one * (1 - 0.2f * Mathf.Sin(press_timer % m_PressTime / m_PressTime * 180 * Mathf.Deg2Rad));
            return;
        }
        m_Hand.transform.localScale = Vector3.one;

        if (!m_Current.isWaitingClickAction)
        {
            NextPosition();
        }
    }

    private Vector3 GetHandPosition()
    {
        return m_IsUIPosition ? (Vector3)((RectTransform)m_Hand.transform).anchoredPosition : m_Hand.transform.position;
    }

    private void SetHandPosition(Vector3 position)
    {
        if (m_IsUIPosition)
        {
            ((RectTransform)m_Hand.transform).anchoredPosition = position;
        }
        else
        {
            m_Hand.transform.position = position;
        }
    }
}
