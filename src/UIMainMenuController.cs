/*
 * Switches the main menu between its pages and hands off to the login scene or the game area.
 * Every page change goes through ChangeState, which hides all panels, shows the new state's panel
 * plus the bottom bar where that page uses it, stores the state and raises OnMainMenuStateChanged.
 * m_CurrentGameDetailType records how the start-game screen was reached (single game, workout or
 * weekly competition), and the home and start buttons read it to choose where to go. Listeners are
 * attached only while this object is enabled, and handlers that leave the menu deactivate it,
 * which detaches them all.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class UIMainMenuController : MonoBehaviour
{
	[SerializeField] private UIWorkOutController m_WorkOutController;
	[SerializeField] private UIGamesController m_GamesController;
	[SerializeField] private UIStartGameController m_StartGameController;
	[SerializeField] private UIMainMenuStatsController m_StatsController;
	[SerializeField] private UIMoreController m_MoreController;
	[SerializeField] private UIUserProfileController m_UserProfile;
    [SerializeField] private UIBottomTabBarController m_BottomBarController;
	[SerializeField] private LoginSceneUIController m_LoginSceneController;
	[SerializeField] private UIGameAreaController m_GameAreaController;
	[SerializeField] private UIStartWeeklyCompetitionController m_WeeklyCompetition;
	[SerializeField] private UIStartWeeklyCompetitionController m_WeeklyCompetitionAfterGameEnds;

	/// <summary>
	/// Both events start with empty handlers, so they can be raised without a null check even when
	/// nobody has subscribed.
	/// </summary>
	public static event Action OnMainMenuShowing = () => { };
	public static event Action<MainMenuTypes> OnMainMenuStateChanged = (MainMenuTypes a) => { };

	public enum MainMenuTypes
	{
		Hidden = -1,
		Workout = 0,
		Games = 1,
		StartGame = 2,
		Stats = 3,
		More = 4,
		WeeklyCompetition = 5,
		WeeklyCompetitionAfterGameEnds = 6,
	}

	/// <summary>
	/// Stays Hidden until the first ChangeState; the premium handler re-enters whatever state is
	/// stored here.
	/// </summary>
	private MainMenuTypes m_CurrentState = MainMenuTypes.Hidden;
	private GameStyles m_CurrentGameDetailType = GameStyles.SingleGame;
	/// <summary>
	/// Starts as an empty list, so the start-game handler has an object to read before any workout
	/// is chosen; ShowWorkoutGameScreen replaces it.
	/// </summary>
	private FirebaseWorkoutList selectedWorkoutGameList = new FirebaseWorkoutList();


	private void OnEnable()
	{
		UIBottomBarItemButton.OnItemClicked += UIBottomBarItemButton_OnItemClicked;
		UIGameItem.OnGameItemSelected += UIGameItem_OnGameItemSelected;
		UIFreeGameItem.OnGameItemSelected += UIGameItem_OnGameItemSelected;
		UIGameStartHomeButton.OnItemClicked += UIGameStartHomeButton_OnItemClicked;
		UISignOutButton.OnItemClicked += UISignOutButton_OnItemClicked;
		UIContinueTrainingButton.OnItemClicked += UIContinueTrainingButton_OnItemClicked;
		UIWorkoutLoadingArea.OnWorkoutPreparetionDone += UIWorkoutLoadingArea_OnWorkoutPreparetionDone;
		UIStartGameController.OnStartGameClicked += UIStartGameController_OnStartGameClicked;
		FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
		UIProfileButton.OnItemClicked += UIProfileButton_OnItemClicked;
		UIStartChallengeButton.OnItemClicked += UIStartChallengeButton_OnItemClicked;
		UICompetitionButton.OnItemClicked += UICompetitionButton_OnItemClicked;
	}
	private void OnDisable()
	{
		UIBottomBarItemButton.OnItemClicked -= UIBottomBarItemButton_OnItemClicked;
		UIGameItem.OnGameItemSelected -= UIGameItem_OnGameItemSelected;
		UIFreeGameItem.OnGameItemSelected -= UIGameItem_OnGameItemSelected;
		UIGameStartHomeButton.OnItemClicked -= UIGameStartHomeButton_OnItemClicked;
		UISignOutButton.OnItemClicked -= UISignOutButton_OnItemClicked;
		UIContinueTrainingButton.OnItemClicked -= UIContinueTrainingButton_OnItemClicked;
		UIWorkoutLoadingArea.OnWorkoutPreparetionDone -= UIWorkoutLoadingArea_OnWorkoutPreparetionDone;
		UIStartGameController.OnStartGameClicked -= UIStartGameController_OnStartGameClicked;
		FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
		UIProfileButton.OnItemClicked -= UIProfileButton_OnItemClicked;
		UIStartChallengeButton.OnItemClicked -= UIStartChallengeButton_OnItemClicked;
		UICompetitionButton.OnItemClicked -= UICompetitionButton_OnItemClicked;
	}

	void Start ()
	{
	}

	public void ShowGamesPage()
	{
		// Starts the weekly competition countdown each time the games page opens, then shows the
		// page and highlights its bottom tab before raising OnMainMenuShowing.
		FirebaseController.Instance.StartWeeklyCompetitionCountDown();
		HideAllCanvases();
		ChangeState(MainMenuTypes.Games);
        m_BottomBarController.SetActiveBottomItem(UIBottomTabBarController.BottomBottomTypes.Games);
		OnMainMenuShowing();
	}

	public void ShowWeeklyCompetitionPageAfterGameEnds()
	{
		HideAllCanvases();
		ChangeState(MainMenuTypes.WeeklyCompetitionAfterGameEnds);
	}

	public void ShowNextWorkoutGame(WorkoutTypes workoutType)
	{
		ShowWorkoutGameScreen(workoutType);
	}

	private void ChangeState(MainMenuTypes state)
	{
		// Hiding first leaves at most one page panel visible after any switch, and it also closes
		// the user profile overlay.
		HideAllCanvases();

		switch (state)
		{
			case MainMenuTypes.Games:
				m_GamesController.ChangeAlpha(1f);
                m_BottomBarController.ChangeAlpha(1f);
				break;

			// StartGame and WeeklyCompetitionAfterGameEnds leave the bottom bar hidden, and Hidden
			// shows nothing at all.
			case MainMenuTypes.StartGame:
				m_StartGameController.ChangeAlpha(1f);
                m_BottomBarController.ChangeAlpha(0f);
				break;

			case MainMenuTypes.Workout:
				m_WorkOutController.ChangeAlpha(1f);
                m_BottomBarController.ChangeAlpha(1f);
				break;

			case MainMenuTypes.Stats:
				m_StatsController.ChangeAlpha(1f);
                m_BottomBarController.ChangeAlpha(1f);
				break;

			case MainMenuTypes.More:
				m_MoreController.ChangeAlpha(1f);
                m_BottomBarController.ChangeAlpha(1f);
				break;

			case MainMenuTypes.Hidden:
				break;

			case MainMenuTypes.WeeklyCompetition:
                m_BottomBarController.ChangeAlpha(1f);
				m_WeeklyCompetition.ChangeAlpha(1f);
				break;

			case MainMenuTypes.WeeklyCompetitionAfterGameEnds:
				m_WeeklyCompetitionAfterGameEnds.ChangeAlpha(1f);
				break;
		}

		// The state is stored and announced even when the switch shows nothing, as for Hidden.
		m_CurrentState = state;
		OnMainMenuStateChanged(m_CurrentState);
	}

	private void HideAllCanvases()
	{
		m_GamesController.ChangeAlpha(0f);
		m_StartGameController.ChangeAlpha(0f);
		m_WorkOutController.ChangeAlpha(0f);
		m_StatsController.ChangeAlpha(0f);
		m_MoreController.ChangeAlpha(0f);
        m_BottomBarController.ChangeAlpha(0f);
		m_UserProfile.ChangeAlpha(0f);
		m_WeeklyCompetition.ChangeAlpha(0f);
		m_WeeklyCompetitionAfterGameEnds.ChangeAlpha(0f);
	}

	#region UIEvent Lisetners

	private void UIBottomBarItemButton_OnItemClicked(UIBottomTabBarController.BottomBottomTypes buttonType)
	{
		switch (buttonType)
		{
			case UIBottomTabBarController.BottomBottomTypes.Games:
				ShowGamesPage();
				break;
			case UIBottomTabBarController.BottomBottomTypes.More:
				ChangeState(MainMenuTypes.More);
				break;
			case UIBottomTabBarController.BottomBottomTypes.Stats:
				ChangeState(MainMenuTypes.Stats);
				break;
			case UIBottomTabBarController.BottomBottomTypes.Workout:
				ChangeState(MainMenuTypes.Workout);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Free and regular game items share this handler; -1 is passed where workouts pass their
	/// completed count.
	/// </summary>
	private void UIGameItem_OnGameItemSelected(GameItem item)
	{
		m_CurrentGameDetailType = GameStyles.SingleGame;

		ChangeState(MainMenuTypes.StartGame);

		m_StartGameController.SetDescriptionItem(item, -1);
	}

	private void UIGameStartHomeButton_OnItemClicked()
	{
		// Only a workout returns to the workout page; single games and the weekly competition
		// return to the games page.
		if (m_CurrentGameDetailType == GameStyles.Workout)
			ChangeState(MainMenuTypes.Workout);
		else
			ShowGamesPage();
	}

	private void UISignOutButton_OnItemClicked()
	{
		// Panels are hidden before the menu is deactivated, and then the login controller's Start
		// is called directly to set it up again.
		HideAllCanvases();
		m_LoginSceneController.gameObject.SetActive(true);
		m_LoginSceneController.Start();
		gameObject.SetActive(false);
	}

	private void UIContinueTrainingButton_OnItemClicked()
	{
		// Unlike sign out, this leaves the menu panels at their current alpha.
		m_LoginSceneController.gameObject.SetActive(true);
		m_LoginSceneController.SetAdjustmentGames();
		gameObject.SetActive(false);
	}

	private void UIStartGameController_OnStartGameClicked(GameItem item)
	{
		m_GameAreaController.gameObject.SetActive(true);


		// Any style other than a single game, including the weekly competition style, is started
		// as a workout with the stored list's workout type.
		if (m_CurrentGameDetailType == GameStyles.SingleGame)
			m_GameAreaController.SetNormalTheGame(item);
		else
			m_GameAreaController.SetTheWorkoutGame(item, selectedWorkoutGameList.workoutType);

		gameObject.SetActive(false);
	}


	private void UIWorkoutLoadingArea_OnWorkoutPreparetionDone(WorkoutTypes workoutType)
	{
		ShowWorkoutGameScreen(workoutType);
	}

	private void ShowWorkoutGameScreen(WorkoutTypes workoutType)
	{
		// The style and list are updated before the count check, so an empty workout list changes
		// them without changing the screen.
		m_CurrentGameDetailType = GameStyles.Workout;
		selectedWorkoutGameList = FirebaseController.Instance.GetWorkoutGameList(workoutType);

		if (selectedWorkoutGameList.workoutList.Count > 0)
		{
			ChangeState(MainMenuTypes.StartGame);

			// The description shows the game of the list's current workout item together with the
			// number of workouts already completed.
			m_StartGameController.SetDescriptionItem(GameItemsController.Instance.GetSpecificGameItem(selectedWorkoutGameList.GetCurrentFirebaseWorkoutItem().gameType), selectedWorkoutGameList.CompletedWorkoutCount);
		}
	}

	private void FirebaseController_OnPremiumActive(bool isPremium)
	{
		// Re-entering the stored state applies ChangeAlpha(1) to the current panel again, so it is
		// shown anew after premium activation.
		if(isPremium)
			ChangeState(m_CurrentState);
	}

	private void UIProfileButton_OnItemClicked()
	{
		// The profile is shown on top without changing the stored state; the next ChangeState
		// hides it.
		m_UserProfile.ChangeAlpha(1f);
	}

	private void UIStartChallengeButton_OnItemClicked()
	{
		m_GameAreaController.gameObject.SetActive(true);

		// The weekly competition style makes the home button lead back to the games page.
		m_CurrentGameDetailType = GameStyles.WeeklyCompetition;
		m_GameAreaController.SetWeeklyCompetitionGame();

		gameObject.SetActive(false);
	}

	private void UICompetitionButton_OnItemClicked()
	{
		ChangeState(MainMenuTypes.WeeklyCompetition);
	}
	#endregion
}
