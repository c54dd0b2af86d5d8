/*
 * Shows or hides the already-member popup through its CanvasGroup; the popup accepts input only at
 * full opacity.
 */
using UnityEngine;

public class UIAlreadyMemberController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    private void Start() 
    {
        
    }

    private void Update() 
    {
        
    }

    /// <summary>
    /// Any value below 1, including the dimmed 0.8, leaves the group visible but unable to receive
    /// clicks or block raycasts.
    /// </summary>
    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            m_CanvasGroup.blocksRaycasts        = true;
            m_CanvasGroup.interactable          = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts        = false;
            m_CanvasGroup.interactable          = false;
        }
    }
}
