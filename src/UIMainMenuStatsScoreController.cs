/*
 * Fills a stats panel with the player's average score for each game category and in total, shown
 * as brain-part animations and as progress bars. ChangeAlpha refreshes the values each time the
 * canvas group becomes fully opaque. The premium activation event refreshes them again, so the
 * lock object follows a change in status at once. Each category bar gets a 0 to 1 fraction of the
 * maximum game score, plus the raw score for display.
 */
using UnityEngine;
using DG.Tweening;

public class UIMainMenuStatsScoreController : MonoBehaviour, ICanvasHolder
{
    #region Variables
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private UIProgressBarItem m_TotalScoreProgressBar;

    [SerializeField] private UIBrainAnimationController m_BrainAnimation;

    [SerializeField] private UIProgressBarItem m_MemoryProgressBar;
    [SerializeField] private UIProgressBarItem m_ArithmeticProgressBar;
    [SerializeField] private UIProgressBarItem m_LogicProgressBar;
    [SerializeField] private UIProgressBarItem m_VisualProgressBar;

    /// <summary>
    /// Shown for non-premium users; the values underneath are still computed and filled.
    /// </summary>
    [SerializeField] GameObject m_PremiumLockObject;
    #endregion

    #region Unity Functions

    private void OnEnable()
    {
        // Premium changes are handled only while this object is enabled.
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    #endregion

    #region Public Functions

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
        }
    }
    #endregion

    #region Private Functions

    private void SetValues()
    {
        m_PremiumLockObject.SetActive(!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);

        // Each average is read once and reused for both the animation label and the bar.
        int memoryScore = FirebaseController.Instance.GetAverageGameCategoryScore(GameCategories.MemoryGame);
        int arithmeticScore = FirebaseController.Instance.GetAverageGameCategoryScore(GameCategories.ArithmeticGame);
        int logicScore = FirebaseController.Instance.GetAverageGameCategoryScore(GameCategories.LogicGame);
        int visualScore = FirebaseController.Instance.GetAverageGameCategoryScore(GameCategories.VisualGame);

        // Brain parts are addressed by index 0 to 3, in the same category order as the averages
        // above.
        m_BrainAnimation.StartBrainShowinAnimationOnSpecificPart(0, memoryScore.ToString());
        m_BrainAnimation.StartBrainShowinAnimationOnSpecificPart(1, arithmeticScore.ToString());
        m_BrainAnimation.StartBrainShowinAnimationOnSpecificPart(2, logicScore.ToString());
        m_BrainAnimation.StartBrainShowinAnimationOnSpecificPart(3, visualScore.ToString());

        // The float cast makes the division fractional: an average of 450 against a maximum of
        // 1000 gives 0.45 instead of 0.
        m_MemoryProgressBar.SetValue((float)memoryScore / FirebaseController.Instance.StaticValues.MaxGameScore, memoryScore);
        m_ArithmeticProgressBar.SetValue((float)arithmeticScore / FirebaseController.Instance.StaticValues.MaxGameScore, arithmeticScore);
        m_LogicProgressBar.SetValue((float)logicScore / FirebaseController.Instance.StaticValues.MaxGameScore, logicScore);
        m_VisualProgressBar.SetValue((float)visualScore / FirebaseController.Instance.StaticValues.MaxGameScore, visualScore);


        // The total bar takes a percentage and a score already computed by the controller instead
        // of dividing here.
        m_TotalScoreProgressBar.SetValue(
            FirebaseController.Instance.PlayerAvarageTotalGamesScorePercantage,
            FirebaseController.Instance.PlayerAvarageTotalGamesScore);
    }


    private void FirebaseController_OnPremiumActive(bool result)
    {
        SetValues();
    }
    #endregion
}
