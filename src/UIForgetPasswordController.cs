/*
 * Forgot-password page. Its CanvasGroup alpha sets visibility, and raycasts and interaction are on
 * only at alpha 1 or above, so an alpha of 0 hides the page and disables it.
 */
using UnityEngine;

public class UIForgetPasswordController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }
}
