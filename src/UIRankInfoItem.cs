/*
 * Shows a global rank and a rank percentage as numbers that count up with an eased tween, each
 * under a blur image. The blurs follow the premium state: OnEnable subscribes to the premium event
 * and applies the current state at once. Each SetValues call shows the blurs to non-premium users
 * unless isHideBlur is true. SetValuesPremium instead stops both tweens and shows dashes.
 */
using DG.Tweening;
using OPS.Obfuscator.Attribute;
using UnityEngine;
using UnityEngine.UI;

public class UIRankInfoItem : MonoBehaviour
{
    [SerializeField]
    private Text m_GlobalRankText;
    [SerializeField]
    private Text m_PercentageText;
    [SerializeField]
    private Image m_GlobalRankBlurImage;
    [SerializeField] 
    private Image m_PercentageBlurImage;
    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;
    
    private float animationDuration = 3f;
    
    /// <summary>
    /// Handles of the running count tweens, killed before a replacement starts so an older count
    /// stops writing the text.
    /// </summary>
    private Tween globalRankTextTween;
    private Tween percantageTextTween;
    /// <summary>
    /// Current displayed counts. The tweens start from them, so a second SetValues counts on from
    /// the last value rather than from zero.
    /// </summary>
    private int targetRank;
    private int targetPercantage; 
    
    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        
        // Applies the current state right away instead of waiting for the next event.
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    /// <summary>
    /// int value
    /// </summary>
    public void SetValues(int rank, int rankPercentage, bool isHideBlur = false)
    {
        UpdateGlobalRankText(rank, isHideBlur);
        UpdatePercentageText(rankPercentage, isHideBlur);
    }
    
    /// <summary>
    /// float value
    /// </summary>
    public void SetValues(int rank, float rankPercentage)
    {
        // Values strictly between 0 and 1 are read as fractions, so 0.42 becomes 42. Both 0 and 1
        // pass unchanged, and the cast truncates, so 0.999 gives 99.
        if (rankPercentage > 0.0f && rankPercentage < 1.0f)
        {
            rankPercentage = rankPercentage * 100.0f;
        }
        
        this.SetValues(rank, (int)rankPercentage);
    }

    public void SetValuesPremium()
    {
        globalRankTextTween.Kill();
        percantageTextTween.Kill();
        m_GlobalRankText.text = "--";
        m_PercentageText.text = "--%";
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

    private void UpdateGlobalRankText(int finalValue, bool isHideBlur = false)
    {
        if (isHideBlur)
        {
            m_GlobalRankBlurImage.gameObject.SetActive(false);
        }
        else
        {
            m_GlobalRankBlurImage.gameObject.SetActive(!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
        }
    
        // Rank is at least 1, so a rank of 0 or below counts to 1.
        finalValue = Mathf.Max(finalValue, 1);
        
        globalRankTextTween.Kill();
        globalRankTextTween = DOTween.To(() => targetRank, (x) => targetRank = x, finalValue, animationDuration).SetEase(m_EaseType)
            .OnUpdate(() =>
            {
                m_GlobalRankText.text = targetRank.ToString();
            }).OnComplete(() =>
            {
                
            });
    }

    private void UpdatePercentageText(int finalValue, bool isHideBlur = false)
    {
        if (isHideBlur)
        {
            m_PercentageBlurImage.gameObject.SetActive(false);
        }
        else
        {
            m_PercentageBlurImage.gameObject.SetActive(!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
        }
        
        // Capped only from above: 130 counts to 100, while a negative value passes through.
        finalValue = Mathf.Min(finalValue, 100);
        percantageTextTween.Kill();
        percantageTextTween = DOTween.To(() => targetPercantage, (x) => targetPercantage = x, finalValue, animationDuration).SetEase(m_EaseType)
            .OnUpdate(() =>
            {
                // The percent sign leads the number, as in "% 42".
                m_PercentageText.text = "% " + targetPercantage.ToString();
            }).OnComplete(() =>
            {
                
            });
    }
    
    private void FirebaseController_OnPremiumActive(bool isPremiumUser)
    {
        m_GlobalRankBlurImage.gameObject.SetActive(!isPremiumUser);
        m_PercentageBlurImage.gameObject.SetActive(!isPremiumUser);
    }
}
