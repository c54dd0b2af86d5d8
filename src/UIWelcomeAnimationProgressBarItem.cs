/*
 * Plays a three-step intro for a progress bar. The empty mask fills over one second, then the name
 * image scales up from zero over half a second, then the filler fills to the stored fraction while
 * the percentage text counts up over one second. Each step starts from the previous tween's
 * OnComplete, and the optional callback runs when the count finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWelcomeAnimationProgressBarItem : MonoBehaviour
{
    [SerializeField] 
    private Image m_FillerMask;

    [SerializeField] 
    private Image m_EmptyMask;
    [SerializeField] 
    private Image m_NameImage;
    [SerializeField] 
    private Text m_AmountText;
    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private float animationDuration = 1f;
    
    private Tween targetAmountTextTween;
    private int targetAmount;
    private float percantage;
    private float _sizeOfBar;
    /// <summary>
    /// Callback stored by SetValue and invoked when the text count completes.
    /// </summary>
    private Action waitingCallback;

    private Tween m_EmptyMaskTween;
    private Tween m_NameScaleTween;
    private Tween m_FillerTween;
    
    private void Start()
    {
        // Starts from the reset look: masks empty, name image at zero scale and text cleared.
        this.StopAnimation();
    }

    public void SetValue(float _percantage, Action callback = null)
    {
        // Nothing is reset here; the chain begins from the current mask state.
        m_EmptyMaskTween = m_EmptyMask.DOFillAmount(1f, 1f).OnComplete(this.EmptyMaskComplete);
        percantage = _percantage;
        waitingCallback = callback;
    }

    private void EmptyMaskComplete()
    {
        m_NameScaleTween = m_NameImage.transform.DOScale(Vector2.one, 0.5f).OnComplete(this.SetProgressBarAsPercentage);
    }
    
    private void SetProgressBarAsPercentage()
    {
        // Clamped only above 1: 0.734 fills to 0.734 and shows "%73" after truncation.
        percantage = Mathf.Min(percantage, 1.0f);

        var percentageOfBar = (int) (percantage * 100.0f);
        m_FillerTween = m_FillerMask.DOFillAmount(percantage, 1);
        
        this.UpdateTargetAmountText(percentageOfBar, "%");
    }
    
    public void StopAnimation()
    {
        // Only playing tweens are killed. Killing without completing skips their OnComplete, so
        // the chain stops and the callback is not called.
        if (m_EmptyMaskTween != null && m_EmptyMaskTween.IsPlaying())
        {
            m_EmptyMaskTween.Kill();
        }

        if (m_NameScaleTween != null && m_NameScaleTween.IsPlaying())
        {
            m_NameScaleTween.Kill();
        }

        if (m_FillerTween != null && m_FillerTween.IsPlaying())
        {
            m_FillerTween.Kill();
        }

        if (targetAmountTextTween != null && targetAmountTextTween.IsPlaying())
        {
            targetAmountTextTween.Kill();
        }

        ResetValues();
    }

    private void ResetValues()
    {
        m_FillerMask.fillAmount = 0;
        m_AmountText.text = string.Empty;
        targetAmount = 0;
        m_NameImage.transform.localScale = Vector2.zero;
        m_EmptyMask.fillAmount = 0;
    }

    private void UpdateTargetAmountText(int finalValue, string prefix = "")
    {
        targetAmountTextTween = DOTween.To(() => targetAmount, (x) => targetAmount = x, finalValue, animationDuration).SetEase(m_EaseType)
            .OnUpdate(() =>
            {
                if (string.IsNullOrEmpty(prefix))
                {
                    m_AmountText.text = targetAmount.ToString();
                }
                else
                {
                    m_AmountText.text = string.Format("{0}{1}", prefix, targetAmount.ToString());;
                }
            }).OnComplete(() =>
            {
                if (waitingCallback != null)
                {
                    waitingCallback.Invoke();
                }
            });
    }
}
