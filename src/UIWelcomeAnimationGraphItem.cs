/*
 * Animates an image's fillAmount from zero to the given value over three seconds with an eased
 * tween. A reset kills a running tween and empties the image at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWelcomeAnimationGraphItem : MonoBehaviour
{
    [SerializeField]
    private Image m_GraphFillingImage;
    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private float animationDuration = 3f;
    
    private Tween fillAmountTween;

    public void SetValues(float successPercentage)
    {
        ResetValues();
        fillAmountTween = m_GraphFillingImage.DOFillAmount(successPercentage, animationDuration).SetEase(m_EaseType);
    }

    public void ResetAnimation()
    {
        ResetValues();
    }
    
    private void ResetValues()
    {
        if (this.fillAmountTween != null)
        {
            this.fillAmountTween.Kill();
        }
        m_GraphFillingImage.fillAmount = 0;
    }
}
