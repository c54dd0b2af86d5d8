/*
 * Shows how the player compares globally: a progress bar for each game category, plus a graph, a
 * rank panel and a total bar that all use the general global rank ratio. Values are reloaded each
 * time the panel reaches full alpha and whenever the premium event fires, and the premium lock
 * overlay stays visible for non-premium users.
 */
using UnityEngine;

public class UIMainMenuStatsCompareController : MonoBehaviour, ICanvasHolder {

	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private UIProgressBarItem m_TotalScoreProgressBar;
	[SerializeField] private UIGraphItem m_Graph;
	[SerializeField] private UIRankInfoItem m_RankInfo;
	[SerializeField] private UIProgressBarItem m_MemoryProgressBar;
	[SerializeField] private UIProgressBarItem m_ArithmeticProgressBar;
	[SerializeField] private UIProgressBarItem m_LogicProgressBar;
	[SerializeField] private UIProgressBarItem m_VisualProgressBar;
	[SerializeField] private GameObject m_PremiumLockObject;
	private void OnEnable()
	{
		FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
	}
	
	private void OnDisable()
	{
		FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
	}

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		// Any alpha under 1 blocks input; values are loaded only on the fully visible call.
		if (f >= 1f)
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

	public void SetValues()
	{
		m_PremiumLockObject.SetActive(!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);

		m_MemoryProgressBar.SetValue(FirebaseController.Instance.GetCompareResultByGameCategory(GameCategories.MemoryGame));
		m_ArithmeticProgressBar.SetValue(FirebaseController.Instance.GetCompareResultByGameCategory(GameCategories.ArithmeticGame));
		m_LogicProgressBar.SetValue(FirebaseController.Instance.GetCompareResultByGameCategory(GameCategories.LogicGame));
		m_VisualProgressBar.SetValue(FirebaseController.Instance.GetCompareResultByGameCategory(GameCategories.VisualGame));
		// The same ratio feeds the graph, the rank panel and the total bar, so the three agree;
		// the graph gets false as its second argument.
		m_Graph.SetValues(FirebaseController.Instance.PlayerGeneralGlobalRankRatio, false);
		m_RankInfo.SetValues(FirebaseController.Instance.PlayerGeneralGlobalRank, FirebaseController.Instance.PlayerGeneralGlobalRankRatio);
		m_TotalScoreProgressBar.SetValue(FirebaseController.Instance.PlayerGeneralGlobalRankRatio);
	}

	private void FirebaseController_OnPremiumActive(bool result)
	{
		SetValues();
	}
}
