/*
 * Counts the global rank and percentage labels up to given values over three seconds using the
 * chosen ease. SetValues starts both tweens from the current targetRank and targetPercantage.
 * ResetAnimation kills both tweens, blanks the rank, shows "% 0" and zeroes both counters. Calling
 * ResetAnimation before SetValues makes the count start from zero. Without it, the count continues
 * from the last values.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIWelcomeAnimationRankInfo : MonoBehaviour {

    [SerializeField]
    private Text m_GlobalRankText;
    [SerializeField]
    private Text m_PercentageText;
    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private Tween globalRankTextTween;
    private Tween percantageTextTween;
    /// <summary>
    /// Running counters that the tweens write and the labels display, not the final values.
    /// </summary>
    private int targetRank = 0;
    private int targetPercantage = 0;
    private float animationDuration = 3f;

    public void SetValues(int rank, int rankPercentage)
    {
        UpdateGlobalRankText(rank);
        UpdatePercentageText(rankPercentage);
    }

    public void ResetAnimation()
    {
        ResetValues();
    }

    private void ResetValues()
    {
        // Expects SetValues to have run at least once, since both tween fields are null until
        // then.
        globalRankTextTween.Kill();
        percantageTextTween.Kill();

        m_GlobalRankText.text = string.Empty;
        m_PercentageText.text = "% 0";

        targetRank = 0;
        targetPercantage = 0;
    }

    private void UpdateGlobalRankText(int finalValue)
    {
        // The value counts as an integer; with the default OutExpo ease most of the change happens
        // early in the three seconds.
        globalRankTextTween = DOTween.To(() => targetRank,
                x => targetRank = x,
                finalValue,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    m_GlobalRankText.text = targetRank.ToString();
                })
                .OnComplete(() =>
                {
                });
    }

    private void UpdatePercentageText(int finalValue, bool isHideBlur = false)
    {
        percantageTextTween = DOTween.To(() => targetPercantage,
                x => targetPercantage = x,
                finalValue,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    // Shown with the percent sign first, for example "% 42".
                    m_PercentageText.text = "% " + targetPercantage.ToString();
                })
                .OnComplete(() =>
                {
                });
    }
}
