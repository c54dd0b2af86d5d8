/*
 * Animates an Image's fill amount up to a success ratio. The animation runs for premium users, or
 * for any user when the caller passes isHideBlur; otherwise the fill stays empty. Each call first
 * stops the previous tween and resets the fill to 0, so every animation starts from empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGraphItem : MonoBehaviour
{
    [SerializeField]
    private Image m_GraphFillingImage;

    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private float animationDuration = 3;

    private Tween fillAmountTween;

    public void SetValues(float successPercentage, bool isHideBlur = false)
    {
        ResetValues();

        // Only the upper bound is capped here (1.4 becomes 1). The lower bound is not checked.
        if (successPercentage > 1)
        {
            successPercentage = 1;
        }

        // isHideBlur skips the premium check entirely.
        if (isHideBlur)
        {
            fillAmountTween = m_GraphFillingImage.DOFillAmount(successPercentage, animationDuration).SetEase(m_EaseType);
        }
        else
        {
            if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
            {
                fillAmountTween = m_GraphFillingImage.DOFillAmount(successPercentage, animationDuration).SetEase(m_EaseType);
            }
            else
            {
                m_GraphFillingImage.fillAmount = 0;
            }
        }
    }

    private void ResetValues()
    {
        if (fillAmountTween != null)
        {
            fillAmountTween.Kill();
        }
        m_GraphFillingImage.fillAmount = 0;
    }
}
