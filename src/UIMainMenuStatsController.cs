/*
 * Hosts the stats page and switches among its score, compare, games and progress panels when top
 * bar buttons are clicked. ChangeState hides all four panels, shows the chosen one and stores it.
 * Showing this page applies the stored state again, so the chosen panel receives ChangeAlpha(1)
 * each time the page appears.
 */
using UnityEngine;

public class UIMainMenuStatsController : MonoBehaviour, ICanvasHolder {

	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private UIMainMenuStatsScoreController m_ScoreController;
	[SerializeField] private UIMainMenuStatsCompareController m_CompareController;
	[SerializeField] private UIMainMenuStatsGamesController m_GamesController;
	[SerializeField] private UIMainMenuStatsProgressController m_ProgressController;
	[SerializeField] private UIStatsTopBarController m_StatsTopBarController;

	public enum StatsMenuTypes
	{
		HIDDEN = -1,
		SCORE = 0,
		COMPARE = 1,
		GAMES = 2,
		PROGRESS = 3
	}

	/// <summary>
	/// Stays HIDDEN until Start selects SCORE; if the page is shown before Start runs, no panel
	/// appears.
	/// </summary>
	private StatsMenuTypes m_CurrentState = StatsMenuTypes.HIDDEN;

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		if (f >= 1f)
		{
			// Applying the stored state again hides every panel and shows the chosen one on each
			// show.
			ChangeState(m_CurrentState);

			m_CanvasGroup.blocksRaycasts = true;
			m_CanvasGroup.interactable = true;
		}
		else
		{
			m_CanvasGroup.blocksRaycasts = false;
			m_CanvasGroup.interactable = false;
		}
	}

	private void OnEnable()
	{
		UIStatsTopBarItemButton.OnItemClicked += UIStatsTopBarItemButton_OnItemClicked;
	}
	private void OnDisable()
	{
		UIStatsTopBarItemButton.OnItemClicked -= UIStatsTopBarItemButton_OnItemClicked;
	}


	private void Start()
	{
		HideAllCanvases();
		ChangeState(StatsMenuTypes.SCORE);
	}

	private void ChangeState(StatsMenuTypes state)
	{
		HideAllCanvases();

		switch (state)
		{
			case StatsMenuTypes.COMPARE:
				m_CompareController.ChangeAlpha(1f);
				
				break;
			case StatsMenuTypes.GAMES:
				m_GamesController.ChangeAlpha(1f);
				break;
			case StatsMenuTypes.PROGRESS:
				m_ProgressController.ChangeAlpha(1f);
				break;
			case StatsMenuTypes.SCORE:
				m_ScoreController.ChangeAlpha(1f);
				break;
			case StatsMenuTypes.HIDDEN:
				break;
			default:
				break;
		}

		m_CurrentState = state;
	}

	private void HideAllCanvases()
	{
		m_ScoreController.ChangeAlpha(0f);
		m_GamesController.ChangeAlpha(0f);
		m_CompareController.ChangeAlpha(0f);
		m_ProgressController.ChangeAlpha(0f);
	}

	#region Listeners
	private void UIStatsTopBarItemButton_OnItemClicked(StatsMenuTypes buttonType)
	{
		// The top bar button passes a StatsMenuTypes value, so the click maps straight to a state.
		ChangeState(buttonType);
	}
	#endregion
}
