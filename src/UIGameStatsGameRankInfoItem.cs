/*
 * Shows a player's global rank and rank percentage as two text labels that animate to new values
 * with DOTween, but only for premium users, while other users see placeholders. Each requested
 * value is stored before the premium check, so the premium-change handler can replay the numbers
 * once premium turns on. OnEnable subscribes to the controller's premium event and applies the
 * current state at once; OnDisable unsubscribes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStatsGameRankInfoItem : MonoBehaviour
{
    [SerializeField]
    private Text m_GlobalRankText;

    [SerializeField]
    private Text m_PercentageText;

    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private float animationDuration = 3;

    private Tween globalRankTextTween;
    private Tween percantageTextTween;

    /// <summary>
    /// The value each rank tween drives and starts from, so a new animation begins at the last
    /// number reached instead of at zero.
    /// </summary>
    private int targetRank;
    private int targetPercantage;

    /// <summary>
    /// The last requested values, kept even for non-premium users so they can be shown if premium
    /// is activated later.
    /// </summary>
    private int storedGlobalRank;
    private int storedPercentageValue;

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        // Applies the current premium state right away, so the labels are correct without waiting
        // for the event to fire.
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    public void SetValues(int rank, int rankPercentage)
    {
        UpdateGlobalRankText(rank);
        UpdatePercentageText(rankPercentage);
    }

    /// <summary>
    /// Fraction overload: values from 0 to 1 are scaled to percent (0.37 becomes 37), and values
    /// above 1 are taken as percent already. The int cast truncates, so 0.999 becomes 99.
    /// </summary>
    public void SetValues(int rank, float rankPercentage)
    {

        UpdateGlobalRankText(rank);

        if (rankPercentage <= 1 && rankPercentage >= 0)
        {
            rankPercentage *= 100;
        }

        UpdatePercentageText((int)rankPercentage);
    }

    public void SetRandomValues()
    {
        // Integer Random.Range excludes its upper bound, so this gives rank 1 to 999 and percent 0
        // to 99.
        UpdateGlobalRankText(Random.Range(1, 1000));
        UpdatePercentageText(Random.Range(0, 100));
    }

    private void ResetValues()
    {
        globalRankTextTween.Kill();
        percantageTextTween.Kill();

        m_GlobalRankText.text = string.Empty;
        m_PercentageText.text = "% 0";
        targetRank = 0;
        targetPercantage = 0;
    }

    private void UpdateGlobalRankText(int finalValue)
    {
        storedGlobalRank = finalValue;
        // Any running rank tween is stopped first, so two tweens never write the same label.
        globalRankTextTween.Kill();

        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            // A rank of zero is shown as "--" and starts no animation.
            if (finalValue == 0)
            {
                m_GlobalRankText.text = "--";
                return;
            }

            // Counts targetRank toward finalValue over animationDuration seconds, and OnUpdate
            // writes each intermediate value to the label.
            globalRankTextTween = DOTween.To(() => targetRank, x => targetRank = x, finalValue, animationDuration).SetEase(m_EaseType);
            globalRankTextTween.OnUpdate(() =>
            {
                m_GlobalRankText.text = targetRank.ToString();
            }).OnComplete(() =>
            {
            });
        }
        else
        {
            m_GlobalRankText.text = "--";
        }
    }

    private void UpdatePercentageText(int finalValue)
    {
        storedPercentageValue = finalValue;
        percantageTextTween.Kill();

        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            // A zero percentage shows "%--" instead of animating.
            if (finalValue == 0)
            {
                m_PercentageText.text = "%--";
                return;
            }

            percantageTextTween = DOTween.To(() => targetPercantage, x => targetPercantage = x, finalValue, animationDuration).SetEase(m_EaseType);
            percantageTextTween.OnUpdate(() =>
            {
                // The result looks like "% 37".
                m_PercentageText.text = "% " + targetPercantage.ToString();
            }).OnComplete(() =>
            {
            });
        }
        else
        {
            m_PercentageText.text = "%--";
        }
    }

    private void FirebaseController_OnPremiumActive(bool isPremiumUser)
    {
        // For non-premium users this shows an empty rank and "% 0", not the "--" placeholders the
        // update methods use. For premium users it replays the stored values.
        if (!isPremiumUser)
        {
            m_GlobalRankText.text = string.Empty;
            m_PercentageText.text = "% 0";
        }
        else
        {
            UpdateGlobalRankText(storedGlobalRank);
            UpdatePercentageText(storedPercentageValue);
        }
    }
}
