/*
 * Wraps Firebase Auth, Realtime Database and Cloud Functions for the game, and keeps the signed-in
 * player's state in memory. Start-up runs from Awake through a dependency check to
 * SetFirebaseReferances; only after that may the sign-in methods run. Assigning a non-null
 * ActiveAuthUser starts nine parallel loads and a login record, and each load raises a flag that
 * FirebaseInformationsLoaded combines. Finished games, workouts and weekly competition totals
 * arrive through static UI and game events and are written to the database or sent to callable
 * functions. The replies update local dictionaries that the query methods read, and the UI hears
 * about progress and failures only through the static events.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Functions;
using Facebook;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// The network methods below read auth, functions and databaseRef, which SetFirebaseReferances
/// fills. None of them can work before that, and user-scoped paths also need ActiveAuthUser to be
/// set.
/// </summary>
public class FirebaseController : GenericSingletonClass<FirebaseController>
{
    /// <summary>
    /// These four are filled together by SetFirebaseReferances. OnDestroy disposes app and auth.
    /// </summary>
    Firebase.FirebaseApp app;
    FirebaseAuth auth;
    FirebaseFunctions functions;
    DatabaseReference databaseRef;

    /// <summary>
    /// Backing field for ActiveAuthUser. Code in this class writes it only through the property,
    /// including the null assignment in ClearFirebaseValues.
    /// </summary>
    FirebaseUser _activeAuthUser;
    bool _isFacebookLogin;

    //Events
    public static event Action<NotificationTypes, string, NavigationToTypes> OnNeedsToShowNotification = delegate { };
    /// <summary>
    /// Each event starts with an empty delegate, so raising it with no subscribers never throws a
    /// NullReferenceException. Handlers that subscribe later run alongside the empty one.
    /// </summary>
    public static event Action<NotificationTypes, string, NavigationToTypes, Action> OnNeedsToShowNotificationWithCallback = delegate { };
    public static event Action<Sprite> OnFacebookPhotoLoaded = delegate { };
    public static event Action<FirebaseUser> OnUserSet = delegate { };
    public static event Action<bool> OnPremiumActived = delegate { };
    public static event Action OnRemoveAdsActivated = delegate { };
    public static event Action<FirebaseGameInfo> OnPlayedGameDatabaseAdded = delegate { };
    /// <summary>
    /// Raised many times during start-up and loading, each time with a fixed integer such as 1, 2,
    /// 3, 4, 5 or 8 for the step that just happened.
    /// </summary>
    public static event Action<int> OnLoadingPercentageUpdated = delegate { };
    public static event Action<string> OnWeeklyCompetitionRemainingTimeChanged = delegate { };
    public static event Action OnWeeklyCompetitionGameResultSaved = delegate { };
    /// <summary>
    /// Raised from SetFirebaseReferances right after IsFirebaseReady turns true.
    /// </summary>
    public static event Action OnFirebaseReady = delegate { };

    /// <summary>
    /// Stays false until the dependency check succeeds. While it is false, the auth and profile
    /// methods return at once without calling their callbacks.
    /// </summary>
    public bool IsFirebaseReady { get { return _isFirebaseReady; } }
    //Auth Info
    public FirebaseUser ActiveAuthUser { get { return _activeAuthUser; } set { _activeAuthUser = value; if (value!=null) { PlayerPrefs.SetString("LatestSinginID", value.UserId); OnUserSet(ActiveAuthUser); DownloadFacebookPlayerImage(); GetInitialInformation(); } } }
    public bool IsFacebookLogin { get { return _isFacebookLogin; } private set { _isFacebookLogin = value; } }
    /// <summary>
    /// Reads straight from Current_Player, so the value follows whatever GetCurrentPlayerInfo,
    /// ActivatePurchase or UpdateForSubscription last wrote there.
    /// </summary>
    public bool IsPremiumUser { get { return Current_Player.premiumInfo.IsPremiumUser; } }
    /// <summary>
    /// A premium player counts as having ads removed even without the separate remove-ads purchase.
    /// </summary>
    public bool HasAdsRemoved { get { return IsPremiumUser || Current_Player.HasRemoveAdsBought; } }
    /// <summary>
    /// The setter writes the flag onto Current_Player and then merges it into users/&lt;uid&gt;
    /// through UpdateInitialTutorialCompletedState. InitialTutorialCompleted is its only caller, so
    /// in this class the stored value only ever moves to true.
    /// </summary>
    public bool HasInitialTutorialCompleted { get { return Current_Player.HasInitialTutorialCompleted; } private set { Current_Player.HasInitialTutorialCompleted = value; UpdateInitialTutorialCompletedState(); } }
    /// <summary>
    /// Both settings default to on while Current_Player is null.
    /// </summary>
    public bool IsSoundOn { get { if (Current_Player != null) { return Current_Player.isGameSoundsEnabled; } else { return true; } } }
    public bool IsNotificationOn { get { if (Current_Player != null) { return Current_Player.isNotificationsEnabled; } else { return true; } } }

    //Player Info
    User _current_Player = new User();
    /// <summary>
    /// GetCurrentPlayerInfo replaces this object wholesale after a failed or empty read, and
    /// ClearFirebaseValues does the same on sign-out. In every other case it is filled in place
    /// with JsonUtility.FromJsonOverwrite.
    /// </summary>
    public User Current_Player { get { return _current_Player; } private set { _current_Player = value; } }

    //Weekly Competition 
    List<int> _latestWeeklyCompetitionScores = new List<int>();

    //UI Helper Methods
    public void AddScoreToWeeklyCompetition(GameType gameType, int score)
    {
        // The gameType argument is ignored. Only the score is kept, in arrival order, until
        // ResetWeeklyCompetitionScores clears the list.
        _latestWeeklyCompetitionScores.Add(score);
    }

    public void ResetWeeklyCompetitionScores()
    {
        // Must run before a new competition round starts. Otherwise the last round's scores are
        // added into the next total that PushWeeklyCompetitionResultToDatabase sends.
        _latestWeeklyCompetitionScores.Clear();       
    }


    /// <summary>
    /// Sum of the current round's scores: for example, 120, 80 and 45 give 245.
    /// PushWeeklyCompetitionResultToDatabase sends the same sum as TotalScore.
    /// </summary>
    public int LatestPlayedWeeklyCompetitionScore { get { int sum = 0; foreach (var item in _latestWeeklyCompetitionScores) { sum += item; }return sum; } }
    /// <summary>
    /// Stored on Current_Player. It is set by GetWeeklyCompetitionBestResultFromFirebase and
    /// GetUserWeeklyBestScore, and raised by PushWeeklyCompetitionResultToDatabase and
    /// GetWeeklyCompetitionFacebookFriends.
    /// </summary>
    public int WeeklyCompetitionBestScore { get { return Current_Player.WeeklyCompetitionBestScore; } }
    /// <summary>
    /// The rank comes from weeklyCompetitionPlayerResult, the best result on record, not from the
    /// last round played.
    /// </summary>
    public int WeeklyCompetitionBestRank { get { return weeklyCompetitionPlayerResult.Player_Global_Rank; } }
    /// <summary>
    /// Written only by WeeklyCompetitionIE. Reads made before the countdown starts see a zero span.
    /// </summary>
    TimeSpan RemainingTimeToCompetition = new TimeSpan();
    public string WeeklyCompetitionRemainingTime
    {
        get
        {
            // Builds "DD <days> HH <hours> MM <mins>" with translated unit words and drops the
            // seconds. For example, 2 days, 5 hours and 7 minutes give "02 <Days> 05 <Hours> 07
            // <Mins>". CallWeeklyRemainingTime sends the same text through an event.
            return string.Format("{0} {1} {2} {3} {4} {5}", RemainingTimeToCompetition.Days.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Days"), RemainingTimeToCompetition.Hours.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Hours"), RemainingTimeToCompetition.Minutes.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Mins"));
        }
    }

    Sprite facebookPlayerPhotoSprite;
    public Sprite FacebookPlayerPhotoSprite
    {
        get
        {
            // Unity's overloaded == treats a destroyed Sprite as null, so a destroyed sprite is
            // returned here as a real null reference.
            if (facebookPlayerPhotoSprite == null) { return null; }
            else { return facebookPlayerPhotoSprite; }
        }

        private set
        {
            // Assigning raises OnFacebookPhotoLoaded with the new sprite, so listeners get the
            // image as soon as the download callback sets it.
            facebookPlayerPhotoSprite = value;
            OnFacebookPhotoLoaded(facebookPlayerPhotoSprite);
        }
    }

    //Game Info
    FirebaseStaticValues _staticValues = new FirebaseStaticValues();
    /// <summary>
    /// GetStaticValues fills this instance in place, but ClearFirebaseValues swaps in a new one. A
    /// reference kept across sign-out therefore points at the old values.
    /// </summary>
    public FirebaseStaticValues StaticValues { get { return _staticValues; } }
    FirebaseGameInfo _LatestPlayedGameInfo;
    /// <summary>
    /// Null until the first game of the session completes, and null again after sign-out.
    /// LatestGameScorePercentage, LatestGameGlobalAverage, LatestPlayedGameGlobalRank and
    /// LatestPlayedGameBetterThan read it directly, so they need a finished game.
    /// </summary>
    public FirebaseGameInfo LatestPlayedGameInfo { get { return _LatestPlayedGameInfo; } private set { _LatestPlayedGameInfo = value; } }

    public float LatestGameCorrectAnswerPercentage
    {
        get
        {
            if (_LatestPlayedGameInfo != null)
            {
                // Correct answers over all answers: 6 correct and 2 wrong give 6 / 8 = 0.75. With
                // both counts at zero, the float division gives NaN.
                return _LatestPlayedGameInfo.Correct_Count / ((float)_LatestPlayedGameInfo.Correct_Count + (float)_LatestPlayedGameInfo.Wrong_Count);
            }
            else { return 0; }
        }
    }

    public int MaxGameScore { get { return _staticValues.MaxGameScore; } }

    //Leaderboard
    FirebaseLeabordTotalPlayers _LeaderboardTotalPlayers = new FirebaseLeabordTotalPlayers();

    //common
    string TODAYSTRING = DateTime.Today.ToUniversalTime().ToShortDateString();

    //Adjustment Information
    List<GameType> _adjustmentGameTypeList = new List<GameType>();
    /// <summary>
    /// Returns the live list that GetStaticValues clears and refills, so a caller holding it sees
    /// later reloads.
    /// </summary>
    public List<GameType> AdjustmentGameTypeList
    {
        get { return _adjustmentGameTypeList; }
    }

    //Weekly Competition Information
    List<GameType> _weeklyCompetitionGameTypeList = new List<GameType>();
    public List<GameType> WeeklyCompetitionGameTypeList
    {
        get { return _weeklyCompetitionGameTypeList; }
    }

    //Workout Information
    Dictionary<WorkoutTypes, FirebaseWorkoutList> _dailyWorkouts = new Dictionary<WorkoutTypes, FirebaseWorkoutList>();
    /// <summary>
    /// Returns today's workout of the given type, building and saving one first if none is known
    /// locally.
    /// </summary>
    public FirebaseWorkoutList GetWorkoutGameList(WorkoutTypes workoutType)
    {
        if (_dailyWorkouts.ContainsKey(workoutType))
        {
            return _dailyWorkouts[workoutType];
        }
        else
        {
            // OnWorkoutPraperationRequested ends in PushWorkoutListToDatabase, which stores the
            // new list in _dailyWorkouts before its connection check. The index on the next line
            // therefore finds it even offline, provided the list's workoutType reflects the
            // workoutTypeInt set when it was built.
            OnWorkoutPraperationRequested(workoutType);
            return _dailyWorkouts[workoutType];
        }
    }

    //Game History Info
    bool isWeeklyCompetitionGameResultRetreieved = true;
    /// <summary>
    /// Filled per sign-in by GetGameLevels. The level lookups below each take the first entry whose
    /// gameType matches.
    /// </summary>
    List<FirebaseGameLevel> _gameLevelsList = new List<FirebaseGameLevel>();
    /// <summary>
    /// Keyed by the GameType enum name, as produced by GameType.ToString() and Game_Type_string.
    /// AddGameHistoryToPlayerGameHistory refuses a second entry for the same key.
    /// </summary>
    Dictionary<string, GameHistories> _playerGameHistories = new Dictionary<string, GameHistories>();
    /// <summary>
    /// Maps each friend's user id to a GameHistoriesDic, which GetFacebookFriendGameHistories
    /// fills.
    /// </summary>
    Dictionary<string, GameHistoriesDic> FacebookFriendsGameHistories = new Dictionary<string, GameHistoriesDic>();
    public bool IsWeeklyCompetitionGameResultRetreieved { get { return isWeeklyCompetitionGameResultRetreieved; } }
    /// <summary>
    /// Best weekly result on record for the player. GetWeeklyCompetitionBestResultFromFirebase
    /// overwrites it outright, while PushWeeklyCompetitionResultToDatabase replaces it only with a
    /// higher score.
    /// </summary>
    FirebaseCompetitionGameResult weeklyCompetitionPlayerResult = new FirebaseCompetitionGameResult();
    /// <summary>
    /// Replaced only when a reply with at least one player arrives.
    /// </summary>
    FirebaseCompetitiontTopTenList _weeklyCompetitionTopTenPlayer = new FirebaseCompetitiontTopTenList();

    //Latest Results
    FirebaseCompetitionGameResult _weeklyCompetitionLatestGameResult = new FirebaseCompetitionGameResult();
    /// <summary>
    /// Result of the most recent round, overwritten by every successful weekly push whatever the
    /// score.
    /// </summary>
    public FirebaseCompetitionGameResult WeeklyCompetitionLatestGameResult { get { return _weeklyCompetitionLatestGameResult; } }
    /// <summary>
    /// Builds a new list sorted by score, highest first, on every read.
    /// </summary>
    public List<FirebaseCompetitionUserItem> WeeklyCompetitionTopTenPlayers { get { return _weeklyCompetitionTopTenPlayer.TopTenPlayers.OrderByDescending(x => x.score).ToList(); } }

    /// <summary>
    /// Hooks four handlers onto static events of other classes. OnDisable removes the same four, so
    /// a disabled controller gets no calls and the static events keep no reference to it.
    /// </summary>
    private void OnEnable()
    {
        UISignOutButton.OnItemClicked += UISignOutButton_OnItemClicked;
        GameController.OnGameCompleted += GameController_OnGameCompleted;
        UIWorkoutItemButton.OnItemClicked += OnWorkoutPraperationRequested;
        UIGameAreaController.OnWeeklyCompetitionFinished += UIGameAreaController_OnWeeklyCompetitionFinished;
    }

    private void OnDisable()
    {
        UISignOutButton.OnItemClicked -= UISignOutButton_OnItemClicked;
        GameController.OnGameCompleted -= GameController_OnGameCompleted;
        UIWorkoutItemButton.OnItemClicked -= OnWorkoutPraperationRequested;
        UIGameAreaController.OnWeeklyCompetitionFinished -= UIGameAreaController_OnWeeklyCompetitionFinished;
    }

    /// <summary>
    /// Handles a finished game: stamps and stores it, then saves it unless it belongs to the weekly
    /// competition. A workout game is also saved into its workout list.
    /// </summary>
    void GameController_OnGameCompleted(FirebaseGameInfo gameInfo)
    {
        // The end time is stamped with the UTC clock, in the current culture's string form, before
        // the info is stored or sent.
        gameInfo.Game_End_Time = DateTime.UtcNow.ToString();
        LatestPlayedGameInfo = gameInfo;

        // Weekly competition games are not saved one by one. Their scores go up as a single total
        // when UIGameAreaController reports that the competition finished.
        if(LatestPlayedGameInfo.GameStyle != GameStyles.WeeklyCompetition)
        {
            // With no local history for this game type, the history node is created first.
            // CreateGameAtDatabaseHistory pushes the game only after that write succeeds, because
            // AddFirebaseGameInfoToGameHistory needs the history to exist.
            if (GetGameHistoriesOfGivenType(gameInfo.Game_Type) == null)
            {
                CreateGameAtDatabaseHistory(gameInfo);
            }
            else
            {
                PushGameInfoToDatabase(gameInfo);
            }

            // Runs at once, without waiting for the game push to return.
            if (gameInfo.IsWorkoutGame)
            {
                SaveWorkoutGame(gameInfo);
            }
        }

       
    }

    void UIGameAreaController_OnWeeklyCompetitionFinished()
    {
        // Cleared here and set back to true when the push's reply is handled, whether it succeeded
        // or failed. If the push stops early for lack of a connection, the flag stays false.
        isWeeklyCompetitionGameResultRetreieved = false;
        PushWeeklyCompetitionResultToDatabase();
        
    }

    /// <summary>
    /// Builds and saves a new workout list for the type only when none exists today; an existing
    /// list, even a finished one, is left alone. Daily takes one random game from each of the first
    /// four GameCategories values, and the other types take every game in their category. Each new
    /// item starts at score 0 and not completed.
    /// </summary>
    void OnWorkoutPraperationRequested(WorkoutTypes workoutType)
    {       
            if (_dailyWorkouts.ContainsKey(workoutType))
            {
            }
            else
            {
                FirebaseWorkoutList newFirebaseWorkout = new FirebaseWorkoutList();
                newFirebaseWorkout.workoutTypeInt = (int)workoutType;
                
                switch (workoutType)
                {
                    case WorkoutTypes.Daily:
                        {
                            // i runs from 0 to 3 and is cast to GameCategories, so a Daily workout
                            // always has four items, one per category value.
                            for (int i = 0; i < 4; i++)
                            {
                                FirebaseWorkoutItem newitem = new FirebaseWorkoutItem();
                                newitem.gameScore = 0;
                                newitem.hasCompleted = false;
                                newitem.gameTypeInt = (int)GameItemsController.Instance.GetRamdomGameInGivenCategory((GameCategories)i).GameCode;

                                newFirebaseWorkout.workoutList.Add(newitem);
                            }

                            break;
                        }
                    case WorkoutTypes.Arithmetic:
                        {
                            foreach (var item in GameItemsController.Instance.GetGamesInGivenCategory(GameCategories.ArithmeticGame))
                            {
                                FirebaseWorkoutItem newitem = new FirebaseWorkoutItem();
                                newitem.gameScore = 0;
                                newitem.hasCompleted = false;
                                newitem.gameTypeInt = (int)item.GameCode;
                                

                                newFirebaseWorkout.workoutList.Add(newitem);
                            }

                            break;
                        }
                    case WorkoutTypes.Logical:
                        {
                            foreach (var item in GameItemsController.Instance.GetGamesInGivenCategory(GameCategories.LogicGame))
                            {
                                FirebaseWorkoutItem newitem = new FirebaseWorkoutItem();
                                newitem.gameScore = 0;
                                newitem.hasCompleted = false;
                                newitem.gameTypeInt = (int)item.GameCode;

                                newFirebaseWorkout.workoutList.Add(newitem);
                            }

                            break;
                        }
                    case WorkoutTypes.Visual:
                        {
                            foreach (var item in GameItemsController.Instance.GetGamesInGivenCategory(GameCategories.VisualGame))
                            {
                                FirebaseWorkoutItem newitem = new FirebaseWorkoutItem();
                                newitem.gameScore = 0;
                                newitem.hasCompleted = false;
                                newitem.gameTypeInt = (int)item.GameCode;

                                newFirebaseWorkout.workoutList.Add(newitem);
                            }

                            break;
                        }
                    case WorkoutTypes.Memory:
                        {
                            foreach (var item in GameItemsController.Instance.GetGamesInGivenCategory(GameCategories.MemoryGame))
                            {
                                FirebaseWorkoutItem newitem = new FirebaseWorkoutItem();
                                newitem.gameScore = 0;
                                newitem.hasCompleted = false;
                                newitem.gameTypeInt = (int)item.GameCode;

                                newFirebaseWorkout.workoutList.Add(newitem);
                            }

                            break;
                        }
                }

                // Also stores the list in _dailyWorkouts, which GetWorkoutGameList relies on right
                // after this returns.
                PushWorkoutListToDatabase(newFirebaseWorkout);
            }

        
    }

    /// <summary>
    /// Caps the frame rate at 60 and turns off multi-touch, then starts the Firebase start-up
    /// chain, which waits 1 second before its first step.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        InitFirebase();
    }

    #region INIT
    /// <summary>
    /// Public entry that reruns start-up with a 1 second delay.
    /// </summary>
    public void InitFirebase()
    {
        StartCoroutine(InitFirebase(1));
    }

    /// <summary>
    /// Passed as the callback of the no-internet warning, so answering that warning retries
    /// start-up after 0.2 seconds.
    /// </summary>
    void OnInternetConnectionControlled()
    {
        Debug.Log("OnInternetConnectionControlled");
        StartCoroutine(InitFirebase(.2f));
    }

    /// <summary>
    /// Waits, checks connectivity, then asks Firebase to check and fix its native dependencies. A
    /// successful check ends in SetFirebaseReferances.
    /// </summary>
    IEnumerator InitFirebase(float delayTime)
    {
        Debug.Log("InitFirebase");

        //delay time
        yield return new WaitForSeconds(delayTime);
        OnLoadingPercentageUpdated(1);
        // Offline start-up stops here and waits for the user to answer the warning. Nothing
        // retries on its own.
        if (!ConnectionController.Instance.IsConnected)
        {
            OnNeedsToShowNotificationWithCallback(NotificationTypes.Warning, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ConnectionError_NoInternet"), NavigationToTypes.Callback, OnInternetConnectionControlled);
            yield break;
        }

        try
        {
            // The try block only covers starting the check. Exceptions thrown inside the
            // continuation are not caught by it.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
            {
                Debug.Log("CheckAndFixDependenciesAsync");
                OnLoadingPercentageUpdated(1);
                // A faulted check retries after 1 second, with no limit on the number of attempts.
                if (task.IsFaulted)
                {
                    StartCoroutine(InitFirebase(1));
                    return;
                }
                var dependencyStatus = task.Result;
                // Any status other than Available sends the player to the splash screen, with the
                // status text in the message.
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    SetFirebaseReferances();
                }
                else
                {
                    Debug.LogWarning("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    OnNeedsToShowNotification(NotificationTypes.Error, "Could not resolve all Firebase dependencies: " + dependencyStatus, NavigationToTypes.SplashScreen);
                }
            });
        }
        catch (Exception ex)
        {
            Debug.Log("Init Error " + ex.Message);
            StartCoroutine(InitFirebase(1));
        }
    }

    /// <summary>
    /// Caches the default instances first, and only then marks the controller ready and raises
    /// OnFirebaseReady. Listeners that sign in as soon as it is raised therefore find auth and
    /// databaseRef already set.
    /// </summary>
    void SetFirebaseReferances()
    {
        app = Firebase.FirebaseApp.DefaultInstance;
        auth = FirebaseAuth.DefaultInstance;
        functions = FirebaseFunctions.DefaultInstance;
        databaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        _isFirebaseReady = true;
        OnFirebaseReady();

    }

    /// <summary>
    /// Disposes auth before app. Nothing is disposed if start-up never finished, and any failure is
    /// only logged.
    /// </summary>
    void OnDestroy()
    {
        try
        {
            if (_isFirebaseReady)
            {
                if (auth != null)
                {
                    auth.Dispose();
                }

                if (app != null)
                {
                    app.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("OnDestroy ex " + ex.Message);
        }

    }
    #endregion

    #region Tutorial

    /// <summary>
    /// The only path that sets the tutorial flag. Going through the property also saves the flag to
    /// the database.
    /// </summary>
    public void InitialTutorialCompleted()
    {
        HasInitialTutorialCompleted = true;
    }

    #endregion

    #region FirebaseErrors
    /// <summary>
    /// Four notification helpers that differ in severity, text key and where the UI is sent: the
    /// caller's choice, nowhere, the main menu or the splash screen.
    /// </summary>
    void FirebaseConnectionErrorNoInternet(NavigationToTypes navigationTo)
    {
        OnNeedsToShowNotification(NotificationTypes.Warning, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ConnectionError_NoInternet"), navigationTo);
    }

    void FirebaseConnectionErrorNoNavigation()
    {
        OnNeedsToShowNotification(NotificationTypes.Warning, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ConnectionError_NoNavigation"), NavigationToTypes.NoNavigation);
    }

    void FirebaseConnectionErrorToMainMenu()
    {
        OnNeedsToShowNotification(NotificationTypes.Error, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ConnectionError_ToMainMenu"), NavigationToTypes.MainMenu);
    }

    void FirebaseConnectionErrorToSplashScreen()
    {
        OnNeedsToShowNotification(NotificationTypes.Error, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ConnectionError_Critical"), NavigationToTypes.SplashScreen);
    }
    #endregion


    #region FIREBASECALLBACKS METHODS 


    /// <summary>
    /// Creates the database history for a game type played for the first time. It then records the
    /// finished game that triggered it.
    /// </summary>
    void CreateGameAtDatabaseHistory(FirebaseGameInfo gameInfo)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }
        GameHistories newHistory = new GameHistories();
        newHistory.GameCode = gameInfo.Game_Type;
        newHistory.Max_Difficulty = gameInfo.Game_Dificulty;

        // SetRawJsonValueAsync replaces the whole Game_Histories/<uid>/<type> node, so this must
        // only run when no history exists for the type.
        databaseRef.Child("Game_Histories")
        .Child(ActiveAuthUser.UserId)
        .Child(gameInfo.Game_Type_string)
        .SetRawJsonValueAsync(JsonUtility.ToJson(newHistory))
        .ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                // Handle the error...
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Games", "CreateGameAtDatabaseHistory cant create Game History");
            }
            else if (task.IsCompleted)
            {
                // The local entry is added without a leaderboard lookup, and then the finished
                // game is sent; its reply updates the entry just added.
                AddGameHistoryToPlayerGameHistory(newHistory);
                PushGameInfoToDatabase(gameInfo);
            }
        });
    }

    /// <summary>
    /// Updating the Adjustment Scores remotely
    /// </summary>
    public void UpdateAdjustmentGameInfo()
    {
        // Writes the controller's current scores over users/<uid>/AdjustmentScoreList. Only once
        // that write succeeds are the controller's Scores assigned to
        // Current_Player.AdjustmentScoreList, so the player record matches what was stored.
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }
        databaseRef.Child("users")
       .Child(ActiveAuthUser.UserId)
       .Child("AdjustmentScoreList")
       .SetRawJsonValueAsync(JsonUtility.ToJson(Current_Player.m_AdjustmentScoreController.Scores))
       .ContinueWithOnMainThread(task =>
       {
           if (task.IsFaulted)
           {
               // Handle the error...
               FirebaseConnectionErrorToMainMenu();
               UpdateErrorLog("Firebase Games", "UpdateAdjustmentGameInfo cant set Adjustment Game History");
           }
           else if (task.IsCompleted)
           {
               Current_Player.AdjustmentScoreList = Current_Player.m_AdjustmentScoreController.Scores;
           }
       });
    }


    /// <summary>
    /// Updating the Weekly Competition Scores remotely
    /// </summary>
    void WeeklyCompetitionComplicated()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }
        databaseRef.Child("users")
       .Child(ActiveAuthUser.UserId)
       .Child("AdjustmentScoreList")
       .SetRawJsonValueAsync(JsonUtility.ToJson(Current_Player.m_AdjustmentScoreController.Scores))
       .ContinueWithOnMainThread(task =>
       {
           if (task.IsFaulted)
           {
               // Handle the error...
               FirebaseConnectionErrorToMainMenu();
               UpdateErrorLog("Firebase Games", "UpdateAdjustmentGameInfo cant set Adjustment Game History");
           }
           else if (task.IsCompleted)
           {
               Current_Player.AdjustmentScoreList = Current_Player.m_AdjustmentScoreController.Scores;
           }
       });
    }

    #endregion

    #region GetGameCompareRank
    /// <summary>
    /// Asks the GetLeaderboardCompare callable how the player ranks in one game and hands a parsed
    /// reply to the callback. It pairs with AddGameHistoryToPlayerGameHistory, which raised
    /// compareWaitingLoadingCount before calling.
    /// </summary>
    private void GetGameCompareRank(GameType gametype, Action<FirebaseLeaderboardCompareRespond> callback)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            // This early return comes before the decrement below, so the count the caller raised
            // stays up.
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        GetLeaderboardCompare(gametype).ContinueWithOnMainThread(task =>
        {
            // Decremented on every reply, faulted or not, so loading can finish even when a lookup
            // fails.
            compareWaitingLoadingCount--;
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorNoNavigation();
                foreach (var exception in task.Exception.InnerExceptions)
                {
                    if (exception is FunctionsException)
                    {
                        var e = (FunctionsException)exception;
                        var code = e.ErrorCode;
                        print(code);
                        UpdateErrorLog("Login Error GetLeaderboardCompare ", code.ToString());
                    }
                }
            }
            else
            {
                try
                {
                    // The callable reply is a dictionary with the keys Error, Rank, TotalPlayer
                    // and SuccesRatio. Each value is read through ToString and parsed, so a
                    // missing key or an unparsable value lands in the catch and the callback is
                    // not called.
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;

                    FirebaseLeaderboardCompareRespond respond = new FirebaseLeaderboardCompareRespond();
                    respond.Error = Boolean.Parse(result["Error"].ToString());
                    respond.Rank = int.Parse(result["Rank"].ToString());
                    respond.TotalPlayer = int.Parse(result["TotalPlayer"].ToString());
                    respond.gameType = gametype;
                    respond.SuccesRatio = float.Parse(result["SuccesRatio"].ToString());

                    if (callback != null)
                    {
                        callback(respond);
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorLog("Login Error GetLeaderboardCompare Parse", ex.Message);
                }
            }
        });
    }

    /// <summary>
    /// Sends the game type's enum name as gameId to the GetLeaderboardCompare callable and returns
    /// its Data. If the call fails, task.Result throws inside the continuation and the returned
    /// task ends faulted. Plain ContinueWith is used, so callers move back to the main thread
    /// themselves.
    /// </summary>
    Task<object> GetLeaderboardCompare(GameType gametype)
    {
        var data = new Dictionary<string, object>();
        data["gameId"] = gametype.ToString();


        FirebaseLeaderboardRequest request = new FirebaseLeaderboardRequest();
        request.gameId = gametype.ToString();
        request.userId = auth.CurrentUser.UserId;

        var function = functions.GetHttpsCallable("GetLeaderboardCompare");

        return function.CallAsync(data).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }
    #endregion

    #region PushFinishedGameInfo

    /// <summary>
    /// The wrappers in this region share one pattern: look up a callable by name, call it with the
    /// payload and return its Data object. Each caller decides whether that object is a dictionary
    /// or JSON text.
    /// </summary>
    Task<object> PushFinishedGameInfo(Dictionary<string, object> sendData)
    {
        var function = functions.GetHttpsCallable("GameFinished");
        return function.CallAsync(sendData).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }

    #endregion

    #region WeeklyCompetition

    /// <summary>
    /// Its payload is the single TotalScore entry built by PushWeeklyCompetitionResultToDatabase.
    /// </summary>
    Task<object> PushWeeklyCompetitionGameResult(Dictionary<string, object> sendData)
    {
        var function = functions.GetHttpsCallable("WeeklyCompetitionGameResult");
        return function.CallAsync(sendData).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }

    /// <summary>
    /// Called with an empty payload.
    /// </summary>
    Task<object> GetWeeklyCompetitionBestResult(Dictionary<string, object> sendData)
    {
        var function = functions.GetHttpsCallable("GetWeeklyCompetitionBestResult");
        return function.CallAsync(sendData).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }
    #endregion

    #region GetTotalPlayers

    /// <summary>
    /// Sends an empty payload. GetTotalPlayersFromFirebase reads the returned Data as JSON text.
    /// </summary>
    Task<object> GetTotalPlayers()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        var function = functions.GetHttpsCallable("TotalPlayersCounts");
        return function.CallAsync(data).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }
    #endregion

    #region WeeklyCompetitionTopTenlayers

    /// <summary>
    /// Works like GetTotalPlayers, but for the weekly top-ten list.
    /// </summary>
    Task<object> WeeklyCompetitionTopTenlayers()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        var function = functions.GetHttpsCallable("WeeklyCompetitionTopTenlayers");
        return function.CallAsync(data).ContinueWith(task =>
        {
            return task.Result.Data;
        });
    }
    #endregion


    #region VerifySubscription

    /// <summary>
    /// Unlike the wrappers above, a synchronous failure while starting the call is logged, and null
    /// is returned instead of a task.
    /// </summary>
    Task<object> OnSubscriptionPurchased(Dictionary<string, object> sendData)
    {

        var function = functions.GetHttpsCallable("OnSubcriptionPurchased");
        try
        {
            return function.CallAsync(sendData).ContinueWith(task =>
            {
                return task.Result.Data;
            });
        }
        catch (Exception ex)
        {
            Debug.LogError("CallAsync " + ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Tells the FacebookFriendInfoMissing callable about a friend with no user record, sending the
    /// Facebook id as fid and the name as fname.
    /// </summary>
    Task<object> UpdateFacebookFriendInfo(string facebookId, string facebook_name)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["fid"] = facebookId;
        data["fname"] = facebook_name;

        var function = functions.GetHttpsCallable("FacebookFriendInfoMissing");
        try
        {
            return function.CallAsync(data).ContinueWith(task =>
            {
                return task.Result.Data;
            });
        }
        catch (Exception ex)
        {
            Debug.LogError("CallAsync " + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Turns every SubscriptionInfo getter into a string keyed by the getter's name, so the
    /// callable receives a flat map of strings. Result values arrive as their names, such as True,
    /// and the remaining time as a TimeSpan string.
    /// </summary>
    Task<object> RecordSubscription(SubscriptionInfo info)
    {
        Debug.Log("RecordSubscriptionInfo");
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["getProductId"] = info.getProductId().ToString();
        data["getSubscriptionPeriod"] = info.getSubscriptionPeriod().ToString();
        data["getExpireDate"] = info.getExpireDate().ToString();
        data["isSubscribed"] = info.isSubscribed().ToString();
        data["isExpired"] = info.isExpired().ToString();
        data["isFreeTrial"] = info.isFreeTrial().ToString();
        data["isAutoRenewing"] = info.isAutoRenewing().ToString();
        data["getRemainingTime"] = info.getRemainingTime().ToString();
        data["isIntroductoryPricePeriod"] = info.isIntroductoryPricePeriod().ToString();
        data["getIntroductoryPrice"] = info.getIntroductoryPrice().ToString();
        data["getIntroductoryPricePeriodCycles"] = info.getIntroductoryPricePeriodCycles().ToString();

        var function = functions.GetHttpsCallable("RecordSubscriptionInfo");
        try
        {
            return function.CallAsync(data).ContinueWith(task =>
            {
                return task.Result.Data;
            });

        }
        catch (Exception ex)
        {
            Debug.LogError("CallAsync " + ex.Message);
        }

        return null;
    }


    #endregion

    #region OTHER DATABASE PUSHES

    /// <summary>
    /// Sends a finished game to the GameFinished callable, which returns the player's standing.
    /// That standing is copied onto the game info before the info joins the local history.
    /// </summary>
    private void PushGameInfoToDatabase(FirebaseGameInfo gameInfo)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }

        // The GameFinished callable receives the output of gameInfo.ToDictionary().
        PushFinishedGameInfo(gameInfo.ToDictionary()).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                // On a fault the user is sent to the main menu and each FunctionsException code is
                // logged. The local history is not touched and OnPlayedGameDatabaseAdded is not
                // raised.
                FirebaseConnectionErrorToMainMenu();
                try
                {
                    foreach (var exception in task.Exception.InnerExceptions)
                    {
                        if (exception is FunctionsException)
                        {
                            var e = (FunctionsException)exception;
                            var code = e.ErrorCode;
                            print(code);
                            UpdateErrorLog("Firebase Games", "PushFinishedGameInfo cant push game Info " + code.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorLog("Firebase Games", "PushFinishedGameInfo cant push game Info | cant get code | " + ex.Message);
                }
            }
            else
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;

                    // The reply fields are copied onto the same object that
                    // GameController_OnGameCompleted stored as LatestPlayedGameInfo, so the result
                    // getters see the server's rank and average.
                    gameInfo.Player_Better_Than = int.Parse(result["Player_Better_Than"].ToString());
                    gameInfo.Player_Global_Rank = int.Parse(result["Player_Global_Rank"].ToString());
                    gameInfo.Global_Average = double.Parse(result["Global_Average"].ToString());
                }
                catch (Exception ex)
                {
                    Debug.Log("Ex " + ex.Message);
                }

                // Runs even when parsing failed; gameInfo then keeps whatever rank and average it
                // already had.
                AddFirebaseGameInfoToGameHistory(gameInfo);
            }


        });

    }



    /// <summary>
    /// Sends the round's summed score to the WeeklyCompetitionGameResult callable. The reply
    /// updates the latest result and, if the score is higher, the best result.
    /// </summary>
    private void PushWeeklyCompetitionResultToDatabase()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        // Same sum as LatestPlayedWeeklyCompetitionScore: scores of 120, 80 and 45 are sent as
        // TotalScore 245.
        int sum = 0;
        foreach (int item in _latestWeeklyCompetitionScores)
        {
            sum += item;
        }
        sendData.Add("TotalScore", sum);

        PushWeeklyCompetitionGameResult(sendData).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Games", "PushWeeklyCompetitionGameResult cant push game Info");
            }
            else
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;

                    // The reply names the rank Player_Rank, which is stored as Player_Global_Rank.
                    // The latest result is always replaced.
                    _weeklyCompetitionLatestGameResult.Player_Better_Than = int.Parse(result["Player_Better_Than"].ToString());
                    _weeklyCompetitionLatestGameResult.Player_Global_Rank = int.Parse(result["Player_Rank"].ToString());
                    _weeklyCompetitionLatestGameResult.Player_Score = int.Parse(result["Player_Score"].ToString());
                    _weeklyCompetitionLatestGameResult.Global_Average = double.Parse(result["Global_Average"].ToString());

                    // The best result is replaced only by a higher score. With a best of 200, a
                    // reply of 245 replaces it and a reply of 180 leaves it.
                    if (weeklyCompetitionPlayerResult.Player_Score < int.Parse(result["Player_Score"].ToString()))
                    {
                        weeklyCompetitionPlayerResult.Player_Better_Than = int.Parse(result["Player_Better_Than"].ToString());
                        weeklyCompetitionPlayerResult.Player_Global_Rank = int.Parse(result["Player_Rank"].ToString());
                        weeklyCompetitionPlayerResult.Player_Score = int.Parse(result["Player_Score"].ToString());
                        weeklyCompetitionPlayerResult.Global_Average = double.Parse(result["Global_Average"].ToString());
                        Current_Player.WeeklyCompetitionBestScore = weeklyCompetitionPlayerResult.Player_Score;
                    }

                    // Raised only after a reply that parsed without error.
                    OnWeeklyCompetitionGameResultSaved();
                }
                catch (Exception ex)
                {
                    Debug.Log("Ex " + ex.Message);
                }
            }

            // Set after every reply, so IsWeeklyCompetitionGameResultRetreieved turns true whether
            // or not the save succeeded.
            isWeeklyCompetitionGameResultRetreieved = true;
        });

    }

    /// <summary>
    /// Loads the player's best weekly result from the GetWeeklyCompetitionBestResult callable, with
    /// an empty payload. It is part of the initial load and may also be called later with a
    /// callback.
    /// </summary>
    public void GetWeeklyCompetitionBestResultFromFirebase(System.Action OnRetrieved = null)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }

        Dictionary<string, object> sendData = new Dictionary<string, object>();

        GetWeeklyCompetitionBestResult(sendData).ContinueWithOnMainThread(task =>
        {
            // Set first, so a failed or unparsable reply still lets FirebaseInformationsLoaded
            // become true.
            hasWeeklyCompetitionBestResultSet = true;
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Results", "GetWeeklyCompetitionBestResultFromFirebase Info");
            }
            else if (task.IsCompleted)
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;

                    OnLoadingPercentageUpdated(1);

                    // Unlike the push reply, this reply replaces the best result whatever its
                    // score and copies that score to Current_Player.
                    weeklyCompetitionPlayerResult.Player_Better_Than = int.Parse(result["Player_Better_Than"].ToString());
                    weeklyCompetitionPlayerResult.Player_Global_Rank = int.Parse(result["Player_Rank"].ToString());
                    weeklyCompetitionPlayerResult.Player_Score = int.Parse(result["Player_Score"].ToString());
                    weeklyCompetitionPlayerResult.Global_Average = double.Parse(result["Global_Average"].ToString());
                    Current_Player.WeeklyCompetitionBestScore = weeklyCompetitionPlayerResult.Player_Score;

                    if (OnRetrieved != null)
                    {
                        OnRetrieved();
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorLog("Login Eror GetWeeklyCompetitionBestResult ", ex.Message);
                }
            }
            else
            {
                UpdateErrorLog("Firebase Results", "GetWeeklyCompetitionBestResultFromFirebase Info");
            }
        });
    }

    /// <summary>
    /// Loads per-game total player counts from the TotalPlayersCounts callable into
    /// _LeaderboardTotalPlayers. Rank averages and player totals read that list.
    /// </summary>
    private void GetTotalPlayersFromFirebase()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }

        GetTotalPlayers().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                // A fault sends the user to the splash screen and leaves hasLeaderboardListSet
                // false.
                FirebaseConnectionErrorToSplashScreen();
                try
                {
                    foreach (Exception exception in task.Exception.InnerExceptions)
                    {
                        if (exception is FunctionsException)
                        {
                            FunctionsException e = (FunctionsException)exception;
                            var code = e.ErrorCode;
                            print(code);
                            UpdateErrorLog("Firebase Players", "GetTotalPlayersFromFirebase cant get Total Players | " + code.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorLog("Firebase Players", "GetTotalPlayersFromFirebase cant get Total Players cant get code " + ex.Message);
                }
            }
            else if (task.IsCompleted)
            {
                try
                {
                    OnLoadingPercentageUpdated(1);
                    // The flag is set before parsing, so a bad JSON reply still counts as loaded.
                    // The error log records the flag alongside the parse message.
                    hasLeaderboardListSet = true;
                    // The reply Data is read as JSON text and overwrites _LeaderboardTotalPlayers
                    // in place.
                    JsonUtility.FromJsonOverwrite(task.Result.ToString(), _LeaderboardTotalPlayers);
                 
                }

                catch (Exception ex)
                {
                    UpdateErrorLog("Firebase Login", string.Format("hasLeaderboardListSet:{0} , parsingData exception : {1} ", hasLeaderboardListSet, ex.Message));
                }
            }
            else
            {
                hasLeaderboardListSet = true;
                UpdateErrorLog("Firebase Players", "GetTotalPlayersFromFirebase not complete properly");
            }

        });

    }

    /// <summary>
    /// Loads the weekly top ten and then calls the optional callback.
    /// </summary>
    public void GetWeeklyCompetitionTopTenPlayersFromFirebase(System.Action OnRetrieved = null)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }
        WeeklyCompetitionTopTenlayers().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Players", "GetWeeklyCompetitionTopTenPlayersFromFirebase cant get Total Players");
            }
            else if (task.IsCompleted)
            {
                try
                {
                    OnLoadingPercentageUpdated(2);
                    if(task.Result != null)
                    {
                        FirebaseCompetitiontTopTenList competitiontTopTenListLocal = new FirebaseCompetitiontTopTenList();
                        // Parsing into a throwaway list first means an empty reply leaves the
                        // stored top ten unchanged. Only a non-empty list clears and refills the
                        // stored one.
                        JsonUtility.FromJsonOverwrite(task.Result.ToString(), competitiontTopTenListLocal);

                        if (competitiontTopTenListLocal.TopTenPlayers.Count() > 0)
                        {
                            _weeklyCompetitionTopTenPlayer.TopTenPlayers.Clear();
                            JsonUtility.FromJsonOverwrite(task.Result.ToString(), _weeklyCompetitionTopTenPlayer);
                        }
                        else
                        {
                             Debug.LogWarning("task.Result Zero");
                        }    
                    }
                    else
                    {
                        Debug.LogWarning("task.Result NUll");
                    }        
                }
                catch (Exception ex)
                {
                    UpdateErrorLog("Login Error WeeklyCompetitionTopTenlayers", ex.Message);
                }
                
                // The flag and callback follow any completed reply, even one that was empty or
                // failed to parse, but not a faulted call.
                hasWeeklyTopTenPlayersSet = true;
                if (OnRetrieved != null)
                {
                    OnRetrieved();
                }
            }
            else
            {
                UpdateErrorLog("Firebase Players", "GetWeeklyCompetitionTopTenPlayersFromFirebase not complete properly");
            }

        });

    }
    /// <summary>
    /// Sends the purchase to the OnSubcriptionPurchased callable. A reply that casts to a
    /// dictionary marks the player premium locally again. No connection check runs here.
    /// </summary>
    private void PushPurchaseInfoToDatabase(SubcriptionPurchaseInfo purchaseInfo)
    {
        OnSubscriptionPurchased(purchaseInfo.ToDictionary()).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Purchase", "PushPurchaseInfoToDatabase cant push Purcahse Info");
            }
            else
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;
                    Current_Player.premiumInfo.IsPremiumUser = true;

                }
                catch (Exception ex)
                {
                    Debug.Log("Ex " + ex.Message);
                }
            }
        });
    }

    /// <summary>
    /// Merges HasRemoveAdsBought = true into users/&lt;uid&gt; and leaves the record's other fields
    /// as they are. The continuation runs off the main thread and only logs.
    /// </summary>
    private void UpdateRemoveAds()
    {
        Debug.LogWarning("UpdateRemoveAds Calling " + ActiveAuthUser.UserId);
        Dictionary<string, object> premiumAutInfo = new Dictionary<string, object>();
        premiumAutInfo.Add("HasRemoveAdsBought", true);

        databaseRef.Child("users")
         .Child(ActiveAuthUser.UserId)
         .UpdateChildrenAsync(premiumAutInfo)
         .ContinueWith(task =>
         {
             if (task.IsFaulted)
             {
                 Debug.LogWarning("UpdateRemoveAds IsFaulted " + task.Exception.Message);
             }

             if (task.IsCompleted)
             {
                 Debug.LogWarning("UpdateRemoveAds IsCompleted ");
             }
         });
    }

    /// <summary>
    /// Merges the three premium fields into users/&lt;uid&gt;/premiumInfo; PremiumPreiod is written
    /// from PremiumPreiodString.
    /// </summary>
    void UpdatePremiumStatus(PremiumInfo premiumInfo)
    {
        Debug.LogWarning("UpdatePremiumStatus Calling " + ActiveAuthUser.UserId);
        Dictionary<string, object> premiumAutInfo = new Dictionary<string, object>();
        premiumAutInfo.Add("IsPremiumUser", premiumInfo.IsPremiumUser);
        premiumAutInfo.Add("PremiumEndTime", premiumInfo.PremiumEndTime);
        premiumAutInfo.Add("PremiumPreiod", premiumInfo.PremiumPreiodString);

        databaseRef.Child("users")
         .Child(ActiveAuthUser.UserId)
         .Child("premiumInfo")
         .UpdateChildrenAsync(premiumAutInfo)
         .ContinueWith(task =>
         {
             if (task.IsFaulted)
             {
                 Debug.LogWarning("UpdatePremiumStatus IsFaulted " + task.Exception.Message);
             }

             if (task.IsCompleted)
             {
                 Debug.LogWarning("UpdatePremiumStatus IsCompleted ");
             }
         });
    }

    /// <summary>
    /// Reports the chosen subscription to the RecordSubscriptionInfo callable. The reply is only
    /// checked for its shape and is otherwise ignored.
    /// </summary>
    private void PushSubscriptionInfoToInfoToDatabase(SubscriptionInfo subscriptionIfo)
    {
        RecordSubscription(subscriptionIfo).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToMainMenu();
                UpdateErrorLog("Firebase Purchase", "PushSubscriptionInfoToInfoToDatabase cant push Subscription Info");
            }
            else
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;
                }
                catch (Exception ex)
                {
                    Debug.Log("Ex " + ex.Message);
                }
            }
        });
    }

    /// <summary>
    /// Fire-and-forget notice for a friend with no user record; the reply is ignored.
    /// </summary>
    private void FacebookFriendIsNotRegistered(string facebook_id, string facebook_name)
    {
        UpdateFacebookFriendInfo(facebook_id, facebook_name).ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                UpdateErrorLog("Firebase Purchase", "FacebookFriendIsNotRegistered cant do");
            }
            else
            {
                try
                {
                    Dictionary<object, object> result = new Dictionary<object, object>();
                    result = (Dictionary<object, object>)task.Result;
                }
                catch (Exception ex)
                {
                    Debug.Log("Ex " + ex.Message);
                }
            }
        });
    }

    /// <summary>
    /// Only a workout already known locally for the game's WorkoutType is updated, and then the
    /// whole updated list is saved. A game for a workout type with no list is dropped.
    /// </summary>
    private void SaveWorkoutGame(FirebaseGameInfo gameinfo)
    {
        FirebaseWorkoutList workOutToBeSent = new FirebaseWorkoutList();
        if (_dailyWorkouts.ContainsKey(gameinfo.WorkoutType))
        {
            _dailyWorkouts[gameinfo.WorkoutType].UpdateWorkoutResult(gameinfo);
            workOutToBeSent = _dailyWorkouts[gameinfo.WorkoutType];
            PushWorkoutListToDatabase(workOutToBeSent);
        }
    }

    /// <summary>
    /// Stores the list locally and writes it to
    /// WorkoutsHistory/&lt;TODAYSTRING&gt;/&lt;uid&gt;/&lt;type&gt;, replacing that node.
    /// TODAYSTRING is fixed when the controller is created: local midnight converted to UTC, in the
    /// current culture's short date form. In a UTC+3 zone that names the previous calendar day, and
    /// a session running past midnight keeps the old key. GetDailyWorkoutInfo reads with the same
    /// key.
    /// </summary>
    private void PushWorkoutListToDatabase(FirebaseWorkoutList workoutList)
    {
        //update local worklist
        if (_dailyWorkouts.ContainsKey(workoutList.workoutType))
        {
            _dailyWorkouts[workoutList.workoutType] = workoutList;
        }
        else
        {
            _dailyWorkouts.Add(workoutList.workoutType, workoutList);
        }
        // Because the local update comes first, the in-memory list stays current offline, and
        // GetWorkoutGameList can return it.
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.MainMenu);
            return;
        }

        //Add or update the new work out items   
        databaseRef.Child("WorkoutsHistory")
            .Child(TODAYSTRING)
            .Child(ActiveAuthUser.UserId)
            .Child(workoutList.workoutType.ToString())
            .SetRawJsonValueAsync(JsonUtility.ToJson(workoutList))
            .ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    // Handle the error...
                    FirebaseConnectionErrorNoNavigation();
                }

                if (task.IsCompleted)
                {
                }
            });
    }


    #endregion

    #region GameHistories

    /// <summary>
    /// Null means the player has never saved this game type. GameController_OnGameCompleted uses
    /// that to decide whether to create the history node.
    /// </summary>
    public GameHistories GetGameHistoriesOfGivenType(GameType type)
    {
        if (_playerGameHistories.ContainsKey(type.ToString()))
        {
            return _playerGameHistories[type.ToString()];
        }
        return null;
    }

    /// <summary>
    /// Gathers completed game infos from every history whose game maps to the category, ordered by
    /// Game_Starting_Time. The list is empty when nothing matches.
    /// </summary>
    public List<FirebaseGameInfo> GetPlayedGameInfoByCategory(GameCategories category)
    {
        List<GameHistories> wantedGameHistoryGroup = _playerGameHistories.Values.Where(x => GetCategoryFromType(x.GameCode) == category).ToList();
        List<FirebaseGameInfo> wantedGameInfos = new List<FirebaseGameInfo>();

        if (wantedGameHistoryGroup.Count() > 0)
        {
            foreach (GameHistories itemGameHistory in wantedGameHistoryGroup)
            {
                if (itemGameHistory != null)
                {
                    if(itemGameHistory.GetCompletedGameInfoList() != null)
                    {
                        wantedGameInfos.AddRange(itemGameHistory.GetCompletedGameInfoList());
                    }                   
                }
                else { continue; }
            }
        }

        return wantedGameInfos.OrderBy(x => x.Game_Starting_Time).ToList();

    }
    /// <summary>
    /// Integer average of Best_Score over the played games in the category. Bests of 70 and 85 give
    /// 155 / 2 = 77, with the fraction dropped. Unplayed games do not count, and no match gives 0.
    /// </summary>
    public int GetAverageGameCategoryScore(GameCategories category)
    {
        if (_playerGameHistories.Count > 0)
        {
            int SumScore = 0;
            int count = 0;

            foreach (var itemTypeString in _playerGameHistories.Keys)
            {
                if (category == GetCategoryFromType(_playerGameHistories[itemTypeString].GameCode))
                {
                    SumScore += _playerGameHistories[itemTypeString].Best_Score;
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }

            return (SumScore / count);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Mean CompareResult.Ratio over the played games of the category: 0.4 and 0.8 give 0.6.
    /// Returns 0 when none match.
    /// </summary>
    public float GetCompareResultByGameCategory(GameCategories category)
    {
        if (_playerGameHistories.Count > 0)
        {
            float sumRatio = 0;
            int count = 0;

            foreach (var itemTypeString in _playerGameHistories.Keys)
            {
                if (category == GetCategoryFromType(_playerGameHistories[itemTypeString].GameCode))
                {
                    sumRatio += _playerGameHistories[itemTypeString].CompareResult.Ratio;
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }

            return (sumRatio / count);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns 0 for a game the player has not played.
    /// </summary>
    public float GetCompareResultRatioByGameType(GameType gameType)
    {
        if (_playerGameHistories.Count > 0)
        {
            if (_playerGameHistories.ContainsKey(gameType.ToString()))
            {
                return _playerGameHistories[gameType.ToString()].CompareResult.Ratio;
            }
            else
            {
                return 0;
            }

        }
        else
        {
            return 0;
        }
    }


    /// <summary>
    /// Average rank over the played games listed in the leaderboard, rounded up. A rank of 12 in
    /// one game and an unranked game with 300 players give (12 + 300) / 2 = 156.
    /// </summary>
    public int PlayerGeneralGlobalRank
    {
        get
        {
            int averageGameRank = 0;

            int count = 0;

            foreach (FirebaseLeaderboardItem item in _LeaderboardTotalPlayers.LeaderboardItems)
            {               
                if (_playerGameHistories.ContainsKey(item.ItemName))
                {
                    count++;
                    // A stored rank of 0 is counted as last place, which is the game's total
                    // player count.
                    if (_playerGameHistories[item.ItemName].CompareResult.GlobalRank == 0)
                    {
                        averageGameRank += item.TotalPlayedPlayer;
                    }
                    else
                    {
                        averageGameRank += _playerGameHistories[item.ItemName].CompareResult.GlobalRank;
                    }
                }
            }
            // With no overlap between the leaderboard items and the played games, the sum is 0 and
            // count becomes 1, so the result is 0 rather than a division by zero.
            if (count == 0)
            {
                count = 1;
            }
            averageGameRank = Mathf.CeilToInt((float)averageGameRank / (float)count);

            return averageGameRank;
        }
    }

    /// <summary>
    /// The actual rank is calculated in the cloud function, this return ratio in the client.  This can be changed in the future
    /// </summary>
    public float PlayerGeneralGlobalRankRatio
    {
        // Averages CompareResult.Ratio over the played games that appear in the leaderboard list
        // and caps the result at 1. Ratios of 0.6 and 0.9 give 0.75, while 1.2 and 1.0 give 1.
        get
        {
            float averageGameRankRatiol = 0;

            int count = 0;

            foreach (FirebaseLeaderboardItem item in _LeaderboardTotalPlayers.LeaderboardItems)
            {             
                if (_playerGameHistories.ContainsKey(item.ItemName))
                {
                    averageGameRankRatiol += _playerGameHistories[item.ItemName].CompareResult.Ratio;
                    count++;
                }
            }

            if (count == 0)
            {
                count = 1;
                averageGameRankRatiol = 0;
            }

            averageGameRankRatiol = Mathf.Min(averageGameRankRatiol / count, 1);

            return averageGameRankRatiol;
        }
    }

    //The actual rank is calculated in the cloud function, this returns ratio but same value with the rank in client.  This can be changed in the future
    public int PlayerGeneralBetterthan
    {
        // Averages Ratio over the played games that appear in _gameLevelsList and turns it into a
        // whole percentage by truncation. Ratios of 0.6 and 0.913 average 0.7565 and give 75.
        // Mathf.Min over a one-element array just returns that value, so no cap applies here.
        get
        {
            float averageRatio = 0;

            int count = 0;

            foreach (FirebaseGameLevel gameLevel in _gameLevelsList)
            {
                if (_playerGameHistories.ContainsKey(gameLevel.gameType.ToString()))
                {
                    averageRatio += _playerGameHistories[gameLevel.gameType.ToString()].CompareResult.Ratio;
                    count++;
                }
            }
            if (count == 0)
            {
                count = 1;
            }
            averageRatio = Mathf.Min(new float[] { averageRatio / count });

            int betterThanToReturn = (int)(averageRatio * 100);

            return betterThanToReturn;
        }
    }

    /// <summary>
    /// Integer mean of Best_Score over every played game, or 0 when there are none.
    /// PlayerAvarageTotalGamesScorePercantage divides it by MaxGameScore, so an average of 450 with
    /// a maximum of 1000 gives 0.45.
    /// </summary>
    private int GetAverageTotalBestScoreOfPlayedGame()
    {
        if (_playerGameHistories.Count > 0)
        {
            int SumScore = 0;

            foreach (string itemTypeString in _playerGameHistories.Keys)
            {
                SumScore += _playerGameHistories[itemTypeString].Best_Score;
            }

            return SumScore / _playerGameHistories.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Adjustment only
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetBestScoreOfGivenType(GameType type)
    {
        // Returns 0 for a game type the player has not played.
        if (_playerGameHistories.ContainsKey(type.ToString()))
        {
            return _playerGameHistories[type.ToString()].Best_Score;
        }

        return 0;
    }

    /// <summary>
    /// Adds a history under its game's name. An existing entry is kept, and the new one is dropped
    /// with an error log. With isWaiting, which only the initial history load passes, the player's
    /// leaderboard comparison for that game is also fetched.
    /// </summary>
    private void AddGameHistoryToPlayerGameHistory(GameHistories history, bool isWaiting = false)
    {
        if (_playerGameHistories.ContainsKey(history.GameCode.ToString()))
        {
            Debug.LogError("There is already this game histroy, please modify it not create");
        }
        else
        {
            _playerGameHistories.Add(history.GameCode.ToString(), history);
            if (isWaiting)
            {
                // The counter goes up before the lookup starts. GetGameCompareRank brings it back
                // down when the reply arrives, and FirebaseInformationsLoaded waits for it to
                // reach 0.
                compareWaitingLoadingCount++;
                OnLoadingPercentageUpdated(1);
                GetGameCompareRank(history.GameCode, compareResult =>
                {
                    if (compareResult != null)
                    {
                        // A successful lookup replaces the history's CompareResult. After a failed
                        // one the callback never runs, so the value loaded from the database
                        // stays.
                        _playerGameHistories[history.GameCode.ToString()].CompareResult = compareResult;
                    }
                    OnLoadingPercentageUpdated(2);
                });
            }
        }
    }

    /// <summary>
    /// Creates the friend's GameHistoriesDic the first time that friend is seen, then adds the
    /// history to it.
    /// </summary>
    private void AddGameHistoryToFacebookFriendsGameHistory(string facebookUserId, GameHistories history)
    {
        if (FacebookFriendsGameHistories.ContainsKey(facebookUserId))
        {
            FacebookFriendsGameHistories[facebookUserId].AddGameHistoryToGameHistory(history);
        }
        else
        {
            FacebookFriendsGameHistories.Add(facebookUserId, new GameHistoriesDic());
            FacebookFriendsGameHistories[facebookUserId].AddGameHistoryToGameHistory(history);
        }
    }


    #endregion

    #region IAP

    /// <summary>
    /// Applies a completed store purchase locally first, raises its event, and then records it
    /// remotely.
    /// </summary>
    internal void ActivatePurchase(PurchaseEventArgs e, string productId)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Product ids are matched by case-sensitive substring. An id containing plan, yearly or
        // month counts as a subscription, and because that test comes before removeads, an id
        // containing both is treated as a subscription.
        if (productId.Contains("plan") || productId.Contains("yearly") || productId.Contains("month"))
        {
            // Local state and the event change before the server call, so the UI updates at once
            // even if the push later fails.
            Current_Player.premiumInfo.IsPremiumUser = true;
            OnPremiumActived(Current_Player.premiumInfo.IsPremiumUser);
            SubcriptionPurchaseInfo subcriptionPurchaseInfo = new SubcriptionPurchaseInfo(e);
            PushPurchaseInfoToDatabase(subcriptionPurchaseInfo);
        }
        else if (productId.Contains("removeads"))
        {
            Current_Player.HasRemoveAdsBought = true;
            OnRemoveAdsActivated();
            UpdateRemoveAds();
        }

    }
    #endregion

    #region MethodsForWorkouts


    /// <summary>
    /// Returns 0 when no workout of that type exists today.
    /// </summary>
    public int GetCompletedWorkoutAmount(WorkoutTypes workoutType)
    {
        int completedAmount = 0;
        if (_dailyWorkouts.ContainsKey(workoutType))
        {
            completedAmount = _dailyWorkouts[workoutType].CompletedWorkoutCount;
        }
        return completedAmount;
    }

    /// <summary>
    /// True only when a workout of the type exists and has at least one unfinished item.
    /// </summary>
    public bool HasMoreWorkoutGame(WorkoutTypes workoutType)
    {
        if (_dailyWorkouts.ContainsKey(workoutType))
        {
            if (_dailyWorkouts[workoutType].NotCompletedWorkoutCount > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region MethodsForGameHistories
    /// <summary>
    /// Adds a game the server has acknowledged to its local history, keeping the best score,
    /// comparison and top difficulty up to date.
    /// </summary>
    private void AddFirebaseGameInfoToGameHistory(FirebaseGameInfo gameInfo)
    {
        Debug.LogWarning("AddFirebaseGameInfoToGameHistory");
        if (_playerGameHistories.ContainsKey(gameInfo.Game_Type_string))
        {
            _playerGameHistories[gameInfo.Game_Type_string].AddGameInfo(gameInfo);
            // A new best score also rebuilds CompareResult from this game's reply. The rank comes
            // from Player_Global_Rank and the success ratio from Global_Average. The total comes
            // from TotalPlayerAmountOnGame, which returns the previous CompareResult.TotalPlayer
            // because the history exists.
            if (_playerGameHistories[gameInfo.Game_Type_string].Best_Score < gameInfo.EndScore)
            {
                _playerGameHistories[gameInfo.Game_Type_string].Best_Score = gameInfo.EndScore;
                FirebaseLeaderboardCompareRespond respond = new FirebaseLeaderboardCompareRespond();
                respond.gameType = gameInfo.Game_Type;
                respond.Rank = gameInfo.Player_Global_Rank;
                respond.TotalPlayer = TotalPlayerAmountOnGame(gameInfo.Game_Type);
                respond.SuccesRatio = (float)gameInfo.Global_Average;
                _playerGameHistories[gameInfo.Game_Type_string].CompareResult = respond;
                Debug.LogWarning("AddFirebaseGameInfoToGameHistory _playerGameHistories");
            }

            // Max_Difficulty only ever grows.
            if (_playerGameHistories[gameInfo.Game_Type_string].Max_Difficulty < gameInfo.Game_Dificulty)
            {
                _playerGameHistories[gameInfo.Game_Type_string].Max_Difficulty = gameInfo.Game_Dificulty;
            }

        }
        else
        {
            Debug.LogError("Please crease GameHistory first");
        }
        // Raised even when the history was missing and nothing was added.
        OnPlayedGameDatabaseAdded(gameInfo);
    }

    /// <summary>
    /// Prefers the count stored with the player's compare result. For an unplayed game it falls
    /// back to the leaderboard item whose ItemName equals the enum name.
    /// </summary>
    public int TotalPlayerAmountOnGame(GameType gameType)
    {
        if (_playerGameHistories.ContainsKey(gameType.ToString()))
        {
            return _playerGameHistories[gameType.ToString()].CompareResult.TotalPlayer;
        }
        else
        {
            return _LeaderboardTotalPlayers.LeaderboardItems.Where(x => x.ItemName.Equals(gameType.ToString())).FirstOrDefault().TotalPlayedPlayer;
        }
    }


    /// <summary>
    /// Sums the per-game player counts over the category, using the same rule as
    /// TotalPlayerAmountOnGame for each game.
    /// </summary>
    public int TotalPlayerAmountOnGivenGameCategory(GameCategories gameCategory)
    {
        int total = 0;
        foreach (var item in GameItemsController.Instance.GetGameTypesInGivenCategory(gameCategory))
        {
            if (_playerGameHistories.ContainsKey(item.ToString()))
            {
                total += _playerGameHistories[item.ToString()].CompareResult.TotalPlayer;
            }
            else
            {
                total += _LeaderboardTotalPlayers.LeaderboardItems.Where(x => x.ItemName.Equals(item.ToString())).FirstOrDefault().TotalPlayedPlayer;
            }
        }
        return total;
    }
    /// <summary>
    /// EndScore over MaxGameScore: 750 / 1000 gives 0.75. It needs a finished game in
    /// LatestPlayedGameInfo.
    /// </summary>
    public float LatestGameScorePercentage { get { return ((float)LatestPlayedGameInfo.EndScore) / ((float)_staticValues.MaxGameScore); } }
    public double LatestGameGlobalAverage { get { return LatestPlayedGameInfo.Global_Average; } }
    public int LatestPlayedGameGlobalRank { get { return LatestPlayedGameInfo.Player_Global_Rank; } }
    /// <summary>
    /// Rank in one game: the stored GlobalRank if the game was played, the game's total player
    /// count if not, and 5000 when the player has no histories at all.
    /// </summary>
    public int GetPlayerRankAtGivenGameType(GameType type) 
    {
        var rank = 0;
        if (_playerGameHistories.Count > 0)
        {
            if (_playerGameHistories.ContainsKey(type.ToString()))
            {
                rank = _playerGameHistories[type.ToString()].CompareResult.GlobalRank;
            }
            else
            {
                rank = TotalPlayerAmountOnGame(type);
            }
    
        }
        else
        {
           return 5000;
        }
        return rank; 
    }
    /// <summary>
    /// Returns the stored Ratio for a played game, otherwise 0.
    /// </summary>
    public float GetPlayerRankPercentageAtGivenGameType(GameType type)
    {
        var ratio = 0f;
        if (_playerGameHistories.Count > 0)
        {
            if (_playerGameHistories.ContainsKey(type.ToString()))
            {
                ratio = _playerGameHistories[type.ToString()].CompareResult.Ratio;
            }
            else
            {
                ratio = 0;
            }

        }
        else
        {
            return 0f;
        }
        return ratio;
    }
    public float PlayerAvarageTotalGamesScorePercantage { get { return ((float)GetAverageTotalBestScoreOfPlayedGame()) / (float)StaticValues.MaxGameScore; } }
    public int PlayerAvarageTotalGamesScore { get { return GetAverageTotalBestScoreOfPlayedGame(); } }
    /// <summary>
    /// Global_Average scaled to a whole percentage by truncation: 0.834 gives 83. Returns 0 before
    /// any game.
    /// </summary>
    public int LatestPlayedGameBetterThanOverAHundred
    {
        get
        {
            if (LatestPlayedGameInfo == null)
            {
                return 0;
            }
            else { return (int)(LatestPlayedGameInfo.Global_Average * 100); }
        }
    }

    public int LatestPlayedGameBetterThan { get { return LatestPlayedGameInfo.Player_Better_Than; } }


    /// <summary>
    /// Number of difficulty entries in the game's gameParameters. It needs GetGameLevels to have
    /// loaded that game.
    /// </summary>
    public int GetGameLevelMaxDifficultyOfGivenGame(GameType gameType)
    {
        return _gameLevelsList.Where(x => x.gameType == gameType).FirstOrDefault().gameParameters.Count;
    }

    public int GetGameBaseScore(GameType gameType)
    {
        return _gameLevelsList.Where(x => x.gameType == gameType).FirstOrDefault().gameBaseScore;
    }


    /// <summary>
    /// A player starts at difficulty 1 on a game they have not played.
    /// </summary>
    public int GetPlayerAchievedMaxDifficultyOfGivenGame(GameType gameCode)
    {
        if (_playerGameHistories.ContainsKey(gameCode.ToString()))
        {
            return _playerGameHistories[gameCode.ToString()].Max_Difficulty;
        }
        return 1;
    }

    public GameCategories GetCategoryFromType(GameType type)
    {
        return GameItemsController.Instance.GetGameCategoryFromType(type);
    }

    #endregion

    #region Auth And Login
    /// <summary>
    /// Creates the auth account, signs the new user in and sets their display name, then seeds
    /// Current_Player. When the controller is not ready it returns without calling OnTaskEnded.
    /// </summary>
    public void CreateNewAccountWithEmail(string email, string password, string displayName,Action<bool> OnTaskEnded)
    {
        if (!IsFirebaseReady) { return; }
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }

        auth.CreateUserWithEmailAndPasswordAsync(email, password).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }
            if (task.IsFaulted)
            {
                // Only the first inner exception is turned into text, through GetErrorMessage.
                OnNeedsToShowNotification(NotificationTypes.Error, GetErrorMessage(task.Exception.InnerExceptions[0]), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }
            IsFacebookLogin = false;
            // Assigning the user runs the property's side effects. It stores the id under
            // LatestSinginID, raises OnUserSet, starts the photo download and starts every initial
            // load. IsFacebookLogin is set just before, so those steps see the right login kind.
            ActiveAuthUser = task.Result;
            // SetUserInfo and StoreUserInfo run only after the display name update calls back, so
            // SetUserInfo copies the new DisplayName into Current_Player.
            UpdateUserDisplayNameOnAuth(displayName, result =>
            {
                SetUserInfo();
                StoreUserInfo(email);

                if (OnTaskEnded != null)
                {
                    OnTaskEnded(result);
                }
            });
            
        });
    }
    /// <summary>
    /// Signs in with an email credential. When the controller is not ready it returns without
    /// calling OnTaskEnded.
    /// </summary>
    public void SignInWithEmailCredential(string email, string password, Action<bool> OnTaskEnded)
    {
        if (!IsFirebaseReady) { return; }

        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }

        Credential credential = Firebase.Auth.EmailAuthProvider.GetCredential(email, password);
        OnLoadingPercentageUpdated(8);
        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }
            if (task.IsFaulted)
            {
                OnNeedsToShowNotification(NotificationTypes.Error, GetErrorMessage(task.Exception.InnerExceptions[0]), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }

            IsFacebookLogin = false;
            ActiveAuthUser = task.Result;
            OnLoadingPercentageUpdated(2);
            // The email is remembered under uName in PlayerPrefs.
            StoreUserInfo(email);

            if (OnTaskEnded != null)
            {
                OnTaskEnded(true);
            }
        });
    }

    // Signs the last email user in again through the session Firebase Auth keeps across starts; no password is stored.
    public void SignInWithStoredUser(Action<bool> OnTaskEnded)
    {
        if (!IsFirebaseReady) { return; }

        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }

        OnLoadingPercentageUpdated(8);
        // With no session kept by Firebase Auth, the callback gets false and nothing else happens.
        if (auth.CurrentUser == null)
        {
            if (OnTaskEnded != null)
            {
                OnTaskEnded(false);
            }
            return;
        }

        IsFacebookLogin = false;
        ActiveAuthUser = auth.CurrentUser;
        OnLoadingPercentageUpdated(2);

        if (OnTaskEnded != null)
        {
            OnTaskEnded(true);
        }
    }

    void StoreUserInfo(string email)
    {
        PlayerPrefs.SetString("uName", email);
    }

    /// <summary>
    /// Signs in with a Facebook access token and starts loading the friend list.
    /// </summary>
    public void SignInWithFacebookCredential(string accessToken, Action<bool> OnTaskEnded)
    {
        if (!IsFirebaseReady) { return; }
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        Credential credential = Firebase.Auth.FacebookAuthProvider.GetCredential(accessToken);
        OnLoadingPercentageUpdated(8);

        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                OnNeedsToShowNotification(NotificationTypes.Error, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ActionCancelled"), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }
            if (task.IsFaulted)
            {
                // A rejected token is removed from PlayerPrefs so it is not offered again.
                PlayerPrefs.DeleteKey("fToken");
                OnNeedsToShowNotification(NotificationTypes.Error, GetErrorMessage(task.Exception.InnerExceptions[0]), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }

            IsFacebookLogin = true;
            ActiveAuthUser = task.Result;
            try
            {
                // A failure to load friends is logged and does not fail the sign-in.
                // FirebaseInformationsLoaded still waits for FacebookFriendsRetrieved.
                FacebookController.Instance.GetFacebookFriends();
            }
            catch (Exception ex)
            {
                UpdateErrorLog("GetFacebookFriends ", ex.Message);
            }
            OnLoadingPercentageUpdated(2);
            // The token is saved only after Firebase has accepted it.
            PlayerPrefs.SetString("fToken", accessToken);

            if (OnTaskEnded != null)
            {
                OnTaskEnded(true);
            }

        });
    }

    /// <summary>
    /// Shows the success notice itself; the callback only reports the outcome.
    /// </summary>
    public void SendRecoveryEmail(string email, Action<bool> OnTaskEnded)
    {
        if(!IsFirebaseReady) { return; }

        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }

        auth.SendPasswordResetEmailAsync(email).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                OnNeedsToShowNotification(NotificationTypes.Error, I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_ActionCancelled"), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }
            if (task.IsFaulted)
            {
                OnNeedsToShowNotification(NotificationTypes.Error, GetErrorMessage(task.Exception.InnerExceptions[0]), NavigationToTypes.NoNavigation);
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(false);
                }
                return;
            }

            OnNeedsToShowNotification(NotificationTypes.Success, I2.Loc.LocalizationManager.GetTranslation("UI_ResetPasswordSendEmailSuccess"), NavigationToTypes.NoNavigation);

            if (OnTaskEnded != null)
            {
                OnTaskEnded(true);
            }
        });
    }

    /// <summary>
    /// The order matters. In-memory state and the auth session are cleared first, then every
    /// PlayerPrefs key is deleted, including uName, fToken and LatestSinginID, and finally the
    /// login scene is loaded.
    /// </summary>
    private void SignOut()
    {
        if(!IsFirebaseReady) { return; }

        Debug.LogFormat("SignOut:");
        ClearFirebaseValues();
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("LoginScene");
    }

    void UISignOutButton_OnItemClicked() { SignOut(); }

    /// <summary>
    /// Resets the controller for the next sign-in.
    /// </summary>
    void ClearFirebaseValues()
    {
        IsFacebookLogin = false;
        // Assigning null through the property skips the setter's sign-in side effects.
        ActiveAuthUser = null;
        auth.SignOut();
        _current_Player = new User();
        _staticValues = new FirebaseStaticValues();
        _LatestPlayedGameInfo = null;
        facebookPlayerPhotoSprite = null;
        // Every loading flag and counter behind FirebaseInformationsLoaded returns to its start
        // value, so the next sign-in waits for a fresh load. Weekly competition results, score
        // lists and the adjustment lists are not reset here.
        hasPlayerInformationLoaded = false;
        hasGameLevelsLoaded = false;
        hasGameStaticsLoaded = false;
        hasRemoteConfigLoaded = false;
        hasDailyWorkoutLoaded = false;
        hasPlayerGameHistoryLoaded = false;
        hasWeeklyCompetitionBestResultSet = false;
        hasLeaderboardListSet = false;
        hasWeeklyTopTenPlayersSet = false;
        compareWaitingLoadingCount = 0;
        hasFacebookFriendRetrieveFromFacebook = false;
        hasFacebookPhotoLoaded = false;
        staticValueLoadingAttempt = 0;
        _gameLevelsList = new List<FirebaseGameLevel>();
        _dailyWorkouts.Clear();
        _dailyWorkouts = new Dictionary<WorkoutTypes, FirebaseWorkoutList>();
        _playerGameHistories = new Dictionary<string, GameHistories>();
        FacebookFriendsGameHistories = new Dictionary<string, GameHistoriesDic>();
    }

    //Called By User Id Changed
    public void GetUserInfo()
    {
        string userName;
        string email;
        Uri photoUrl;
        string uid;

        if(!IsFirebaseReady) { return; }

        if (ActiveAuthUser != null)
        {
            userName = ActiveAuthUser.DisplayName;
            email = ActiveAuthUser.Email;
            photoUrl = ActiveAuthUser.PhotoUrl;
            uid = ActiveAuthUser.UserId;
        }
    }

    /// <summary>
    /// The callback is told true whatever happens to the profile update, so account creation
    /// finishes even if the name could not be set on the auth profile. The database username write
    /// starts right away, in parallel with the profile update.
    /// </summary>
    private void UpdateUserDisplayNameOnAuth(string displayName, Action<bool> OnTaskEnded)
    {
        if(!IsFirebaseReady) { return; }

        UserProfile profile = new UserProfile();
        profile.DisplayName = displayName;

        auth.CurrentUser.UpdateUserProfileAsync(profile).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(true);
                }
                return;
            }

            if (task.IsFaulted)
            {
                if (OnTaskEnded != null)
                {
                    OnTaskEnded(true);
                }
                return;
            }

            if (OnTaskEnded != null)
            {
                OnTaskEnded(true);
            }

            GetUserInfo();
        });

        //Updates the username on the database (used during signup with email)
        UpdateUsernameOfNewlyCreatedPlayerViaEmailOnDatabase(displayName);
    }

    /// <summary>
    /// Merges only username into users/&lt;uid&gt;; the result is not checked.
    /// </summary>
    private void UpdateUsernameOfNewlyCreatedPlayerViaEmailOnDatabase(string displayName)
    {
        Dictionary<string, object> usernameInfo = new Dictionary<string, object>();
        usernameInfo.Add("username", displayName);

        databaseRef.Child("users")
            .Child(ActiveAuthUser.UserId)
            .UpdateChildrenAsync(usernameInfo)
            .ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    return;
                }
                if (task.IsFaulted)
                {
                }
                if (task.IsCompleted)
                {
                }
            });
    }

    /// <summary>
    /// Merges the given fields into users/&lt;uid&gt;. There is no readiness or connection check,
    /// and only a success shows a notice.
    /// </summary>
    public void UpdateUserProfileInfo(Dictionary<string, object> userProfileInfo)
    {
        databaseRef.Child("users")
            .Child(ActiveAuthUser.UserId)
            .UpdateChildrenAsync(userProfileInfo)
            .ContinueWithOnMainThread(task =>
            {
                if (task.IsCanceled)
                {
                    return;
                }
                if (task.IsFaulted)
                {
                }
                else if (task.IsCompleted)
                {
                    OnNeedsToShowNotification(NotificationTypes.Success, I2.Loc.LocalizationManager.GetTranslation("UI_ProfileSaveInformationText"), NavigationToTypes.NoNavigation);
                }
            });
    }


    //Reporting 

    void ReportLatestCrash()
    {
    }
    #endregion

    #region GettingPlayerInformation

    [SerializeField]
    bool is_test_levels;

    string user_save_path;
    string level_save_path;

    bool _isFirebaseReady;
    #region LoadingProcess
    /// <summary>
    /// Each flag is set by its own loader's callback; FirebaseInformationsLoaded combines them.
    /// </summary>
    bool hasPlayerInformationLoaded;
    bool hasGameLevelsLoaded;
    bool hasGameStaticsLoaded;
    bool hasRemoteConfigLoaded;
    bool hasPlayerGameHistoryLoaded;
    bool hasDailyWorkoutLoaded;
    bool hasLeaderboardListSet;
    bool hasWeeklyCompetitionBestResultSet;
    bool hasWeeklyTopTenPlayersSet;

    /// <summary>
    /// Number of leaderboard compare lookups still outstanding from the history load.
    /// </summary>
    int compareWaitingLoadingCount = 0;
    bool hasFacebookFriendRetrieveFromFacebook;
    /// <summary>
    /// Counts GetStaticValues calls since the last sign-out.
    /// </summary>
    int staticValueLoadingAttempt = 0;
    int wValueLoadingAttempt = 0;
    bool hasFacebookPhotoLoaded;

    /// <summary>
    /// All nine loader flags must be set and no compare lookup may be outstanding. The friend list
    /// and profile photo are required only for a Facebook login, so an email user is done without
    /// them.
    /// </summary>
    public bool FirebaseInformationsLoaded { get { return hasPlayerInformationLoaded && hasGameLevelsLoaded && hasPlayerGameHistoryLoaded && hasGameStaticsLoaded && hasDailyWorkoutLoaded && hasLeaderboardListSet && hasRemoteConfigLoaded && hasWeeklyTopTenPlayersSet && hasWeeklyCompetitionBestResultSet && compareWaitingLoadingCount <= 0 && ((hasFacebookFriendRetrieveFromFacebook && hasFacebookPhotoLoaded) || !IsFacebookLogin); } }

    /// <summary>
    /// Called from outside this class once the friend list has arrived.
    /// </summary>
    public void FacebookFriendsRetrieved() { OnLoadingPercentageUpdated(1); hasFacebookFriendRetrieveFromFacebook = true; }

    #endregion

    /// <summary>
    /// Fire-and-forget merge of the tutorial flag into users/&lt;uid&gt;.
    /// </summary>
    private void UpdateInitialTutorialCompletedState()
    {
        if (!IsFirebaseReady) { return; }

        Dictionary<string, object> tutorialInfo = new Dictionary<string, object>();
        tutorialInfo["HasInitialTutorialCompleted"] = HasInitialTutorialCompleted;
        databaseRef.Child("users")
            .Child(ActiveAuthUser.UserId)
            .UpdateChildrenAsync(tutorialInfo);
    }

    /// <summary>
    /// Merges both setting toggles into users/&lt;uid&gt;. Callers change Current_Player first and
    /// then call this.
    /// </summary>
    public void UpdateSettings()
    {
        if (!IsFirebaseReady) { return; }

        Dictionary<string, object> settingsInfo = new Dictionary<string, object>();
        settingsInfo["isGameSoundsEnabled"] = Current_Player.isGameSoundsEnabled;
        settingsInfo["isNotificationsEnabled"] = Current_Player.isNotificationsEnabled;
        databaseRef.Child("users")
            .Child(ActiveAuthUser.UserId)
            .UpdateChildrenAsync(settingsInfo);
    }

    /// <summary>
    /// Loads users/&lt;uid&gt; into Current_Player, then fetches the weekly best score and feeds
    /// any stored adjustment scores to their controller.
    /// </summary>
    private void GetCurrentPlayerInfo()
    {
        print("GetCurrentPlayerInfo");
        DatabaseReference playerInformationRef = databaseRef.Child("users").Child(ActiveAuthUser.UserId);
        string json_value = string.Empty;
        playerInformationRef.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            // The flag and progress are set first, so a failed read still counts as loaded.
            hasPlayerInformationLoaded = true;
            OnLoadingPercentageUpdated(4);
            if (task.IsFaulted)
            {
                print(("Couldn't fetch."));
                Current_Player = new User();
                UpdateErrorLog("Get Current Player Info", "task fault");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                json_value = snapshot.GetRawJsonValue();
                // The raw JSON is null for a missing node, and the player then starts from an
                // empty User.
                if (json_value != null)
                {
                    // FromJsonOverwrite keeps fields that are absent from the JSON. The weekly
                    // best score is then fetched separately using the loaded user_id.
                    JsonUtility.FromJsonOverwrite(json_value, Current_Player);
                    GetUserWeeklyBestScore(Current_Player.user_id, score =>
                    {
                        Current_Player.WeeklyCompetitionBestScore = score;
                    });
                }
                else
                {
                    Current_Player = new User();
                    UpdateErrorLog("Get Current Player Info", "task couldnt complete properly");
                }

                // Adjustment scores are passed to the controller only when the stored list has
                // entries.
                if (Current_Player.AdjustmentScoreList.adjustmentScores.Count() > 0)
                {
                    Current_Player.m_AdjustmentScoreController.SetScores(Current_Player.AdjustmentScoreList);
                }
            }
        });
    }

    /// <summary>
    /// Finds the user record for a Facebook friend and always answers through the callback: with
    /// the record, with a placeholder, or with an empty User on failure.
    /// </summary>
    public void GetUserByFacebookID(string facebook_id, string facebook_name, System.Action<User> callback)
    {
        string json_value = string.Empty;
        User selectedFacebookUser = new User();
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        databaseRef.Child("users").OrderByChild("facebook_id").EqualTo(facebook_id).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                print(("Task is faulted"));
                if (callback != null)
                {
                    callback(selectedFacebookUser);
                }
                FirebaseConnectionErrorNoNavigation();

            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var itemWithId in snapshot.Children)
                    {
                        // Only the first matching record is used.
                        json_value = itemWithId.GetRawJsonValue();
                        break;
                    }
                }
                // With no record, a placeholder carrying the Facebook name and id is returned, and
                // the server is told about the missing friend.
                if (string.IsNullOrEmpty(json_value))
                {
                    selectedFacebookUser.facebook_name = facebook_name;
                    selectedFacebookUser.facebook_id = facebook_id;
                    selectedFacebookUser.username = facebook_name;
                    FacebookFriendIsNotRegistered(facebook_id, facebook_name);
                }
                else
                {
                    JsonUtility.FromJsonOverwrite(json_value, selectedFacebookUser);

                    if (selectedFacebookUser != null)
                    {
                        GetFacebookFriendGameHistories(selectedFacebookUser.user_id);
                        // The score arrives after the callback below has already run, and is
                        // written into the same User object later.
                        GetUserWeeklyBestScore(selectedFacebookUser.user_id, score =>
                        {
                            selectedFacebookUser.WeeklyCompetitionBestScore = score;
                        });
                    }
                    else
                    {
                        print(("selectedFacebookUser couldnt parse"));
                    }
                }
                if (callback != null)
                {
                    callback(selectedFacebookUser);
                }

            }
            else
            {
                print(("GetUserByFacebookID else  " + facebook_id));
                if (callback != null)
                {
                    callback(selectedFacebookUser);
                }
            }
        });
    }

    /// <summary>
    /// Looks up one user's weekly best score and passes it to the callback.
    /// </summary>
    public void GetUserWeeklyBestScore(string uid, System.Action<int> OnBestScoreRetrive)
    {
        string json_value = string.Empty;
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        // Reads WeeklyCompetitionLeaderboards/<WeeklyCompetitionId> filtered to the child whose
        // key is uid. StaticValues must therefore be loaded first for the id to be known.
        databaseRef.Child("WeeklyCompetitionLeaderboards/" + StaticValues.WeeklyCompetitionId).OrderByKey().EqualTo(uid).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                print(("Task is faulted"));
                FirebaseConnectionErrorNoNavigation();

            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var itemWithId in snapshot.Children)
                    {
                        json_value = itemWithId.GetRawJsonValue();
                        break;
                    }
                }
                // The callback runs only when an entry exists. For a player with no result this
                // week it never runs.
                if (!string.IsNullOrEmpty(json_value))
                {
                    GetUserWeeklyBestScore weeklyBestScore = new GetUserWeeklyBestScore();
                    JsonUtility.FromJsonOverwrite(json_value, weeklyBestScore);
                    if (OnBestScoreRetrive != null)
                    {
                        OnBestScoreRetrive(weeklyBestScore.Best_Score);
                    }
                }
            }
            else
            {
                print(("GetUserByFacebookID else  "));
            }
        });
    }


    /// <summary>
    /// These lookups need GetGameLevels to have loaded the game type.
    /// </summary>
    public bool GetIsGameAvaliableForNormalUsersOnSelectedGame(GameType gameType)
    {
        return _gameLevelsList.Where(x => x.gameType == gameType).FirstOrDefault().IsGameAvaliableForNormalUsers;
    }

    public bool GetIsPlayWithAdsAvaliableForNormalUsersOnSelectedGame(GameType gameType)
    {
        return _gameLevelsList.Where(x => x.gameType == gameType).FirstOrDefault().IsPlayWithAdsAvaliable;
    }

    public FirebaseGameLevel GetSelectedLevel(GameType gameType)
    {
        return _gameLevelsList.Where(x => x.gameType == gameType).FirstOrDefault();
    }

    /// <summary>
    /// Loads every game's level data from Game_List.
    /// </summary>
    private void GetGameLevels()
    {
        print(("GetGameLevels 0"));
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.SplashScreen);
            return;
        }
        databaseRef.Child("Game_List").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            hasGameLevelsLoaded = true;
            OnLoadingPercentageUpdated(4);
            if (task.IsFaulted)
            {
                print(("GetGameLevels Task is faulted"));
                FirebaseConnectionErrorToSplashScreen();
                UpdateErrorLog("Firebase Login", "GetGameLevels cant get Game List");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var child in snapshot.Children)
                    {
                        FirebaseGameLevel newGame = new FirebaseGameLevel();
                        JsonUtility.FromJsonOverwrite(child.GetRawJsonValue(), newGame);
                        // Entries are appended; only ClearFirebaseValues empties the list.
                        _gameLevelsList.Add(newGame);
                    }
                }
            }
            else
            {
                UpdateErrorLog("Firebase Login", "GetGameLevels not complete properly");
            }
        });
    }

    /// <summary>
    /// Loads Static_Values and rebuilds the lists and free games derived from it.
    /// </summary>
    private void GetStaticValues()
    {
        print(("GetStaticValues"));
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.SplashScreen);
            return;
        }
        staticValueLoadingAttempt++;
        databaseRef.Child("Static_Values").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                FirebaseConnectionErrorToSplashScreen();
                UpdateErrorLog("Firebase Login", "GetStaticValues cant get Static Values");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // The static values are overwritten in place, then the derived lists are rebuilt.
                // Integer codes are cast to GameType, and the free-game set in GameItemsController
                // is reset and refilled from TodayFreeGames.
                JsonUtility.FromJsonOverwrite(task.Result.GetRawJsonValue(), _staticValues);

                _adjustmentGameTypeList.Clear();

                foreach (int item in StaticValues.AdjustmentGames)
                {
                    _adjustmentGameTypeList.Add((GameType)item);
                }

                _weeklyCompetitionGameTypeList.Clear();

                foreach (int item in StaticValues.WeeklyCompetitionGames)
                {
                    _weeklyCompetitionGameTypeList.Add((GameType)item);
                }

                GameItemsController.Instance.ResetFreeGames();

                foreach (int item in StaticValues.TodayFreeGames)
                {
                    GameItemsController.Instance.AddFreeGame(item);
                }
            }
            else
            {
                print(("GetGameLevels Error else  "));
                UpdateErrorLog("Firebase Login", "GetStaticValues not complete properly");
                if (staticValueLoadingAttempt < 5)
                {
                    GetStaticValues();
                }
            }
            // The flag and progress are set after every outcome.
            OnLoadingPercentageUpdated(3);
            hasGameStaticsLoaded = true;
        });
    }

    /// <summary>
    /// The flag is set as soon as the remote config fetch calls back, whether or not it fetched
    /// anything.
    /// </summary>
    void GetRemoteConfigData()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.SplashScreen);
            return;
        }
        FirebaseRemoteConfigController.Instance.FetchFromServer(isFetched =>
        {
            hasRemoteConfigLoaded = true;
            OnLoadingPercentageUpdated(2);
        });
    }

    /// <summary>
    /// Loads the player's game histories with their individual games and starts a rank comparison
    /// for each one.
    /// </summary>
    private void GetPlayerGameHistories()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        databaseRef.Child("Game_Histories").Child(ActiveAuthUser.UserId).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                print(("GetPlayerGameHistories Task is faulted"));
                FirebaseConnectionErrorNoNavigation();
                UpdateErrorLog("Firebase Login", "GetPlayerGameHistories fault");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var child in snapshot.Children)
                    {
                        GameHistories newHistory = new GameHistories();
                        JsonUtility.FromJsonOverwrite(child.GetRawJsonValue(), newHistory);

                        // Individual games sit under Game_Info and are added one by one into the
                        // history.
                        if (child.HasChild("Game_Info"))
                        {
                            foreach (var childGameInfo in child.Child("Game_Info").Children)
                            {
                                FirebaseGameInfo gameInfo = new FirebaseGameInfo();
                                JsonUtility.FromJsonOverwrite(childGameInfo.GetRawJsonValue(), gameInfo);
                                newHistory.AddGameInfo(gameInfo);
                            }
                        }
                        // Passing isWaiting as true starts a compare lookup per history and raises
                        // compareWaitingLoadingCount before the flag below is set.
                        // FirebaseInformationsLoaded therefore cannot turn true in between.
                        AddGameHistoryToPlayerGameHistory(newHistory, true);
                    }
                }
            }
            else
            {
                print(("GetPlayerGameHistories Error else  "));
                UpdateErrorLog("Firebase Login", "GetPlayerGameHistories not complete properly");
            }

            OnLoadingPercentageUpdated(5);
            hasPlayerGameHistoryLoaded = true;

        });
    }

    /// <summary>
    /// Loads today's workouts for the player, under the same TODAYSTRING key that
    /// PushWorkoutListToDatabase writes.
    /// </summary>
    private void GetDailyWorkoutInfo()
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        databaseRef.Child("WorkoutsHistory").Child(TODAYSTRING).Child(ActiveAuthUser.UserId).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                // Handle the error...
                print(("GetDailyWorkoutInfo Task is faulted"));
                FirebaseConnectionErrorToSplashScreen();
                UpdateErrorLog("Firebase Login", "GetDailyWorkoutInfo cant get Workout History");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var workoutChild in snapshot.Children)
                    {
                        FirebaseWorkoutList workout = new FirebaseWorkoutList();
                        JsonUtility.FromJsonOverwrite(workoutChild.GetRawJsonValue(), workout);

                        // Each stored workout is keyed by its own workoutType.
                        _dailyWorkouts.Add(workout.workoutType, workout);

                    }
                }
            }
            else
            {
                print(("GetDailyWorkoutInfo Error else  "));
                UpdateErrorLog("Firebase Login", "GetDailyWorkoutInfo not complete properly");
            }

            OnLoadingPercentageUpdated(5);
            hasDailyWorkoutLoaded = true;
        });
    }

    /// <summary>
    /// Looks through the store's subscriptions for one that grants premium now.
    /// </summary>
    public void UpdateForSubscription(List<SubscriptionInfo> info)
    {
        bool hasUsableSubscription = false;
        int usableSubsciptionIndex = 0;
        for (int i = 0; i < info.Count(); i++)
        {
            if (info[i].isExpired() == Result.True)
            {
                continue;
            }
            else if (info[i].isCancelled() == Result.True)
            {
                //Subscription has been canceled but not expired yet so check if there is still remaining time of usage from previous subscription
                if (info[i].getRemainingTime().TotalMinutes > .1f)
                {
                    continue;
                }
            }
            else if (info[i].getRemainingTime().TotalMinutes > .1f)
            {
                hasUsableSubscription = true;
                usableSubsciptionIndex = i;
                break;
            }
        }

        // Only a usable subscription changes anything: premiumInfo is replaced with a new one
        // marked premium, and that subscription is reported. Nothing here clears premium when none
        // is usable.
        if (hasUsableSubscription)
        {
            Current_Player.premiumInfo = new PremiumInfo();
            Current_Player.premiumInfo.IsPremiumUser = true;
            PushSubscriptionInfoToInfoToDatabase(info[usableSubsciptionIndex]);
        }
    }

    /// <summary>
    /// Unlike the player's own histories, only the top-level history fields are read here;
    /// Game_Info children are not turned into game infos.
    /// </summary>
    private void GetFacebookFriendGameHistories(string firendUserId)
    {
        if (!ConnectionController.Instance.IsConnected)
        {
            FirebaseConnectionErrorNoInternet(NavigationToTypes.NoNavigation);
            return;
        }
        databaseRef.Child("Game_Histories").Child(firendUserId).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                print(("GetFacebookFriendGameHistories Task is faulted"));
                FirebaseConnectionErrorNoNavigation();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.HasChildren)
                {
                    foreach (var child in snapshot.Children)
                    {
                        if (child != null)
                        {
                            GameHistories newHistory = new GameHistories();
                            JsonUtility.FromJsonOverwrite(child.GetRawJsonValue(), newHistory);
                            AddGameHistoryToFacebookFriendsGameHistory(firendUserId, newHistory);
                        }
                    }
                }
            }
            else
            {
                print(("GetPlayerGameHistories Error else  "));
            }
        });
    }
    /// <summary>
    /// Handle of the running countdown, so that a restart can stop it.
    /// </summary>
    Coroutine competitionCO;
    /// <summary>
    /// Does nothing while a countdown is marked as running.
    /// </summary>
    public void StartWeeklyCompetitionCountDown()
    {
        if (!isWeeklyCompetitionSetAndRunning)
        {
            if (competitionCO != null)
            {
                StopCoroutine(competitionCO);
            }

            competitionCO = StartCoroutine(WeeklyCompetitionIE());
        }
    }

    /// <summary>
    /// Sends the same formatted text as WeeklyCompetitionRemainingTime to listeners.
    /// </summary>
    void CallWeeklyRemainingTime()
    {
        OnWeeklyCompetitionRemainingTimeChanged(string.Format("{0} {1} {2} {3} {4} {5}", RemainingTimeToCompetition.Days.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Days"), RemainingTimeToCompetition.Hours.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Hours"), RemainingTimeToCompetition.Minutes.ToString("00"), I2.Loc.LocalizationManager.GetTranslation("UI_Mins")));
    }

    /// <summary>
    /// Counts down to the weekly competition's end, refreshing the remaining time each minute, and
    /// reloads static values when it ends.
    /// </summary>
    IEnumerator WeeklyCompetitionIE()
    {
        if (StaticValues != null && !string.IsNullOrEmpty(StaticValues.WeeklyCompetitionEndTime))
        {
            // WeeklyCompetitionEndTime is split on '/' into year, month and day, in that order,
            // which gives midnight of that day. The remaining span is measured against the UTC
            // clock.
            string[] endParams = StaticValues.WeeklyCompetitionEndTime.Split('/');
            DateTime endingTime = new DateTime(int.Parse(endParams[0]), int.Parse(endParams[1]), int.Parse(endParams[2]));
            RemainingTimeToCompetition = endingTime.Subtract(DateTime.UtcNow);
            isWeeklyCompetitionSetAndRunning = true;
            CallWeeklyRemainingTime();
            // The first wait uses only the seconds part of the span, 0 to 59. With 3 days, 4
            // hours, 10 minutes and 25 seconds left, it waits 25 seconds; after that the loop
            // ticks every 60 seconds.
            yield return new WaitForSecondsRealtime(RemainingTimeToCompetition.Seconds);

            while (RemainingTimeToCompetition.TotalSeconds > 0)
            {
                RemainingTimeToCompetition = endingTime.Subtract(DateTime.UtcNow);
                CallWeeklyRemainingTime();
                yield return new WaitForSecondsRealtime(60);

                // Checks the span computed before the 60 second wait. Once it has reached zero,
                // the countdown stops, clears the running flag and reloads static values.
                if (RemainingTimeToCompetition.TotalMilliseconds <= 1)
                {
                    isWeeklyCompetitionSetAndRunning = false;
                    GetStaticValues();
                    yield break;
                }
            }
        }

        // With no end time configured the flag is still false, so static values are reloaded.
        if (!isWeeklyCompetitionSetAndRunning)
        {
            GetStaticValues();
        }
    }

    bool isWeeklyCompetitionSetAndRunning = false;
    #endregion

    #region OnFinishInfoRetrive

    /// <summary>
    /// Requests the profile photo at a square size taken from remote config by appending width and
    /// height parameters, so a size of 200 adds ?width=200&amp;height=200. With no PhotoUrl nothing
    /// is requested.
    /// </summary>
    void DownloadFacebookPlayerImage() { if (ActiveAuthUser.PhotoUrl != null) { string url= ActiveAuthUser.PhotoUrl + "?width="+ FirebaseRemoteConfigController.Instance.FacebookPhotoSize + "&height="+ FirebaseRemoteConfigController.Instance.FacebookPhotoSize; ImageDownloader.Instance.DownloadImageFromLink(url, OnUserPhotoDownloaded); } }

    /// <summary>
    /// Lists the Facebook friends with their best score in one game, plus the player, highest score
    /// first.
    /// </summary>
    public List<FirebaseFacebookFriend> GetFacebookFriendsOnSpecificGame(GameType gameType)
    {
        List<FirebaseFacebookFriend> friendsAndPlayer = new List<FirebaseFacebookFriend>();
        Debug.LogWarning("GetFacebookFriendsOnSpecificGame " + FacebookController.Instance.Facebook_FriendsUser.Count);
        if (FacebookController.Instance.Facebook_FriendsUser.Count > 0)
        {
            foreach (User friend in FacebookController.Instance.Facebook_FriendsUser)
            {
                FirebaseFacebookFriend newFriend = new FirebaseFacebookFriend();
                newFriend.photo = friend.GetFacebokPhoto();
                int score = 0;
                try
                {
                    // If a friend's histories are not loaded, the lookup throws and that friend is
                    // listed with 0.
                    score = FacebookFriendsGameHistories[friend.user_id].GetBestScoreOfGivenType(gameType);
                }
                catch (Exception ex)
                {
                    score = 0;
                    print("Ex " + ex.Message);
                }
                newFriend.score = score;
                newFriend.Username = friend.username;
                friendsAndPlayer.Add(newFriend);
            }
        }

        // adding player
        FirebaseFacebookFriend player = new FirebaseFacebookFriend();
        player.photo = FacebookPlayerPhotoSprite;
        // The player's entry uses the last game's EndScore rather than the best score, so
        // LatestPlayedGameInfo must be set.
        player.score = LatestPlayedGameInfo.EndScore;
        player.Username = Current_Player.username;
        friendsAndPlayer.Add(player);
        return friendsAndPlayer.OrderByDescending(x => x.score).ToList();
    }

    /// <summary>
    /// Lists the Facebook friends with their weekly best score, plus the player's current round
    /// total, highest first.
    /// </summary>
    public List<FirebaseFacebookFriend> GetWeeklyCompetitionFacebookFriends()
    {
        List<FirebaseFacebookFriend> friendsAndPlayer = new List<FirebaseFacebookFriend>();
        if (FacebookController.Instance.Facebook_FriendsUser.Count > 0)
        {
            foreach (User friend in FacebookController.Instance.Facebook_FriendsUser)
            {
                try
                {
                    FirebaseFacebookFriend newFriend = new FirebaseFacebookFriend();
                    newFriend.photo = friend.GetFacebokPhoto();

                    int score = 0;
                    score = friend.WeeklyCompetitionBestScore;
                   
                    newFriend.score = score;
                    newFriend.Username = friend.username;
                    
                    friendsAndPlayer.Add(newFriend);
                }
                catch (Exception ex)
                {
                    Debug.LogError("GetWeeklyCompetitionFacebookFriends Parse error " + ex.Message);
                }
               
            }
        }

        // adding player
        FirebaseFacebookFriend player = new FirebaseFacebookFriend();
        player.photo = FacebookPlayerPhotoSprite;
        player.score = LatestPlayedWeeklyCompetitionScore;

        // Also raises the stored best score when the current round's total beats it.
        if(LatestPlayedWeeklyCompetitionScore > WeeklyCompetitionBestScore)
        {
            Current_Player.WeeklyCompetitionBestScore = LatestPlayedWeeklyCompetitionScore;
        }

        player.Username = Current_Player.username;
        friendsAndPlayer.Add(player);
        return friendsAndPlayer.OrderByDescending(x => x.score).ToList();
    }

    /// <summary>
    /// Setting the sprite raises OnFacebookPhotoLoaded, and the flag satisfies the photo condition
    /// in FirebaseInformationsLoaded.
    /// </summary>
    void OnUserPhotoDownloaded(Sprite s) { FacebookPlayerPhotoSprite = s; hasFacebookPhotoLoaded = true; }

    /// <summary>
    /// Seeds Current_Player from the auth user for a new account, with the tutorial marked not
    /// done. For a Facebook login, the facebook.com provider entry supplies the Facebook id, name
    /// and photo URL.
    /// </summary>
    void SetUserInfo()
    {
        Current_Player.username = ActiveAuthUser.DisplayName;
        Current_Player.user_id = ActiveAuthUser.UserId;
        Current_Player.HasInitialTutorialCompleted = false;

        if (IsFacebookLogin)
        {
            foreach (Firebase.Auth.IUserInfo profile in ActiveAuthUser.ProviderData)
            {
                if (profile.ProviderId.Equals("facebook.com"))
                {
                    Current_Player.facebook_id = profile.UserId;
                    Current_Player.facebook_name = profile.DisplayName;
                    Current_Player.facebook_photo_string = profile.PhotoUrl.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Same Facebook copy as in SetUserInfo, but any exception, such as one from a null PhotoUrl,
    /// is logged instead of thrown.
    /// </summary>
    private void UpdateFacebookInfo()
    {
        try
        {
            if (IsFacebookLogin)
            {
                foreach (Firebase.Auth.IUserInfo profile in ActiveAuthUser.ProviderData)
                {
                    if (profile.ProviderId.Equals("facebook.com"))
                    {
                        Current_Player.facebook_id = profile.UserId;
                        Current_Player.facebook_name = profile.DisplayName;
                        Current_Player.facebook_photo_string = profile.PhotoUrl.ToString();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("UpdateUserToDatabase error " + ex.Message);
        }
    }

    /// <summary>
    /// Appends a LoginHistory holding the device id under a new push key in
    /// Login_Histories/&lt;uid&gt;/LoginHistory. Push keys sort in creation order.
    /// </summary>
    private void UpdateLoginHistory()
    {
        print("UpdateLoginHistory ");
        string entryKey = databaseRef.Child("Login_Histories").Child(ActiveAuthUser.UserId).Child("LoginHistory").Push().Key;
        LoginHistory loginHistory = new LoginHistory(DeviceIdController.Instance.GetDeviceId(false));
        Dictionary<string, System.Object> entryValues = loginHistory.ToDictionary();
        print("UpdateLoginHistory 3");
        databaseRef.Child("Login_Histories").Child(ActiveAuthUser.UserId).Child("LoginHistory").Push()
          .UpdateChildrenAsync(entryValues);
    }

    /// <summary>
    /// Appends an error record with a UTC timestamp under Error_Logs/&lt;uid&gt;/Errors. It
    /// silently does nothing before start-up finishes or when no user is signed in.
    /// </summary>
    public void UpdateErrorLog(string className, string errormessage)
    {
        if (!_isFirebaseReady) { return; }
        if (ActiveAuthUser == null) { return; }
        string entryKey = databaseRef.Child("Error_Logs").Child(ActiveAuthUser.UserId).Child("LoginHistory").Push().Key;
        FirebaseErrorLog firebaseError = new FirebaseErrorLog();
        firebaseError.ErrorClass = className;
        firebaseError.ErrorMessage = errormessage;
        firebaseError.ErrorTime = DateTime.UtcNow.ToString();

        Dictionary<string, System.Object> entryValues = firebaseError.ToDictionary();
        databaseRef.Child("Error_Logs").Child(ActiveAuthUser.UserId).Child("Errors").Push()
          .UpdateChildrenAsync(entryValues);
    }

    /// <summary>
    /// Starts every load at once without waiting between them, and each callback sets its own flag.
    /// Some loads read state that another one fills, for example GetUserWeeklyBestScore needs
    /// WeeklyCompetitionId from GetStaticValues, and they may finish in any order.
    /// </summary>
    private void GetInitialInformation()
    {
        GetCurrentPlayerInfo();
        UpdateLoginHistory();
        GetGameLevels();
        GetStaticValues();
        GetRemoteConfigData();
        GetPlayerGameHistories();
        GetDailyWorkoutInfo();
        GetWeeklyCompetitionTopTenPlayersFromFirebase();
        GetTotalPlayersFromFirebase();
        GetWeeklyCompetitionBestResultFromFirebase();
        OnLoadingPercentageUpdated(8);

        StartTrackingLoadingProgress();
    }

    void StartTrackingLoadingProgress()
    {
        StartCoroutine(TrackLoadingProgressIE());
    }

    /// <summary>
    /// After 25 seconds, if loading has not finished, the state of every flag is written to the
    /// error log. Nothing is retried or stopped.
    /// </summary>
    IEnumerator TrackLoadingProgressIE()
    {
        yield return new WaitForSeconds(25);

        if (!FirebaseInformationsLoaded)
        {
            string loadingState = string.Format("hasPlayerInformationLoaded: {0}, hasGameLevelsLoaded: {1}, hasPlayerGameHistoryLoaded: {2}, hasGameStaticsLoaded: {3}, hasDailyWorkoutLoaded: {4}, hasLeaderboardListSet: {5}, hasRemoteConfigLoaded: {6}, hasWeeklyTopTenPlayersSet: {7}, hasWeeklyCompetitionBestResultSet: {8}, compareWaitingLoadingCount: {9}, (hasFacebookFriendRetrieveFromFacebook: {10}, hasFacebookPhotoLoaded: {11}) ||  IsFacebookLogin: {12}", hasPlayerInformationLoaded, hasGameLevelsLoaded, hasPlayerGameHistoryLoaded, hasGameStaticsLoaded, hasDailyWorkoutLoaded, hasLeaderboardListSet, hasRemoteConfigLoaded, hasWeeklyTopTenPlayersSet, hasWeeklyCompetitionBestResultSet, compareWaitingLoadingCount, hasFacebookFriendRetrieveFromFacebook, hasFacebookPhotoLoaded, IsFacebookLogin);
            UpdateErrorLog("Information Load Error", loadingState);
        }
    }

    #endregion

    #region MISC
    /// <summary>
    /// Turns a FirebaseException into a translated message through its AuthError code. Any other
    /// exception is returned as its full ToString text.
    /// </summary>
    public static string GetErrorMessage(Exception exception)
    {
        FirebaseException firebaseEx = exception as FirebaseException;
        if (firebaseEx != null)
        {
            var errorCode = (AuthError)firebaseEx.ErrorCode;
            return GetErrorMessage(errorCode);
        }
        return exception.ToString();
    }

    /// <summary>
    /// The listed codes map to the translation key "FirebaseErrorLog_" plus the code name, so
    /// WrongPassword looks up FirebaseErrorLog_WrongPassword. Every other code uses
    /// FirebaseErrorLog_Failure.
    /// </summary>
    static string GetErrorMessage(AuthError errorCode)
    {
        var message = string.Empty;
        switch (errorCode)
        {
            case AuthError.InvalidCustomToken:
            case AuthError.CustomTokenMismatch:
            case AuthError.UserDisabled:
            case AuthError.AccountExistsWithDifferentCredentials:
            case AuthError.EmailAlreadyInUse:
            case AuthError.InvalidEmail:
            case AuthError.WrongPassword:
            case AuthError.UserNotFound:
            case AuthError.InvalidUserToken:
            case AuthError.UserTokenExpired:
            case AuthError.UserMismatch:
            case AuthError.WeakPassword:
            case AuthError.MissingEmail:
            case AuthError.MissingPassword:
                message = I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_" + errorCode.ToString());
                break;
            default:
                message = I2.Loc.LocalizationManager.GetTranslation("FirebaseErrorLog_Failure");
                break;
        }
        return message;
    }

    #endregion

}
