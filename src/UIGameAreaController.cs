/*
 * Runs the in-game screen flow: it picks which page canvas is visible, prepares levels and puzzles
 * through GameController, and hands control back to the main menu when a game or sequence ends.
 * The public entry points record a game style and load level data, and then the tutorial page
 * shows. Skipping the tutorial starts a countdown, and the countdown's end builds the real puzzle.
 * Completion events branch on the style. Single and workout games go to stats pages or the menu,
 * while adjustment and weekly competition games step gameIndex through a list of game types and
 * record each score. Handlers subscribe while the object is enabled, so deactivating it on the
 * move to the menu silences them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIGameAreaController : MonoBehaviour
{
    /// <summary>
    /// The empty delegate initializers on these events let Invoke run without a null check when
    /// nothing has subscribed.
    /// </summary>
    public static event Action OnPremiumPageRequested = delegate { };
    /// <summary>
    /// After Adjustment finished
    /// </summary>
    public static event Action OnAdjustmentFinished = delegate { };
    /// <summary>
    /// After Weekly Competition finished
    /// </summary>
    public static event Action OnWeeklyCompetitionFinished = delegate { };


    [SerializeField] private UITutorialPageController m_TutorialPageController;

    [SerializeField] private UIPauseMenuController m_PauseMenuController;

    [SerializeField] private UIGamePlayMenuController m_GamePlayMenuController;

    [SerializeField] private UICategoryPageController m_LevelSummaryController;

    [SerializeField] private UIStatisticsPageController m_ResultStatistics;

    [SerializeField] private UIGameStatsPageController m_GameStatsPageController;

    [SerializeField] private UIStatisticsFacebookFriendsController m_FacebookFriendsController;

    [SerializeField] private UIPurchasePageAfterGameController m_PurchasePage;

    [SerializeField] private UICountDownController m_BeforeGameCounterController;

    [SerializeField] private UIMainMenuController m_UIMainMenuController;

    [SerializeField] private SpriteRenderer m_BackgroundSprite;

    /// <summary>
    /// Holds the last state passed to ChangeState; the continue and premium-canvas handlers branch
    /// on it.
    /// </summary>
    private GameAreaStates currentState = GameAreaStates.Hidden;

    /// <summary>
    /// Set only by the game-setting methods; it selects the timer, the countdown-end start method
    /// and the routing after each game.
    /// </summary>
    private GameStyles currentGameStyle = GameStyles.Non;

    /// <summary>
    /// Filled by LoadGameData; supplies the game code for tutorial, single and workout puzzles and
    /// for replays.
    /// </summary>
    private GameItem m_LatestSelectedGameItem;

    /// <summary>
    /// Replaced by LoadGameData; its durations feed the timer and its gameParameters list feeds
    /// GetCurrentLevel.
    /// </summary>
    private FirebaseGameLevel currentGameLevel = new FirebaseGameLevel();


    /// <summary>
    /// PurchasePage has no case in ChangeState, so passing it only updates currentState.
    /// </summary>
    private enum GameAreaStates
    {
        Hidden=-1,
        TutorialArea=0,
        GamePlay = 1,
        PauseScreen = 2,
        LevelSummary=3,
        ResultStatistics=4,
        GameStatsPage=5,
        FacebookFriendsPage=6,
        PurchasePage=7
    }

    /// <summary>
    /// Set when the player continues past the last weekly competition game before the result-saved
    /// event arrives; that event handler then runs the deferred step once and clears it.
    /// </summary>
    private bool isWeeklyCompetitionResultWaiting;

    /// <summary>
    /// True for the styles that end on stats pages instead of stepping through a list of game
    /// types.
    /// </summary>
    private bool IsSingleOrWorkoutGame
    {
        get
        {
            if(currentGameStyle==GameStyles.SingleGame || currentGameStyle==GameStyles.Workout)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Each subscription is removed in OnDisable, and the menu-move methods deactivate this object,
    /// so none of these handlers fire while the main menu is showing.
    /// </summary>
    private void OnEnable()
    {
        UISkipTutorialButton.OnItemClicked += UISkipTutorialButton_OnItemClicked;
        GameController.OnGamePauseStateChanged += GameController_OnGamePauseStateChanged;
        GameController.OnGameCompleted += GameController_OnLevelCompletedCallback;
        GameController.OnGameReplayRequested += GameController_OnGameReplayRequested;
        UIContinueButton.OnItemClicked += UIContinueButton_OnItemClicked;
        UIGameStartHomeButton.OnItemClicked += UIGameStartHomeButton_OnItemClicked;
        UIGameStatsContinueButton.OnItemClicked += UIGameStatsContinueButton_OnItemClicked;
        UIStatisticsContinueButton.OnItemClicked += UIStatisticsContinueButton_OnItemClicked;
        UIStatisticsFacebookFriendsContinueButton.OnItemClicked += UIStatisticsFacebookFriendsContinueButton_OnItemClicked;
        FirebaseController.OnPlayedGameDatabaseAdded += FirebaseController_OnPlayedGameDatabaseAdded;
        FirebaseController.OnWeeklyCompetitionGameResultSaved += FirebaseController_OnWeeklyCompetitionGameResultSaved;
        UICountDownController.OnComplete += OnCountDownEnds;
        UIPremiumPurchaseCanvasController.OnPremiumCanvasHide += UIPremiumPurchaseCanvasController_OnPremiumCanvasHide;
        UIAfterGamePurchasePageCloseButton.OnItemClicked += UIAfterGamePurchasePageCloseButton_OnItemClicked;
    }

    private void OnDisable()
    {
        UISkipTutorialButton.OnItemClicked -= UISkipTutorialButton_OnItemClicked;
        GameController.OnGamePauseStateChanged -= GameController_OnGamePauseStateChanged;
        GameController.OnGameCompleted -= GameController_OnLevelCompletedCallback;
        GameController.OnGameReplayRequested -= GameController_OnGameReplayRequested;
        UIContinueButton.OnItemClicked -= UIContinueButton_OnItemClicked;
        UIGameStartHomeButton.OnItemClicked -= UIGameStartHomeButton_OnItemClicked;
        UIGameStatsContinueButton.OnItemClicked -= UIGameStatsContinueButton_OnItemClicked;
        UIStatisticsContinueButton.OnItemClicked -= UIStatisticsContinueButton_OnItemClicked;
        UIStatisticsFacebookFriendsContinueButton.OnItemClicked -= UIStatisticsFacebookFriendsContinueButton_OnItemClicked;
        FirebaseController.OnPlayedGameDatabaseAdded -= FirebaseController_OnPlayedGameDatabaseAdded;
        FirebaseController.OnWeeklyCompetitionGameResultSaved -= FirebaseController_OnWeeklyCompetitionGameResultSaved;
        UICountDownController.OnComplete -= OnCountDownEnds;
        UIPremiumPurchaseCanvasController.OnPremiumCanvasHide -= UIPremiumPurchaseCanvasController_OnPremiumCanvasHide;
        UIAfterGamePurchasePageCloseButton.OnItemClicked -= UIAfterGamePurchasePageCloseButton_OnItemClicked;
    }

    /// <summary>
    /// Some states hide every page first, while others only swap the pages next to them, so
    /// GamePlay and PauseScreen transitions leave unrelated pages as they were; entering
    /// TutorialArea also builds the tutorial puzzle.
    /// </summary>
    private void ChangeState(GameAreaStates state)
    {
        switch (state)
        {
            case GameAreaStates.Hidden:
                HideAllCanvases();
                break;
            case GameAreaStates.TutorialArea:
                HideAllCanvases();
                m_TutorialPageController.ChangeAlpha(1);
                m_GamePlayMenuController.ChangeAlpha(0);
                // Reads m_LatestSelectedGameItem, so LoadGameData must run before this state is
                // entered.
                m_TutorialPageController.SetTutorialPage(m_LatestSelectedGameItem);
                ShowTutorialGame();
                FacebookFriendsPhotoController.Instance.ControlFacebookFriendsPhotos();
                break;
            case GameAreaStates.GamePlay:
                m_TutorialPageController.ChangeAlpha(0);
                m_PauseMenuController.ChangeAlpha(0);
                m_GamePlayMenuController.ChangeAlpha(1);
                break;
            case GameAreaStates.PauseScreen:
                m_GamePlayMenuController.ChangeAlpha(0);
                m_PauseMenuController.ChangeAlpha(1);
                break;
            case GameAreaStates.LevelSummary:
                m_PauseMenuController.ChangeAlpha(0);
                m_GamePlayMenuController.ChangeAlpha(0);
                m_LevelSummaryController.ChangeAlpha(1);
                break;
            case GameAreaStates.ResultStatistics:
                m_LevelSummaryController.ChangeAlpha(0);
                m_GameStatsPageController.ChangeAlpha(0);
                m_ResultStatistics.ChangeAlpha(1);
                break;
            case GameAreaStates.GameStatsPage:
                HideAllCanvases();
                m_GameStatsPageController.ChangeAlpha(1);
                break;
            case GameAreaStates.FacebookFriendsPage:
                HideAllCanvases();
                m_FacebookFriendsController.ChangeAlpha(1);
                break;
        }
        currentState = state;
    }

    /// <summary>
    /// Only non-premium users with the remote config flag on see the purchase page; everyone else
    /// takes the close-button path straight back to the menu.
    /// </summary>
    private void ShowPurchasePage()
    {
        if (!FirebaseController.Instance.IsPremiumUser && FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.ShowPurchaseOnGlobalScore))
        {
            m_PurchasePage.ChangeAlpha(1);
        }
        else
        {
            UIAfterGamePurchasePageCloseButton_OnItemClicked();
        }
    }

    /// <summary>
    /// Resets values, score and timer before the countdown starts; weekly competition uses
    /// competitionDuration and every other style uses gameDuration. OnCountDownEnds handles the
    /// countdown's completion event.
    /// </summary>
    private void SetCountdownBeforeGameStart()
    {
        GameController.instance.ResetGameValues();
        GameController.instance.ResetScore();
        if(currentGameStyle==GameStyles.WeeklyCompetition)
        {
            GameController.instance.ResetTimer(currentGameLevel.competitionDuration);
        }
        else
        {
            GameController.instance.ResetTimer(currentGameLevel.gameDuration);
        }
        m_BeforeGameCounterController.SetCountdownAndStart(3, 0.2f);
    }

    /// <summary>
    /// Zeroing the gameplay menu's alpha also hides its pause button.
    /// </summary>
    private void HideAllCanvases()
    {
        m_TutorialPageController.ChangeAlpha(0);
        m_PauseMenuController.ChangeAlpha(0);
        m_GamePlayMenuController.ChangeAlpha(0);
        m_LevelSummaryController.ChangeAlpha(0);
        m_ResultStatistics.ChangeAlpha(0);
        m_GameStatsPageController.ChangeAlpha(0);
        m_FacebookFriendsController.ChangeAlpha(0);
        m_PurchasePage.ChangeAlpha(0);
    }

    /// <summary>
    /// Ends the tutorial puzzle, shows the gameplay page and starts the countdown that leads to the
    /// real puzzle.
    /// </summary>
    private void UISkipTutorialButton_OnItemClicked()
    {
        GameController.instance.EndTutorialGame();
        ChangeState(GameAreaStates.GamePlay);
        SetCountdownBeforeGameStart();
        AdmobController.Instance.RequestInsterstitialAds();
    }

    /// <summary>
    /// Acts only from LevelSummary. ScreenMover has already advanced gameIndex, so with a list of
    /// 3, the second game leaves gameIndex 2 &lt; 3 and the next tutorial shows, while the third
    /// leaves 3 and the sequence ends.
    /// </summary>
    private void UIContinueButton_OnItemClicked()
    {
        switch(currentState)
        {
            case GameAreaStates.LevelSummary:
                if(IsSingleOrWorkoutGame)
                {
                    ChangeState(GameAreaStates.GameStatsPage);
                }
                else if(currentGameStyle==GameStyles.Adjustment)
                {
                    if (gameIndex < FirebaseController.Instance.AdjustmentGameTypeList.Count)
                    {
                        // The next game's data was preloaded in ScreenMover, so the tutorial shows
                        // that game.
                        ChangeState(GameAreaStates.TutorialArea);
                    }
                    else
                    {
                        ChangeState(GameAreaStates.ResultStatistics);
                        m_ResultStatistics.SetValues(true);
                        FirebaseController.Instance.InitialTutorialCompleted();
                        OnAdjustmentFinished.Invoke();
                    }
                }
                else if(currentGameStyle == GameStyles.WeeklyCompetition)
                {
                    if(gameIndex<FirebaseController.Instance.WeeklyCompetitionGameTypeList.Count)
                    {
                        ChangeState(GameAreaStates.TutorialArea);
                    }
                    else
                    {
                        // If the result is already retrieved the next step runs now; otherwise the
                        // flag hands it to FirebaseController_OnWeeklyCompetitionGameResultSaved.
                        if(FirebaseController.Instance.IsWeeklyCompetitionGameResultRetreieved)
                        {
                            MoveNextStageOnWeeklyCompetitionResult();
                        }
                        else
                        {
                            isWeeklyCompetitionResultWaiting = true;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// StartAdjustmentGame reads this backing field directly rather than the property.
    /// </summary>
    private bool isWorkoutGame;
    public bool IsWorkoutGame { get { return isWorkoutGame; } private set { isWorkoutGame = value; } }
    private WorkoutTypes currentWorkoutType;

    /// <summary>
    /// The main menu picks the next game of the workout; deactivating this object removes its event
    /// handlers through OnDisable.
    /// </summary>
    private void ShowNextWorkoutGame()
    {
        m_UIMainMenuController.gameObject.SetActive(true);
        m_UIMainMenuController.ShowNextWorkoutGame(currentWorkoutType);
        gameObject.SetActive(false);
    }

    private void MoveMainMenu()
    {
        // Clearing the index lets a later adjustment or competition sequence begin at its first
        // game type.
        gameIndex = 0;
        m_UIMainMenuController.gameObject.SetActive(true);
        m_UIMainMenuController.ShowGamesPage();
        gameObject.SetActive(false);
    }

    private void MoveMainMenuWeeklyCompetitionPage()
    {
        gameIndex = 0;
        m_UIMainMenuController.gameObject.SetActive(true);
        m_UIMainMenuController.ShowWeeklyCompetitionPageAfterGameEnds();
        gameObject.SetActive(false);
    }

    private void GameController_OnLevelCompletedCallback(FirebaseGameInfo gameInfo)
    {
        // Runs as a coroutine so the screen change can wait before switching.
        StartCoroutine(ScreenMover(gameInfo));
    }

    /// <summary>
    /// A null gameInfo goes straight to the menu. Single and workout games go to the menu on quit
    /// or unfinished and reload on restart. Other styles show the level summary, record the score
    /// at gameIndex, advance the index and preload the next game.
    /// </summary>
    private IEnumerator ScreenMover(FirebaseGameInfo gameInfo)
    {
        if (gameInfo==null)
        {
            MoveMainMenu();
            yield break;
        }
        // Outside weekly competition, a completed game or tutorial waits 2 seconds before the
        // screen changes.
        if(currentGameStyle!=GameStyles.WeeklyCompetition)
        {
            if(gameInfo.GameEndingType==FirebaseGameInfo.GameEndTypes.GameCompleted || gameInfo.GameEndingType == FirebaseGameInfo.GameEndTypes.TutorialCompleted)
            {
                yield return new WaitForSeconds(2);
            }
        }
        if (IsSingleOrWorkoutGame)
        {
            switch (gameInfo.GameEndingType)
            {
                case FirebaseGameInfo.GameEndTypes.GameQuit:
                case FirebaseGameInfo.GameEndTypes.GameHaventFinished:
                    MoveMainMenu();
                    break;
                case FirebaseGameInfo.GameEndTypes.GameRestarted:
                    if (m_LatestSelectedGameItem == null)
                    {
                        MoveMainMenu();
                    }
                    else
                    {
                        // Reloads the same game's level and shows its tutorial again.
                        SetTheGame(m_LatestSelectedGameItem.GameCode);
                    }
                    break;
                // A GameCompleted single or workout game is left to
                // FirebaseController_OnPlayedGameDatabaseAdded, which opens the stats page after
                // the record is stored.
                default:
                    break;
            }
        }
        else
        {
            ChangeState(GameAreaStates.LevelSummary);
            m_LevelSummaryController.StartSpecificAreaAnim(GameItemsController.Instance.GetGameCategoryFromType(gameInfo.Game_Type), gameInfo.EndScore.ToString());
            if(currentGameStyle==GameStyles.WeeklyCompetition)
            {
                // The bounds check records a score only while gameIndex is still inside the list.
                if (FirebaseController.Instance.WeeklyCompetitionGameTypeList.Count>gameIndex)
                {
                    FirebaseController.Instance.AddScoreToWeeklyCompetition(FirebaseController.Instance.WeeklyCompetitionGameTypeList[gameIndex], gameInfo.EndScore);
                }
                // Incremented here, before the continue handler compares it with the list count.
                gameIndex++;
                if(gameIndex<FirebaseController.Instance.WeeklyCompetitionGameTypeList.Count)
                {
                    AdmobController.Instance.ShowPassableAds();
                    // Preloads the next game's level so the continue button can go straight to its
                    // tutorial.
                    LoadGameData(FirebaseController.Instance.WeeklyCompetitionGameTypeList[gameIndex]);
                }
                else
                {
                    // Raised as the last competition game ends; the summary still waits for the
                    // continue button.
                    OnWeeklyCompetitionFinished();
                }
            }
            else if(currentGameStyle==GameStyles.Adjustment)
            {
                if(FirebaseController.Instance.AdjustmentGameTypeList.Count>gameIndex)
                {
                    FirebaseController.Instance.Current_Player.m_AdjustmentScoreController.AddScore(FirebaseController.Instance.AdjustmentGameTypeList[gameIndex],gameInfo.EndScore);
                }
                // Reaching the end of the adjustment list raises nothing here; the continue
                // handler raises OnAdjustmentFinished.
                gameIndex++;
                if(gameIndex<FirebaseController.Instance.AdjustmentGameTypeList.Count)
                {
                    AdmobController.Instance.ShowPassableAds();
                    LoadGameData(FirebaseController.Instance.AdjustmentGameTypeList[gameIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Replays whatever game item was loaded last.
    /// </summary>
    private void GameController_OnGameReplayRequested(FirebaseGameInfo obj)
    {
        SetTheGame(m_LatestSelectedGameItem.GameCode);
    }

    /// <summary>
    /// Does nothing unless the continue button was pressed first; otherwise the continue handler
    /// sees the retrieved flag and proceeds on its own.
    /// </summary>
    private void FirebaseController_OnWeeklyCompetitionGameResultSaved()
    {
        if (!isWeeklyCompetitionResultWaiting)
        {
            return;
        }
        isWeeklyCompetitionResultWaiting = false;
        MoveNextStageOnWeeklyCompetitionResult();
    }

    /// <summary>
    /// Players logged in with Facebook see the competition friends list; the others take the
    /// purchase-page path.
    /// </summary>
    private void MoveNextStageOnWeeklyCompetitionResult()
    {
        if (currentGameStyle == GameStyles.WeeklyCompetition)
        {
            if (FirebaseController.Instance.IsFacebookLogin)
            {
                ChangeState(GameAreaStates.FacebookFriendsPage);
                m_FacebookFriendsController.SetFriends(FirebaseController.Instance.GetWeeklyCompetitionFacebookFriends(), true);
            }
            else
            {
                ShowPurchasePage();
            }
        }
    }

    /// <summary>
    /// Position in the adjustment or weekly competition game-type list; ScreenMover advances it
    /// after each game and the menu-move methods reset it to 0.
    /// </summary>
    private int gameIndex = 0;

    /// <summary>
    /// Single and workout games open the stats page only after the played game is stored, and only
    /// when it ended as GameCompleted.
    /// </summary>
    private void FirebaseController_OnPlayedGameDatabaseAdded(FirebaseGameInfo gameInfo)
    {
        if (IsSingleOrWorkoutGame)
        {
            if (gameInfo.GameEndingType == FirebaseGameInfo.GameEndTypes.GameCompleted)
            {
                ChangeState(GameAreaStates.GameStatsPage);
            }
        }
    }

    /// <summary>
    /// Builds the puzzle for the current style, then shows the pause button, which was hidden while
    /// the gameplay page was transparent.
    /// </summary>
    private void OnCountDownEnds()
    {
        if (IsSingleOrWorkoutGame)
        {
            StartTheGame();
        }
        else if (currentGameStyle == GameStyles.Adjustment)
        {
            StartAdjustmentGame();
        }
        else if (currentGameStyle == GameStyles.WeeklyCompetition)
        {
            StartWeeklyCompetitionGame();
        }
        m_GamePlayMenuController.ShowGameHUD();
    }

    /// <summary>
    /// Loads the type at the current gameIndex, so a fresh sequence depends on the index already
    /// being 0. Unlike the private overload, it leaves the workout fields unchanged.
    /// </summary>
    public void SetAdjustmentGame()
    {
        currentGameStyle = GameStyles.Adjustment;
        LoadGameData(FirebaseController.Instance.AdjustmentGameTypeList[gameIndex]);
        HideAllCanvases();
        ChangeState(GameAreaStates.TutorialArea);
        m_LevelSummaryController.ResetAnimationsStates();
    }

    /// <summary>
    /// Hides the pages and returns to the games page with gameIndex cleared.
    /// </summary>
    public void SkipTest()
    {
        HideAllCanvases();
        gameIndex = 0;
        MoveMainMenu();
    }

    /// <summary>
    /// The tutorial always uses parameter set 0, and it passes true as the last SetLevelData
    /// argument where the real start methods pass false.
    /// </summary>
    private void ShowTutorialGame()
    {
        GameController.instance.SetLevelData(currentGameLevel, 0, IsWorkoutGame, currentWorkoutType, currentGameStyle,true);
        GameController.instance.cur_puzzle = GameController.instance.CreatePuzzle(
                m_LatestSelectedGameItem.GameCode,
                GetCurrentLevel(0).var1,
                GetCurrentLevel(0).var2);
    }

    /// <summary>
    /// Clears the workout fields so a single game does not keep an earlier workout's type.
    /// </summary>
    public void SetNormalTheGame(GameItem item)
    {
        IsWorkoutGame = false;
        currentWorkoutType = WorkoutTypes.Non;
        currentGameStyle = GameStyles.SingleGame;
        SetTheGame(item.GameCode);
    }

    /// <summary>
    /// The shared path for the game-setting methods: level data must be loaded before the tutorial
    /// state reads it.
    /// </summary>
    private void SetTheGame(GameType gameType)
    {
        LoadGameData(gameType);
        ChangeState(GameAreaStates.TutorialArea);
    }

    /// <summary>
    /// Used by the premium-canvas handler to continue the adjustment list at gameIndex.
    /// </summary>
    private void SetAdjustmentGame(GameType gameType)
    {
        IsWorkoutGame = false;
        currentWorkoutType = WorkoutTypes.Non;
        currentGameStyle = GameStyles.Adjustment;
        SetTheGame(gameType);
    }

    public void SetTheWorkoutGame(GameItem gameItem, WorkoutTypes workoutType)
    {
        currentGameStyle = GameStyles.Workout;
        IsWorkoutGame = true;
        currentWorkoutType = workoutType;
        SetTheGame(gameItem.GameCode);
    }

    /// <summary>
    /// Competition scores are reset before the first game. This method loads list entry 0 directly,
    /// which matches the expectation that gameIndex is 0.
    /// </summary>
    public void SetWeeklyCompetitionGame()
    {
        FirebaseController.Instance.ResetWeeklyCompetitionScores();
        currentGameStyle = GameStyles.WeeklyCompetition;
        IsWorkoutGame = false;
        currentWorkoutType = WorkoutTypes.Non;
        SetTheGame(FirebaseController.Instance.WeeklyCompetitionGameTypeList[0]);
        m_LevelSummaryController.ResetAnimationsStates();
        FacebookController.Instance.UpdateFacebookFriendsWeeklyCompetitionBestScores();
    }

    /// <summary>
    /// With more workout games left, the main menu shows the next one; otherwise the page hides and
    /// the menu returns to the games page.
    /// </summary>
    private void SetNextWorkoutGame()
    {
        if (FirebaseController.Instance.HasMoreWorkoutGame(currentWorkoutType))
        {
            IsWorkoutGame = true;
            ShowNextWorkoutGame();
        }
        else
        {
            ChangeState(GameAreaStates.Hidden);
            MoveMainMenu();
        }
    }

    /// <summary>
    /// Both the level data and the game item come from the same game type, keeping the puzzle code
    /// and its parameters consistent.
    /// </summary>
    private void LoadGameData(GameType gametype)
    {
        currentGameLevel = FirebaseController.Instance.GetSelectedLevel(gametype);
        m_LatestSelectedGameItem = GameItemsController.Instance.GetSpecificGameItem(gametype);
    }

    private void UIGameStartHomeButton_OnItemClicked()
    {
        ChangeState(GameAreaStates.Hidden);
        MoveMainMenu();
    }

    private void UIGameStatsContinueButton_OnItemClicked()
    {
        ChangeState(GameAreaStates.ResultStatistics);
    }

    /// <summary>
    /// Pausing hides the gameplay page, and with it the pause button, so resuming must show the HUD
    /// again.
    /// </summary>
    private void GameController_OnGamePauseStateChanged(bool isGamePaused)
    {
        if(isGamePaused)
        {
            ChangeState(GameAreaStates.PauseScreen);
        }
        else
        {
            ChangeState(GameAreaStates.GamePlay);
            m_GamePlayMenuController.ShowGameHUD();
        }
    }

    /// <summary>
    /// Workout games move on to the next workout game; the other styles hide every page and go
    /// through the purchase-page check.
    /// </summary>
    private void UIStatisticsFacebookFriendsContinueButton_OnItemClicked()
    {
        if(currentGameStyle==GameStyles.Workout)
        {
            SetNextWorkoutGame();
        }
        else
        {
            ChangeState(GameAreaStates.Hidden);
            ShowPurchasePage();
        }
    }

    /// <summary>
    /// The friends list is for the last played game type, and the second argument is true for the
    /// list-based styles; without a Facebook login the player skips straight to the friends-page
    /// continue path.
    /// </summary>
    private void UIStatisticsContinueButton_OnItemClicked()
    {
        if(FirebaseController.Instance.IsFacebookLogin)
        {
            ChangeState(GameAreaStates.FacebookFriendsPage);
            m_FacebookFriendsController.SetFriends(FirebaseController.Instance.GetFacebookFriendsOnSpecificGame(FirebaseController.Instance.LatestPlayedGameInfo.Game_Type),!IsSingleOrWorkoutGame);
        }
        else
        {
            UIStatisticsFacebookFriendsContinueButton_OnItemClicked();
        }
    }

    /// <summary>
    /// Reacts only in the gameplay, summary or tutorial state. For any style other than single or
    /// workout, it either continues the adjustment list at gameIndex or, once past its end, shows
    /// the result statistics and marks the initial tutorial completed.
    /// </summary>
    private void UIPremiumPurchaseCanvasController_OnPremiumCanvasHide()
    {
        switch (currentState)
        {
            case GameAreaStates.GamePlay:
            case GameAreaStates.LevelSummary:
            case GameAreaStates.TutorialArea:
                if(IsSingleOrWorkoutGame==false)
                {
                    if (gameIndex < FirebaseController.Instance.AdjustmentGameTypeList.Count)
                    {
                        SetAdjustmentGame(FirebaseController.Instance.AdjustmentGameTypeList[gameIndex]);
                    }
                    else
                    {
                        ChangeState(GameAreaStates.ResultStatistics);
                        m_ResultStatistics.SetValues(false);
                        FirebaseController.Instance.InitialTutorialCompleted();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Weekly competition returns to the menu's competition page; every other style returns to the
    /// games page.
    /// </summary>
    private void UIAfterGamePurchasePageCloseButton_OnItemClicked()
    {
        m_PurchasePage.ChangeAlpha(0);
        if (currentGameStyle == GameStyles.WeeklyCompetition)
        {
            MoveMainMenuWeeklyCompetitionPage();
        }
        else
        {
            MoveMainMenu();
        }
    }

    /// <summary>
    /// Clamps to the last parameter set, so with 4 sets a request for level 6 returns index 3; it
    /// needs at least one set.
    /// </summary>
    private FirebaseGameParameters GetCurrentLevel(int level)
    {
        if (level < currentGameLevel.gameParameters.Count)
        {
            return currentGameLevel.gameParameters[level];
        }
        return currentGameLevel.gameParameters[currentGameLevel.gameParameters.Count - 1];
    }

    private GameType GetCurrentGameType()
    {
        return currentGameLevel.gameType;
    }

    /// <summary>
    /// Only builds a puzzle while gameIndex is inside the list, using parameter set 0 and the
    /// list's game type instead of the stored game item.
    /// </summary>
    private void StartAdjustmentGame()
    {
        if (gameIndex < FirebaseController.Instance.AdjustmentGameTypeList.Count)
        {
            GameController.instance.SetLevelData(
                currentGameLevel,
                0, isWorkoutGame,
                currentWorkoutType,
                GameStyles.Adjustment, false);
            GameController.instance.cur_puzzle = GameController.instance.CreatePuzzle(
                    FirebaseController.Instance.AdjustmentGameTypeList[gameIndex],
                    GetCurrentLevel(0).var1,
                    GetCurrentLevel(0).var2);
        }
    }

    /// <summary>
    /// Same pattern as the adjustment start, with the workout flag passed as false.
    /// </summary>
    private void StartWeeklyCompetitionGame()
    {
        if (gameIndex < FirebaseController.Instance.WeeklyCompetitionGameTypeList.Count)
        {
            GameController.instance.SetLevelData(
                currentGameLevel,
                0,false,
                currentWorkoutType,
                GameStyles.WeeklyCompetition, false);
            GameController.instance.cur_puzzle = GameController.instance.CreatePuzzle(
                    FirebaseController.Instance.WeeklyCompetitionGameTypeList[gameIndex],
                    GetCurrentLevel(0).var1,
                    GetCurrentLevel(0).var2);
        }
    }

    /// <summary>
    /// Starts below the player's best difficulty. For example, a best of 5 and a multiplier of 0.25
    /// give 5 - 1.25 = 3.75, which floors to 3; GetCurrentLevel then clamps 3 to the available
    /// parameter sets.
    /// </summary>
    private void StartTheGame()
    {
        int maxPlayerLevel = FirebaseController.Instance.GetPlayerAchievedMaxDifficultyOfGivenGame(currentGameLevel.gameType);
        int adjustmentLevel = Mathf.FloorToInt(maxPlayerLevel - (maxPlayerLevel * FirebaseController.Instance.StaticValues.DifficultyRecuderMultiplier));
        // A multiplier above 1 would make the level negative, so it is raised to 0.
        if (adjustmentLevel <= 0)
        {
            adjustmentLevel = 0;
        }
        GameController.instance.SetLevelData(currentGameLevel, adjustmentLevel, IsWorkoutGame, currentWorkoutType, currentGameStyle, false);
        GameController.instance.cur_puzzle = GameController.instance.CreatePuzzle(
                m_LatestSelectedGameItem.GameCode,
                GetCurrentLevel(adjustmentLevel).var1,
                GetCurrentLevel(adjustmentLevel).var2);
    }
}
