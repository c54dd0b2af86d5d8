/*
 * Singleton popup that asks the user to rate the app. ShowRequestOfRating stores a callback and
 * shows the popup, and the accept or decline action reports true or false to that callback before
 * hiding the popup.
 */
using System;
using UnityEngine;

public class UIAndroidRateAskingPopupController : GenericSingletonClass<UIAndroidRateAskingPopupController>, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;
    private Action<bool> m_RatingAnswer;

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


    public void ShowRequestOfRating(Action<bool> onAnswered)
    {
        m_RatingAnswer = onAnswered;
        ChangeAlpha(1f);
    }

    public void AcceptRequest()
    {
        string link = string.Format("market://details?id={0}", Application.identifier);
        Application.OpenURL(link);
        if (m_RatingAnswer != null) m_RatingAnswer(true);
        HideCanvas();
    }

    public void DeclineRequest()
    {
        if (m_RatingAnswer != null) m_RatingAnswer(false);
        HideCanvas();
    }
    private void HideCanvas() { ChangeAlpha(0f); }
}
