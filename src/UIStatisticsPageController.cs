/*
 * Drives the statistics result page. When its canvas group becomes fully opaque, it animates a
 * fill graph, a rank counter and a percentage counter up to values read from FirebaseController.
 * When the alpha drops below full, it stops those tweens and clears the display. SetValues picks
 * one of two data sources: the adjustment-test ranking or the latest standard game. A
 * remote-config blur flag and the user's premium status decide whether the numbers are blurred,
 * the graph stays empty and the premium offer shows. The chosen mode is stored so a
 * premium-activation event can redraw the page in that same mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsPageController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Image m_GraphFillingImage;
    [SerializeField] private Text m_GlobalRankText;
    [SerializeField] private Text m_PercentageText;
    [SerializeField] private Image m_GlobalRankBlurImage;
    [SerializeField] private Image m_PercentageBlurImage;
    [SerializeField] private GameObject m_FacebookButton;
    [SerializeField] private GameObject m_GetPremiumArea;
    [SerializeField] private Ease m_EaseType = Ease.OutExpo;

    /// <summary>
    /// Length in seconds of every tween this page starts: the graph fill, the rank counter and the
    /// percentage counter.
    /// </summary>
    private float animationDuration = 3.0f;

    private Tween globalRankTextTween;
    private Tween percantageTextTween;
    private Tween fillAmountTween;

    /// <summary>
    /// Backing values the counter tweens animate. DOTween.To starts from whatever these hold, so
    /// ResetValues sets them back to 0 to make each showing count up from zero.
    /// </summary>
    private int targetRank;
    private int targetPercantage;
    /// <summary>
    /// Remembers which mode SetValues last drew, so the premium event handler can redraw the same
    /// mode.
    /// </summary>
    private bool isShowingAdjustmentResults;
    
    private void Start()
    {
        ResetValues();
    }

    /// <summary>
    /// Listens for premium activation only while enabled, and OnDisable removes the same handler.
    /// </summary>
    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActived;
    }
    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActived;
    }
    /// <summary>
    /// Full alpha (1 or more) shows the standard-test results and accepts input. Any lower alpha
    /// blocks input and clears the page.
    /// </summary>
    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;
        
        if (f >= 1)
        {
            SetValues();
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;

            ResetValues();
        }
    }

    /// <summary>
    /// The default false shows the latest standard game, and true shows the adjustment-test
    /// ranking.
    /// </summary>
    public void SetValues(bool isAdjustmentResults = false)
    {
        isShowingAdjustmentResults = isAdjustmentResults;

        if(isAdjustmentResults)
        {
            // Non-premium users with the adjustment blur flag on get an empty graph instead of the
            // animated one.
            if (!FirebaseController.Instance.IsPremiumUser && FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.AdjustmentTestResultIsBlur))
            {
                m_GraphFillingImage.fillAmount = 0;
            }
            else
            {
                // The rank ratio is used directly as the fill amount, while the percentage text
                // below gets it times 100, truncated. For example, 0.427 fills 42.7% of the graph
                // and shows 42.
                fillAmountTween = m_GraphFillingImage.DOFillAmount(FirebaseController.Instance.PlayerGeneralGlobalRankRatio, animationDuration).SetEase(m_EaseType);
            }

            UpdateGlobalRankText(FirebaseController.Instance.PlayerGeneralGlobalRank, FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.AdjustmentTestResultIsBlur));
            UpdatePercentageText((int)(FirebaseController.Instance.PlayerGeneralGlobalRankRatio * 100), FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.AdjustmentTestResultIsBlur));

            // The premium offer appears only when the blur flag is on and the user is not premium.
            // Otherwise it is hidden.
            if (FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.AdjustmentTestResultIsBlur))
                m_GetPremiumArea.SetActive(!FirebaseController.Instance.IsPremiumUser);
            else
                m_GetPremiumArea.SetActive(false);
        }
   
        else
        {
            // The ad is requested only for non-premium users when remote config enables it, and
            // before the graph is drawn.
            if (!FirebaseController.Instance.IsPremiumUser && FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.ShowAdsOnGlobalScore))
                AdmobController.Instance.ShowPassableAds();

            if (!FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur))
            {
                // Dividing by 100.0f keeps the division in floating point, so a score of 65 fills
                // 0.65 rather than the integer result 0.
                fillAmountTween = m_GraphFillingImage.DOFillAmount(FirebaseController.Instance.LatestPlayedGameBetterThanOverAHundred/100.0f, animationDuration).SetEase(m_EaseType);
                m_GetPremiumArea.SetActive(false);
            }
            else
            {
                // With the standard blur flag on, only premium users see the graph fill, and
                // non-premium users get an empty graph plus the premium offer.
                if (FirebaseController.Instance.IsPremiumUser)
                {
                    fillAmountTween = m_GraphFillingImage.DOFillAmount(FirebaseController.Instance.LatestPlayedGameBetterThanOverAHundred/100.0f, animationDuration).SetEase(m_EaseType);
                }
                else
                {
                    m_GraphFillingImage.fillAmount = 0;
                }

                m_GetPremiumArea.SetActive(!FirebaseController.Instance.IsPremiumUser);
            }

            
            // STANDART TEST
            UpdateGlobalRankText(FirebaseController.Instance.LatestPlayedGameGlobalRank,FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur));
            UpdatePercentageText(FirebaseController.Instance.LatestPlayedGameBetterThanOverAHundred, FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur));
        }
        


        // The Facebook button shows only for users who are logged in with Facebook and are also
        // premium.
        if (FirebaseController.Instance.IsFacebookLogin)
        {
            m_FacebookButton.SetActive(FirebaseController.Instance.IsPremiumUser);
        }
        else
        {
            m_FacebookButton.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the three tweens, then empties the graph and texts and zeroes the counter targets so
    /// the next SetValues animates from zero. Start calls this so the page first appears blank.
    /// </summary>
    private void ResetValues()
    {
        globalRankTextTween.Kill();
        percantageTextTween.Kill();
        fillAmountTween.Kill();

        m_GraphFillingImage.fillAmount = 0;

        m_GlobalRankText.text = string.Empty;

        m_PercentageText.text = "% " + 0; ;

        targetRank = 0;
        targetPercantage = 0;

    }

    /// <summary>
    /// With the blur flag off, the overlay is always hidden. With it on, the overlay hides only for
    /// premium users.
    /// </summary>
    private void UpdateGlobalRankText(int finalValue, bool remoteConfigIsBlur = true)
    {
        if (!remoteConfigIsBlur)
            m_GlobalRankBlurImage.gameObject.SetActive(false);

        else
            m_GlobalRankBlurImage.gameObject.SetActive(!FirebaseController.Instance.IsPremiumUser);

        // The rank is clamped to at least 1, so 0 or -3 shows as 1.
        if (finalValue < 1)
            finalValue = 1;

        // Tweens the int field targetRank from its current value to the clamped rank. The OnUpdate
        // callback copies it into the text on each step.
        globalRankTextTween = DOTween.To(() => targetRank, x => targetRank = x, finalValue, animationDuration).SetEase(m_EaseType);
        globalRankTextTween.OnUpdate(() =>
        {
            m_GlobalRankText.text = targetRank.ToString();

            
        }).OnComplete(() => {

        });
        
    }

    private void UpdatePercentageText(int finalValue, bool remoteConfigIsBlur = true)
    {
        if (!remoteConfigIsBlur)
            m_PercentageBlurImage.gameObject.SetActive(false);

        else
            m_PercentageBlurImage.gameObject.SetActive(!FirebaseController.Instance.IsPremiumUser);

        // Capped at 100, so 130 shows as "% 100". Values below 0 pass through unchanged.
        if (finalValue > 100)
            finalValue = 100;

        // Same counter scheme as the rank, written with a "% " prefix, so 42 reads "% 42".
        percantageTextTween = DOTween.To(() => targetPercantage, x => targetPercantage = x, finalValue, animationDuration).SetEase(m_EaseType);
        percantageTextTween.OnUpdate(() =>
        {
            m_PercentageText.text = "% " + targetPercantage.ToString();

            
        }).OnComplete(() => {

        });
    }
    /// <summary>
    /// The premium flag argument is ignored, because SetValues re-reads premium status itself in
    /// the mode last shown.
    /// </summary>
    private void FirebaseController_OnPremiumActived(bool obj)
    {
        SetValues(isShowingAdjustmentResults);
    }
}
