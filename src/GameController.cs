/*
 * Runs a timed session of short brain puzzles and manages its score, difficulty and result record.
 * SetLevelData resets the session, loads the level definition and starts the clock; each
 * GoToNextLevel call then scores the previous answer, drops the old puzzle and calls CreatePuzzle
 * with the parameters for current_levelIndex. Inline-built puzzle types (cards, balance, cups,
 * memory cards, cubes, rails, math, order) are built here from sprites and prefabs, advanced by an
 * integer game_state in Update, and answered by world-space click hit tests. Prefab games are
 * instantiated once, kept across levels, and report right answers, wrong answers and next-puzzle
 * requests through events this class subscribes to. Correct answers add streak, base and
 * difficulty points, and wrong answers cost three seconds. TimeOut turns leftover seconds into
 * bonus points and raises OnGameCompleted with the filled-in session record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public Canvas[] game_canvases;
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened controller; other scripts
    /// reach the running session through it.
    /// </summary>
    public static GameController instance;

    /// <summary>
    /// Each static event starts with an empty delegate, so the class can invoke it directly, as in
    /// OnGameCompleted(currentGameInfo), without checking for subscribers.
    /// </summary>
    public static event Action<FirebaseGameInfo> OnGameCompleted = delegate { };
    public static event Action<FirebaseGameInfo> OnGameReplayRequested = delegate { };
    /// <summary>
    /// Raised only by the Game_Score setter, with the change first and the new total second.
    /// </summary>
    public static event Action<int,int> OnGameScoreUpdated = delegate { };
    public static event Action<bool> OnGamePauseStateChanged = delegate { };
    /// <summary>
    /// Raised in tutorial mode once the cube stack has landed, carrying the cube level's numeric
    /// answer.
    /// </summary>
    public static event Action<int> OnCubesTutorialNumberSet = delegate { };

    /// <summary>
    /// Raised with the new streak length after each counted correct answer outside tutorials; a
    /// wrong answer resets the streak without raising it.
    /// </summary>
    public static event Action<int> OnCorrectStreakChanged = delegate { };

    [HideInInspector]
    public FirebaseGameLevel current_level_data;

    /// <summary>
    /// Session record passed with OnGameCompleted and OnGameReplayRequested. ResetScore replaces it
    /// with a new object rather than clearing its fields, so a subscriber that kept the old
    /// reference keeps the finished values.
    /// </summary>
    private FirebaseGameInfo currentGameInfo = new FirebaseGameInfo();

    public CorrectWrongIndicatorController correctWrongIndicatorController;

    /// <summary>
    /// Index into current_level_data.gameParameters. It follows current_level but is clamped to
    /// Count - 1, while current_level itself may reach Count. It stays -1 only until SetLevelData
    /// or ResetGameValues runs.
    /// </summary>
    public int current_levelIndex = -1;


    public Sprite generic_button_sprite;

    [SerializeField] private UINumpadController m_NumpadController;

    //start count down
    public RectTransform start_count_down_sunburst;
    /// <summary>
    /// Only gates the rotation of start_count_down_sunburst in Update; SetLevelData clears it
    /// outside tutorials.
    /// </summary>
    private bool start_count_down = false;

    //timer
    public TimerController timerController;

    //BALANCE START
    public TextAsset[] balance_datas;
    /// <summary>
    /// Built in Start with one parsed BalanceGame per entry of balance_datas; CreatePuzzle selects
    /// one by var1.
    /// </summary>
    BalanceGame[] balance_games;

    [SerializeField] private GameObject balanceGamePrefab;
    //BALANCE END

    //ORDER START
    private OrderGame current_order_game;
    public GameObject order_object_prefab;
    public Color[] color_palette;
    /// <summary>
    /// Index of the ORDER object the player must pop next. Objects carry index 0 to count - 1 and
    /// must be clicked in that order.
    /// </summary>
    int order_game_index;
    /// <summary>
    /// Layout table for ORDER objects. Entry n - 1 lists the n positions used when n objects are
    /// shown, so OrderGame.count must lie between 1 and 9.
    /// </summary>
    List<Vector3>[] order_object_positions = new List<Vector3>[9]
    {
        new List<Vector3>(){ new Vector3(0, 0)},
        new List<Vector3>(){ new Vector3(-2.5f, 1),new Vector3(2.5f, -3)},
        new List<Vector3>(){ new Vector3(-2.5f, 1),new Vector3(2.5f, -2.5f),new Vector3(2.5f, 3)},
        new List<Vector3>(){ new Vector3(-3, 0.5f),new Vector3(2, 2.5f),new Vector3(-2, -4),new Vector3(3, -1.5f)},
        new List<Vector3>(){ new Vector3(-3, 0),new Vector3(2.5f, 1),new Vector3(0, -2),new Vector3(3, -4),new Vector3(-2.5f,-5)},
        new List<Vector3>(){ new Vector3(-3, 0),new Vector3(2.5f, 1),new Vector3(0, -2),new Vector3(3, -4),new Vector3(-2.5f,-5),new Vector3(-0.5f,3)},
        new List<Vector3>(){ new Vector3(-3, 0),new Vector3(2.5f, 1),new Vector3(0, -2),new Vector3(3, -4),new Vector3(-2.5f,-5),new Vector3(-0.5f,3),new Vector3(-3.5f,4.5f)},
        new List<Vector3>(){ new Vector3(-3, 0),new Vector3(2.5f, 1),new Vector3(0, -2),new Vector3(3, -4),new Vector3(-2.5f,-5),new Vector3(-0.5f,3),new Vector3(-3.5f,4.5f),new Vector3(3.5f,5)},
        new List<Vector3>(){ new Vector3(-3, 0),new Vector3(2.5f, 1),new Vector3(0, -2),new Vector3(3, -4),new Vector3(-2.5f,-5),new Vector3(-0.5f,3),new Vector3(-3.5f,4.5f),new Vector3(3.5f,5), new Vector3(0.5f,-7)},
    };
    /// <summary>
    /// ORDER objects not yet popped. The click handler removes each correctly popped object, so
    /// indexes in this list shift as play goes on.
    /// </summary>
    List<OrderObjectController> current_order_objects;
    //ORDER END
    //cube
    public TextAsset[] cube_datas;
    CubeGame[] cube_games;
    /// <summary>
    /// Set false by CreatePuzzle and true at the end of CubesEntrance; the CUBES state 1 in Update
    /// polls it before showing the numpad.
    /// </summary>
    bool cube_entrance_finished = false;
    public List<Sprite> cube_game_cube_sprites;
    public Sprite cube_shadow_sprite;
    /// <summary>
    /// The outer index is the stacking layer k, so CubesEntrance reveals every cube of layer 0
    /// before any cube of layer 1, and the stack builds from the bottom up.
    /// </summary>
    List<List<CubeController>> current_cube_game_cubes = new List<List<CubeController>>();
    CubeLevel current_cube_level;
    /// <summary>
    /// Position of the next cube level to show. It advances and wraps modulo the asset's level
    /// count after each cube puzzle, and all CubeGame assets share it.
    /// </summary>
    int cube_index = 0;
    //cube-end

    //path
    public PathGame current_path_game;
    public GameObject path_game_train_prefab;
    public Material path_game_rail_material;
    public Material path_game_rail_side_material;
    public Sprite path_game_hole_sprite;
    public Sprite path_game_okay_sprite;
    public Sprite path_game_wrong_sprite;
    public Sprite path_game_button_sprite;
    public Sprite[] path_game_leaves;
    /// <summary>
    /// Trains still waiting to be routed. A correct click removes its train, and the rail puzzle
    /// counts as solved when this list is empty.
    /// </summary>
    List<TrainController> current_trains;
    /// <summary>
    /// The bottom hole of each rail column. List index i equals the column index that a train's
    /// should_go_to is compared with.
    /// </summary>
    List<Transform> current_path_game_buttons;
    List<bool> path_game_button_is_hint_destroyed;
    int current_train_count = 0;
    /// <summary>
    /// The train sent by the last correct click; PATH state 3 waits until it has finished moving.
    /// </summary>
    TrainController correct_train;
    //path-end

    //remember
    public GameObject remember_game_show_prefab;
    public GameObject remember_game_pin_prefab;
    //remember-end

    //balance
    public Sprite[] balance_item_sprites;
    public Sprite[] framed_item_sprites;
    /// <summary>
    /// Permutation of 0 to balance_item_sprites.Length - 1, filled in Start and reshuffled by
    /// GoToNextLevel. Balance items, memory cards and answer buttons all map item ids through it,
    /// so one id gets the same shuffled slot in balance_item_sprites and framed_item_sprites.
    /// framed_item_sprites therefore needs at least as many entries.
    /// </summary>
    List<int> item_sprite_indexes = new List<int>();
    /// <summary>
    /// Balance scale indexed by balance_count - 1, so a puzzle may hold 1 to 5 balances; more
    /// balances are drawn smaller.
    /// </summary>
    float[] balance_scale = new float[5]
    {
        1.5f,1.3f,1,1,0.9f
    };
    //balance-end

    //three
    public List<Sprite> card_sprites;
    /// <summary>
    /// Card number of the first card of a pending pair, or -1 when no card is waiting for its
    /// partner.
    /// </summary>
    int selected_card_number = -1;
    public Sprite card_back_sprite;
    public Sprite three_cup_sprite;
    public Sprite three_cup_reflection_sprite;
    public Sprite three_ball_sprite;
    List<CupController> current_three_cups = new List<CupController>();
    /// <summary>
    /// The current cup puzzle. Update and ShuffleThreeCups read start, wait_time, iterations and
    /// swap_array from it, and shuffle_finished marks the end of the shuffle.
    /// </summary>
    ThreeGame current_three_game;
    /// <summary>
    /// Cup scale indexed by cup_count - 1. Like three_cup_positions, it supports 1 to 5 cups.
    /// </summary>
    float[] cup_scale = new float[5]
    {
        1.7f,1.6f,1.5f,1.2f,1.1f
    };
    //three-end

    //memory card
    public GameObject memory_card_object_prefab;
    List<MemoryCardController> current_memory_cards = new List<MemoryCardController>();
    List<GameObject> current_buttons = new List<GameObject>();
    /// <summary>
    /// Position in current_memory_game.image_array that the player must match next. The tutorial
    /// code in Update borrows it as a cursor and sets it back to 0 before play starts.
    /// </summary>
    int memory_game_index = 0;
    MemoryGame current_memory_game;
    /// <summary>
    /// Parent of the memory answer buttons. It waits 20 units below the puzzle and slides to the
    /// local origin when the card pictures are hidden.
    /// </summary>
    GameObject memory_card_button_holder;
    //memory card end

    //ButtonPositions
    List<Vector3>[] button_positions = new List<Vector3>[8]
    {
        new List<Vector3>(){ new Vector3(0, -6)},
        new List<Vector3>(){ new Vector3(-2, -6), new Vector3(2, -6)},
        new List<Vector3>(){ new Vector3(-3, -6), new Vector3(0, -6), new Vector3(3, -6)},
        new List<Vector3>(){ new Vector3(-3.5f, -6),new Vector3(-1.2f, -6),new Vector3(1.2f, -6), new Vector3(3.5f, -6)},
        new List<Vector3>(){ new Vector3(-3, -6.5f),new Vector3(-1.25f, -4), new Vector3(0, -6.5f),new Vector3(1.25f, -4), new Vector3(3, -6.5f)},
        new List<Vector3>(){ new Vector3(-3, -6.5f), new Vector3(0, -6.5f), new Vector3(3, -6.5f), new Vector3(-3, -4), new Vector3(0, -4), new Vector3(3, -4)},
        new List<Vector3>(){ new Vector3(-3.5f, -6.5f),new Vector3(-1.2f, -6.5f),new Vector3(1.2f, -6.5f), new Vector3(3.5f, -6.5f), new Vector3(-3, -4), new Vector3(0, -4), new Vector3(3, -4)},
        new List<Vector3>(){ new Vector3(-3.5f, -6.5f),new Vector3(-1.2f, -6.5f),new Vector3(1.2f, -6.5f), new Vector3(3.5f, -6.5f), new Vector3(-3.5f, -4),new Vector3(-1.2f, -4),new Vector3(1.2f, -4), new Vector3(3.5f, -4)},
    };
    //basic
    GameType current_level_type = GameType.NOGAME;
    /// <summary>
    /// Seconds since the current state machine was reset; it only grows while the game is not
    /// paused. CreatePuzzle, GoToNextLevel and some states reset it, and some clicks set it to 20
    /// to jump past a timed wait.
    /// </summary>
    float game_timer;
    int consecutive_WrongAnswer = 0;
    int consecutive_CorrectAnswer = 0;
    /// <summary>
    /// Correct answers since the last difficulty step or the last wrong answer;
    /// OnCorrectAnswerGiven compares it with the step size.
    /// </summary>
    int levelIncreaseCount = 0;
    /// <summary>
    /// Difficulty reached in the session, from the starting level up to gameParameters.Count. It
    /// feeds the score formula and the reported Game_Dificulty.
    /// </summary>
    public int current_level = 0;
    /// <summary>
    /// When true, Update handles the frame as a click even without a mouse press; the hit test
    /// still reads Input.mousePosition.
    /// </summary>
    bool simulated_click = false;
    Vector2 simulated_click_position;

    //balance 
    List<BalanceController> current_balances = new List<BalanceController>();
    /// <summary>
    /// Cycles through the puzzles of the chosen BalanceGame. All balance assets share it, so
    /// CreateBalanceGameObject wraps it to the asset's puzzle count before use.
    /// </summary>
    int balance_index = 0;

    /// <summary>
    /// Balance centres by count. Entry n - 1 holds n positions for 1 to 5 balances, and the
    /// five-balance layout is shifted down by one unit.
    /// </summary>
    Vector3[][] balance_positions = new Vector3[5][]{
        new Vector3[1]{ new Vector3(0,1) },
        new Vector3[2]{ new Vector3(-2,2), new Vector3(2,-2)},
        new Vector3[3]{ new Vector3(-2.5f,2), new Vector3(2,-0.5f), new Vector3(2.5f,4)},
        new Vector3[4]{ new Vector3(-2.5f,2.5f), new Vector3(2,4), new Vector3(-1.25f,-2), new Vector3(2.5f,0.5f)},
        new Vector3[5]{ new Vector3(-2.5f,4) + Vector3.down, new Vector3(2,5) + Vector3.down, new Vector3(0,2) + Vector3.down, new Vector3(2.5f,0) + Vector3.down, new Vector3(-2,-1) + Vector3.down}};

    /// <summary>
    /// Item positions inside one sack, indexed by that sack's item count minus one, so a sack holds
    /// 1 to 5 items.
    /// </summary>
    Vector3[][] balance_item_positions = new Vector3[5][]{
        new Vector3[1]{ Vector3.zero},
        new Vector3[2]{ Vector3.left * 0.35f, Vector3.right * 0.35f},
        new Vector3[3]{ Vector3.left * 0.35f, Vector3.right * 0.35f, Vector3.up * 0.7f},
        new Vector3[4]{ Vector3.left * 0.35f, Vector3.right * 0.35f, new Vector3(-0.35f,0.7f), new Vector3(0.35f,0.7f)},
        new Vector3[5]{ Vector3.zero, Vector3.left * 0.5f, Vector3.right * 0.5f, new Vector3(-0.25f,0.7f), new Vector3(0.25f,0.7f)}};

    //card
    List<CardController> current_cards = new List<CardController>();
    CardController selected_card_object;
    /// <summary>
    /// Expected card swaps per matched pair, equal to var2 / 100. current_card_move_counter
    /// accumulates it, so a fractional rate spreads swaps over several matches.
    /// </summary>
    float card_move_frequency;
    float current_card_move_counter = 0;

    /// <summary>
    /// Step of the active puzzle's state machine. Its codes mean different things for each game
    /// type, and CreatePuzzle and GoToNextLevel reset it to 0. Click handlers often only set an
    /// answer state, which Update resolves on a later frame.
    /// </summary>
    int game_state;

    //math
    Transform current_math_answer_button;
    /// <summary>
    /// The operator button that matches the hidden operator of the current equation; clicks are
    /// compared with it by reference.
    /// </summary>
    List<Transform> current_math_buttons;
    private MathGameButtonController current_math_game_button_controller;

    public GameObject math_buttons_prefab;

    //skipParticle
    public RectTransform timeButton;
    public Image sound_image;
    public Image music_image;
    public Animator timeButtonAnimator;
    /// <summary>
    /// Arming flag for the time button warning. Update arms it while exactly five seconds remain,
    /// and GoToNextLevel arms it on every level. It fires once on the next frame with fewer than
    /// ten seconds left, other than exactly five.
    /// </summary>
    bool is_timebutton_anim = false;
    public ParticleSystem skipParticle;
    public ParticleSystem hintParticle;
    public ParticleSystem timeParticle;

    [Header("GamePrefabs")]
    [SerializeField] private GameObject ChooseBiggerControllerPrefab;
    [SerializeField] private GameObject EggControllerControllerPrefab;
    [SerializeField] private GameObject MultipleCalculationControllerPrefab;
    [SerializeField] private GameObject PuzzleControllerPrefab;
    [SerializeField] private GameObject BeeControllerPrefab;
    [SerializeField] private GameObject ColorMatchControllerPrefab;
    [SerializeField] private GameObject DoubleMemoryControllerPrefab;
    [SerializeField] private GameObject DifferentOneControllerPrefab;
    [SerializeField] private GameObject FishingControllerPrefab;
    [SerializeField] private GameObject CorrectOneControllerPrefab;
    [SerializeField] private GameObject FireflyControllerPrefab;
    [SerializeField] private GameObject MemoryGridControllerPrefab;
    [SerializeField] private GameObject PaperPlaneControllerPrefab;

    /// <summary>
    /// Cached controller of each prefab game. CreatePuzzle reuses a live one across levels. Its
    /// OnControllerDestroyed handler unsubscribes and clears the field, so the next level
    /// instantiates the prefab again.
    /// </summary>
    private ChooseBiggerController m_ChooseBiggerController;
    private EggController m_ActiveEggController;
    private MultipleCalculationController m_MultipleCalculationController;
    private PuzzleController m_PuzzleController;
    private BeeController m_BeeController;
    private DifferentOneController m_DifferentOneController;
    private DoubleMemoryController m_DoubleMemoryController;
    private ColorMatchController m_ColorMatchController;
    private FishingController m_FishingController;
    private CorrectOneController m_CorrectOneController;
    private FireflyController m_FireflyController;
    private MemoryGridController m_MemoryGridController;
    private PaperPlaneController m_PaperPlaneController;

    //Tests
    [SerializeField] int TestingScoreAmount = 30;
    /// <summary>
    /// Runs from the inspector context menu. Outside tutorials, each GoToNextLevel call counts as a
    /// correct answer, so the loop logs how the score grows over TestingScoreAmount answers.
    /// </summary>
    [ContextMenu("Test Max Score")]
    protected void TestSkore()
    {
        for(int i=0;i< TestingScoreAmount; i++) { 
            GoToNextLevel();
            Debug.Log("Game Score "+Game_Score);           
        }   
    }

    int game_score = 0;
    /// <summary>
    /// Setting the score raises OnGameScoreUpdated with the change before storing the value. Going
    /// from 120 to 150 sends (30, 150), and ResetGameValues going from 150 to 0 sends (-150, 0).
    /// The new total is also copied into the session record.
    /// </summary>
    public int Game_Score
    {
        set
        {
            OnGameScoreUpdated(value - game_score,value);
            game_score = value;
            currentGameInfo.EndScore = Game_Score;
        }
        get
        {
            return game_score;
        }
    }
    /// <summary>
    /// Seconds since the last counted correct answer or since SetLevelData; paused time is not
    /// added.
    /// </summary>
    public float level_time;
    int old_animation_score;
    public int[] star_scores;
    public int current_star_count;
    public int gained_coins;

    public GameType tutorial_game_type;
    public RectTransform tutorial_text_holder;
    public bool tutorial_mode = false;

    /// <summary>
    /// Once true, clicks and the time button warning stop. EndOfLevelCoroutine, quitting,
    /// restarting and EndTutorialGame set it, and SetLevelData clears it.
    /// </summary>
    bool is_end_game = false;
    bool is_end_game_skip = false;

    public bool IsGameEnd
    {
        get { return is_end_game; }
    }

    private bool m_IsGamePaused = false;

    /// <summary>
    /// Every assignment raises OnGamePauseStateChanged, even if the value does not change. While
    /// paused, Update stops both timers and ignores clicks, but state steps that wait for no timer
    /// still run.
    /// </summary>
    public bool IsGamePaused {
        get { return m_IsGamePaused; }
        private set { 
            m_IsGamePaused = value;
            OnGamePauseStateChanged(m_IsGamePaused);
        }    
    }

    public GameObject time_score_prefab;

    /// <summary>
    /// Kept so a running coroutine can be stopped before it is replaced. The entrance coroutines
    /// are created when a puzzle is built and started later by Update.
    /// </summary>
    IEnumerator end_of_level_coroutine;
    IEnumerator cube_entrance_coroutine;
    IEnumerator memory_card_entrance_coroutine;

    public int used_skip_number = 0;
    public int used_hint_number = 0;
    public int used_time_number = 0;

    /// <summary>
    /// Used for inline-built puzzles only. cur_puzzle is the active root and prev_puzzle the one
    /// just replaced; Update eases cur_puzzle toward its resting place and prev_puzzle toward x =
    /// -20.
    /// </summary>
    public GameObject prev_puzzle;
    public GameObject cur_puzzle;
    private GameStyles activeGameStyle;

    /// <summary>
    /// Replaces the session record with a new one stamped with the current UTC time. This drops the
    /// counts, score and game settings recorded so far.
    /// </summary>
    public void ResetScore()
    {
        currentGameInfo = new FirebaseGameInfo();
        currentGameInfo.Game_Starting_Time = System.DateTime.UtcNow.ToString();
    }

    /// <summary>
    /// ResetScore runs before Game_Score = 0, so the zero end score lands in the new record rather
    /// than the old one. Both the level and its index return to 0.
    /// </summary>
    public void ResetGameValues()
    {
        ResetScore();
        Game_Score = 0;
        consecutive_WrongAnswer = 0;
        consecutive_CorrectAnswer = 0;
        levelIncreaseCount = 0;
        current_level = 0;
        current_levelIndex = 0;
    }

    public void ResetTimer(int time)
    {
        timerController.SetClock(time);
    }

    /// <summary>
    /// Starts a session without building a puzzle. The record is reset first because
    /// ResetGameValues replaces it, and the type, style and workout fields are written into the new
    /// record afterwards. The starting level is copied into the index unclamped; GoToNextLevel
    /// clamps it before indexing.
    /// </summary>
    public void SetLevelData(FirebaseGameLevel gameLevel, int startingLevel, bool isworkout, WorkoutTypes workoutType = WorkoutTypes.Non, GameStyles gameStyle = GameStyles.SingleGame,bool isTutorial =false)
    {
        ResetGameValues();
        activeGameStyle = gameStyle;
        tutorial_mode = isTutorial;
        is_end_game = false;
        current_level_data = gameLevel;
        currentGameInfo.Game_Type = gameLevel.gameType;
        currentGameInfo.GameStyle = gameStyle;
        currentGameInfo.IsWorkoutGame = isworkout;
        currentGameInfo.WorkoutType = workoutType;
        current_level_type = gameLevel.gameType;

        current_level = startingLevel;
        current_levelIndex = current_level;
        // Tutorial sessions neither set nor start the clock. Their clicks are accepted through the
        // tutorial_mode check in Update rather than through remaining time.
        if (!tutorial_mode)
        {
            IsGamePaused = false;
            // Weekly competitions use competitionDuration; every other style uses gameDuration.
            if(gameStyle == GameStyles.WeeklyCompetition)
            {
                timerController.SetClock(current_level_data.competitionDuration);
            }
            else
			{
                timerController.SetClock(current_level_data.gameDuration);
            }
            timerController.StartClock();
            level_time = 0;
            start_count_down = false;
        }
    }
    
    /// <summary>
    /// Stops a tutorial session. The puzzles are destroyed at the end of the frame, and NOGAME
    /// idles the state machine and click handling. tutorial_mode is left as it is.
    /// </summary>
    public void EndTutorialGame()
	{
        is_end_game = true;

        if(cur_puzzle != null)
        {
            Destroy(cur_puzzle);
        }

        if( prev_puzzle != null)
        {
            Destroy(prev_puzzle);
        }

        cur_puzzle = null;

        current_level_type = GameType.NOGAME;
    }
	
    /// <summary>
    /// DestroyImmediate removes the roots within this call, so a puzzle built right afterwards
    /// never exists alongside them.
    /// </summary>
    private void CheckAndDestroyExistingGamesObject()
	{
        if (cur_puzzle != null)
        {
            DestroyImmediate(cur_puzzle);
        }

        if (prev_puzzle != null)
        {
            DestroyImmediate(prev_puzzle);
        }

        cur_puzzle = null;
    }

    /// <summary>
    /// Shared ending for quitting and restarting. It leaves pause, which raises the pause event,
    /// removes the puzzles at once and clears tutorial mode.
    /// </summary>
    private void ForceEndGame()
	{
        is_end_game = true;
        IsGamePaused = false;
        CheckAndDestroyExistingGamesObject();
        current_level_type = GameType.NOGAME;
        tutorial_mode = false;
    }
    
    /// <summary>
    /// True for the thirteen types run by prefab controllers that report through events. For every
    /// other type, NOGAME included, the puzzle is built in this class and driven by game_state and
    /// the click switch in Update.
    /// </summary>
    private bool IsNewKindOfGame(GameType type)
	{
        bool result = false;

        switch (type)
		{
            case GameType.PUZZLE:
            case GameType.EGG:  
            case GameType.BIGGER:
            case GameType.MULTIPLE:
            case GameType.BEE:
            case GameType.COLORMATCH:
            case GameType.DOUBLEMEMORY:
            case GameType.DIFFERENTONE:
            case GameType.CORRECT_ONE:
            case GameType.MEMORY_GRID:
            case GameType.FISHING:
            case GameType.FIREFLY:
            case GameType.PAPERPLANE:
                result = true;
                break;
            default:
                result = false;
                break;
        }

        return result;
    }
   
    #region PauseHandlers 

	/// <summary>
	/// Subscriptions to the UI buttons' static events are paired with removal in OnDisable, so a
	/// disabled controller stops receiving them.
	/// </summary>
	void OnEnable()
	{
        PauseButton.OnPauseButtonClicked += PauseButton_OnPauseButtonClicked;
        UIQuitGameButton.OnQuitGameClicked += UIQuitGameButton_OnQuitGameClicked;
        UIRestartGameButton.OnRestartClicked += UIRestartGameButton_OnRestartClicked;
        UIHowToPlayButton.OnHowToPlayClicked += UIHowToPlayButton_OnHowToPlayClicked;
        UIReplayGameButton.OnReplayClicked += UIReplayGameButton_OnReplayClicked;
    }

	void OnDisable()
	{
        PauseButton.OnPauseButtonClicked -= PauseButton_OnPauseButtonClicked;
        UIQuitGameButton.OnQuitGameClicked -= UIQuitGameButton_OnQuitGameClicked;
        UIRestartGameButton.OnRestartClicked -= UIRestartGameButton_OnRestartClicked;
        UIHowToPlayButton.OnHowToPlayClicked -= UIHowToPlayButton_OnHowToPlayClicked;
        UIReplayGameButton.OnReplayClicked -= UIReplayGameButton_OnReplayClicked;
    }

	private void PauseButton_OnPauseButtonClicked()
	{
        IsGamePaused = !IsGamePaused;
    }

    /// <summary>
    /// The record is completed and passed to OnGameCompleted before ResetGameValues replaces it, so
    /// subscribers receive the finished session rather than an empty one.
    /// </summary>
    private void UIQuitGameButton_OnQuitGameClicked()
	{
        currentGameInfo.Game_Dificulty = current_level;
        currentGameInfo.GameEndingType = FirebaseGameInfo.GameEndTypes.GameQuit;
        ForceEndGame();
        OnGameCompleted(currentGameInfo);
        ResetGameValues();
    }

    /// <summary>
    /// Same sequence as quitting, but reported as a restart.
    /// </summary>
    private void UIRestartGameButton_OnRestartClicked()
	{
        currentGameInfo.Game_Dificulty = current_level;
        currentGameInfo.GameEndingType = FirebaseGameInfo.GameEndTypes.GameRestarted;
        ForceEndGame();
        OnGameCompleted(currentGameInfo);
        ResetGameValues();
    }

    /// <summary>
    /// Resets first, so OnGameReplayRequested carries a fresh record holding only a new start time
    /// and a zero end score.
    /// </summary>
    private void UIReplayGameButton_OnReplayClicked()
    {
        ResetGameValues();
        OnGameReplayRequested(currentGameInfo);
    }

    private void UIHowToPlayButton_OnHowToPlayClicked()
	{
    }
	#endregion

	void Awake()
	{
        instance = this;
    }

    /// <summary>
    /// Builds the identity item index list and parses every balance and cube text asset once.
    /// Balance and cube puzzles index the resulting arrays, so they can only be created after Start
    /// has run.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < balance_item_sprites.Length; i++)
        {
            item_sprite_indexes.Add(i);
        }
        balance_games = new BalanceGame[balance_datas.Length];
        for (int i = 0; i < balance_datas.Length; i++)
        {

            balance_games[i] = new BalanceGame(balance_datas[i]);
        }

        cube_games = new CubeGame[cube_datas.Length];
        for (int i = 0; i < cube_datas.Length; i++)
        {
            cube_games[i] = new CubeGame(cube_datas[i]);
        }
    }

    /// <summary>
    /// Each frame, Update advances the timers, eases inline puzzle roots, handles the time button
    /// warning, steps the active state machine and then handles a click, in that order.
    /// </summary>
    void Update() {

        if(!IsGamePaused)
        {
            level_time += Time.deltaTime;
            if (start_count_down)
            {
                start_count_down_sunburst.eulerAngles += Vector3.forward * 20 * Time.deltaTime;
            }

            game_timer += Time.deltaTime;
        }

        // A Lerp factor of 0.5 each frame halves the remaining distance, so the speed depends on
        // frame rate. A root starting at y -40 is at -20, -10 and -5 after three frames.
        if (!IsNewKindOfGame(current_level_type))
        {
            if (prev_puzzle)
            {
                prev_puzzle.transform.position = Vector3.Lerp(prev_puzzle.transform.position, Vector3.left * 20f, 0.5f);
            }

            if (cur_puzzle)
            {
                // Cup puzzles rest 5.5 units below the centre; other inline puzzles rest at the
                // origin.
                if (current_level_type == GameType.THREE)
                {
                    cur_puzzle.transform.position = Vector3.Lerp(cur_puzzle.transform.position, new Vector3(0f, -5.5f, 0f), 0.5f);
                }
                else
                {
                    cur_puzzle.transform.position = Vector3.Lerp(cur_puzzle.transform.position, Vector3.zero, 0.5f);
                }
            }
        }
        // While exactly five seconds remain, the flag is re-armed. On the first later frame with
        // fewer than ten seconds, for example four, the attention animation plays once and the
        // flag clears.
        if (!tutorial_mode && !is_end_game)
        {
            if (timerController.Seconds ==5)
            {
                is_timebutton_anim = true;
            }
            else if (timerController.Seconds < 10 && is_timebutton_anim)
            {
                is_timebutton_anim = false;
                ButtonAnimatorUtil.Instance.ButtonAttentionAnimation(timeButton);
                timeButtonAnimator.Play(0);


           }
        }

        switch (current_level_type)
        {
            // CARD states: state 0 waits 0.6 s and sends the cards to their slots, state 1 turns
            // them face up at 1.2 s, state 2 turns them down again, state 3 accepts clicks, and
            // states 4 and 5 finish the puzzle.
            case GameType.CARD:

                if (game_state == 0)
                {

                    if (game_timer > 0.6f)
                    {
                        foreach (CardController card in current_cards)
                        {
                            card.use_position_to_go = true;
                        }
                        game_state = 1;
                    }

                }
                else if (game_state == 1)
                {
                    if (game_timer > 1.2f)
                    {
                        game_state = 2;
                        foreach (CardController card in current_cards)
                        {
                            StartCoroutine(card.FlipCardAfter(UnityEngine.Random.value * 0.2f));
                        }
                    }
                }
                else if (game_state == 2)
                {
                    // The preview lasts longer with more cards: with 6 cards, they turn back at
                    // 1.7 + 6 × 0.2 = 2.9 s.
                    if (game_timer > 1.7f + current_cards.Count * 0.2f)
                    {
                        game_state = 3;
                        foreach (CardController card in current_cards)
                        {
                            StartCoroutine(card.FlipCardAfter(UnityEngine.Random.value * 0.2f));
                        }
                        if (tutorial_mode)
                        {
                            // Cards 0 and 1 were both given card_number 0, so the hand points at a
                            // matching pair.
                            Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
                            for (int i = 0; i < 2; i++)
                            {
                                TutorialHandClass handTarget = new TutorialHandClass();
                                handTarget.postition = current_cards[i].transform.position;
                                handTarget.isRequireClickAnimation = true;
                                handTarget.isWaitingClickAction = true;
                                positions.Enqueue(handTarget);
                            }
                            TutorialHandController.Instance.AnimateHandToPositions(positions);
                        }
                    }
                }
                else if (game_state == 4)
                {
                    // game_timer was reset on entering state 4, so the remaining hidden cards,
                    // which are the last pair, are revealed 0.5 s after the final match.
                    if (game_timer > 0.5f)
                    {
                        game_state = 5;

                        foreach (CardController card in current_cards)
                        {
                            if (card.GetHidden())
                            {
                                StartCoroutine(card.FlipCardAfter(UnityEngine.Random.value * 0.1f));
                            }
                        }
                    }
                }
                else if (game_state == 5)
                {
                    // One second later the next puzzle is built, scored as correct.
                    if (game_timer > 1.5f)
                    {
                        GoToNextLevel();
                    }
                }
                break;

            // BALANCE states: state 0 starts every tilt animation after one second, state 1
            // accepts clicks, state 2 moves on scored as correct and state 3 as wrong.
            case GameType.BALANCE:
                if (game_state == 0)
                {
                    if (game_timer > 1f)
                    {
                        foreach (BalanceController balance in current_balances)
                        {
                            balance.StartAnimation();
                        }
                        game_state = 1;
                    }
                }
                else if (game_state == 2)
                {
                    GoToNextLevel();
                }
                else if (game_state == 3)
                {
                    GoToNextLevel(true);
                }
                break;

            // THREE states: the ball's cup lifts at 1 s and lowers at 2 s, the shuffle starts at
            // 2.3 s, state 3 waits for it to end, and state 4 accepts clicks.
            case GameType.THREE:
                if (game_state == 0)
                {
                    if (game_timer > 1)
                    {
                        current_three_cups[current_three_game.start].ToggleCup();
                        game_state = 1;
                    }
                }
                else if (game_state == 1)
                {
                    if (game_timer > 2)
                    {
                        current_three_cups[current_three_game.start].ToggleCup();
                        game_state = 2;
                    }
                }
                else if (game_state == 2)
                {
                    if (game_timer > 2.3f)
                    {
                        game_state = 3;
                        StartCoroutine(ShuffleThreeCups(current_three_game.wait_time));
                    }
                }
                else if (game_state == 3)
                {
                    if (current_three_game.shuffle_finished)
                    {
                        game_state = 4;
                    }
                }
                else if (game_state == 5)
                {
                    // After a pick, the start cup still carries the ball as a child, so lifting it
                    // shows where the ball is. States 7 and 8 then wait one second and move on,
                    // scored as correct or wrong.
                    current_three_cups[current_three_game.start].ToggleCup();
                    game_timer = 0;
                    game_state = 7;
                }
                else if (game_state == 6)
                {
                    current_three_cups[current_three_game.start].ToggleCup();
                    game_timer = 0;
                    game_state = 8;
                }
                else if (game_state == 7)
                {
                    if (game_timer > 1)
                    {
                        GoToNextLevel();
                    }
                }
                else if (game_state == 8)
                {
                    if (game_timer > 1)
                    {
                        GoToNextLevel(true);
                    }
                }
                break;
            case GameType.MEMORY_CARD:

                #region Timer
                // MEMORY_CARD states: state 0 starts the entrance after 0.2 s, state 1 waits for
                // it, state 2 waits for a tap, state 3 hides the pictures and raises the buttons,
                // and state 4 accepts button presses.
                if(game_state == 0)
				{
                    if(game_timer > 0.2f)
					{
                        StartCoroutine(memory_card_entrance_coroutine);
                        game_state = 1;
                    }
                }
                else if(game_state == 1)
				{
                    if(current_memory_game.entrance_finished)
					{
                        if(!tutorial_mode)
						{
                            FloatingTextController.instance.ShowMessage("tap_to_continue");
                        }
                        game_state = 2;
                    }
                }
                else if (game_state == 3) //correct
                {
                    FloatingTextController.instance.HideMessage();
                    foreach (MemoryCardController memoryCard in current_memory_cards)
                    {
                        memoryCard.ToggleImage();
                    }
                    // The buttons slide up over 0.5 s. The tutorial hand queue is built in the
                    // completion callback, so it uses the buttons' final positions.
                    memory_card_button_holder.transform.DOLocalMove(Vector3.zero, 0.5f).OnComplete(delegate {
                        if(tutorial_mode)
                        {
                            Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();

                            // For each picture in order, this finds the button whose index equals
                            // image_array[memory_game_index] and queues its position.
                            // memory_game_index serves as the cursor here and goes back to 0, so
                            // play starts from the first picture.
                            for (int i = 0; i < current_memory_game.image_count; i++)
                            {
                                for(int j = 0; j < current_buttons.Count;j++)
                                {
                                    if (current_buttons[j] != null)
                                    {
                                        GameObject currentButton = current_buttons[j];
                                        if (currentButton.GetComponent<ButtonController>().index == current_memory_game.image_array[memory_game_index])
                                        {
                                            TutorialHandClass handTarget = new TutorialHandClass();
                                            handTarget.postition = currentButton.transform.position;
                                            handTarget.isRequireClickAnimation = true;
                                            positions.Enqueue(handTarget);
                                            memory_game_index++;
                                            break;
                                        }

                                    }
                                    else
                                    {
                                        FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class {1}", current_level_type, "ButtonController"));
                                    }
                                }
                                
                            }
                            memory_game_index = 0;
                            TutorialHandController.Instance.AnimateHandToPositions(positions);
                        }
                    });
                    game_state = 4;
                }
                else if (game_state == 4) //wait for button presses
                {

                }
                else if (game_state == 7)
                {
                    if (game_timer > 1)
                    {
                        GoToNextLevel();
                    }
                }
                else if (game_state == 8)
                {
                    if (game_timer > 1)
                    {
                        GoToNextLevel(true);
                    }
                }
                #endregion
                break;
            case GameType.CUBES:
                // CUBES states: state 0 starts the entrance after 0.3 s, state 1 waits for it and
                // opens the numpad, state 2 waits for input, state 3 is a right answer and state 4
                // a wrong one.
                if (game_state == 0)
                {
                    if (game_timer > 0.3f)
                    {
                        StartCoroutine(cube_entrance_coroutine);
                        game_state = 1;
                    }
                }
                else if (game_state == 1)
                {
                    if (cube_entrance_finished)
                    {
                        m_NumpadController.SetNumpadType(false);
                        m_NumpadController.ShowNumpad();
                        if (tutorial_mode)
                        {
                            OnCubesTutorialNumberSet(current_cube_level.answer);
                        }
                        game_state = 2;
                    }
                }
                else if (game_state == 2)
                {

                }
                else if (game_state == 3)
                {
                    // States 3 and 4 come from OnNumpadEnter or OnNumpadInput. The numpad is
                    // hidden before the next puzzle is built.
                    m_NumpadController.HideNumpad();

                    correctWrongIndicatorController.ShowResult(0);
                    game_state = 5;
                    GoToNextLevel();

                }
                else if (game_state == 4)
                {
                    game_state = 5;
                    m_NumpadController.HideNumpad();
                    OnWrongAnswerGiven();

                    GoToNextLevel(true);
                }
                break;

            // PATH states: state 0 turns on the train trails after 0.5 s, state 1 accepts clicks,
            // state 2 follows a correct click, and state 3 waits for the last train.
            case GameType.PATH:

                if (game_state == 0)
                {
                    if (game_timer > 0.5f)
                    {
                        foreach (TrainController train in current_trains)
                        {
                            train.trailRenderer.enabled = true;
                        }
                        game_state = 1;
                    }
                }
                else if (game_state == 2)
                {
                    // State 2 is resolved on the frame after a correct click. With trains left,
                    // play returns to state 1; otherwise the puzzle is solved and waits in state
                    // 3. The correct indicator shows in both cases.
                    if (current_trains.Count == 0)
                    {
                        game_timer = 0;
                        game_state = 3;
                        if(!tutorial_mode)
                        {
                            FloatingTextController.instance.ShowMessage("tap_to_continue");
						}
						
                    }
                    else
                    {
                        game_state = 1;
                    }
                    correctWrongIndicatorController.ShowResult(0);

                }
                else if (game_state == 3)
                { // correct
                    // A click in state 3 sets movement_finished, so the player can skip the last
                    // train's ride.
                    if (correct_train.movement_finished)
                    {
                        FloatingTextController.instance.HideMessage();
                        GoToNextLevel();
                    }
                }

                break;
            case GameType.MATH:
                // MATH states: state 0 blocks clicks for 0.5 s, state 1 accepts them, state 2 is a
                // wrong pick and state 3 a right one.
                if (game_state == 0)
                {
                    if (game_timer > 0.5f)
                    {
                        game_state = 1;
                    }
                }
                else if (game_state == 2)
                { // wrong
                    game_state = 4;
                    OnWrongAnswerGiven();
                    GoToNextLevel(true);
                }
                else if (game_state == 3)
                { // correct
                    correctWrongIndicatorController.ShowResult(0);
                    game_state = 4;
                    GoToNextLevel();
                }
                break;
            // ORDER needs no waiting: state 0 passes straight to 1, and its clicks are handled
            // whatever the state.
            case GameType.ORDER:
                if (game_state == 0) 
                { 
                    game_state = 1;
                }
                break;
        }

        // Clicks count only while the session runs, is not paused and, outside tutorials, has time
        // left.
        if(Input.GetMouseButtonDown(0) || simulated_click)
		{
            if (!is_end_game && !IsGamePaused)
            {
                if (tutorial_mode || timerController.Seconds > 0)
                {
                    // Camera.main converts the mouse position to world space. Every hit test below
                    // accepts a click within one world unit of an object's centre.
                    Vector2 click_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (!IsNewKindOfGame(current_level_type))
                    {
                        // Inline puzzle types forward each click to the tutorial hand, when one
                        // exists.
                        if (TutorialHandController.Instance != null)
                        {
                            TutorialHandController.Instance.ClickAction();
                        }
                    }
                    switch (current_level_type)
                    {
                        case GameType.CARD:
                            // A click during the preview, once 1.7 s have passed, sets the timer
                            // to 20, so the state 2 check on the next frame turns the cards back
                            // at once.
                            if (game_state == 2)
                            {
                                if (game_timer > 1.7f)
                                {
                                    game_timer = 20;
                                }
                            }
                            if (game_state == 3)
                            {
                                foreach (CardController card in current_cards)
                                {
                                    // A destroyed card in the list ends the whole Update for this
                                    // frame.
                                    if (card == null)
                                    {
                                        return;
                                    }
                                    if (((Vector2)(click_pos) - (Vector2)card.transform.position).magnitude < 1)
                                    {
                                        if (card.GetHidden())
                                        {
                                            card.FlipCard();
                                            // The first hidden card clicked opens a pair; the
                                            // second either completes it or is a mismatch.
                                            if (selected_card_number == -1)
                                            {
                                                selected_card_number = card.card_number;
                                                selected_card_object = card;
                                            }
                                            else
                                            {
                                                if (selected_card_number == card.card_number)
                                                {
                                                    selected_card_number = -1;
                                                    current_cards.Remove(selected_card_object);

                                                    current_cards.Remove(card);
                                                    // Two or fewer cards left means only one pair
                                                    // remains, and state 4 reveals it automatically.
                                                    // With 3 pairs, the puzzle ends after the second
                                                    // match.
                                                    if (current_cards.Count <= 2)
                                                    {
                                                        correctWrongIndicatorController.ShowResult(0);
                                                        game_timer = 0;
                                                        game_state = 4;
                                                    }
                                                    else
                                                    {
                                                        // Swaps accumulate per match. With a frequency of
                                                        // 0.5, the counter is 0.5 after one match (no swap)
                                                        // and 1.0 after the next, which triggers one swap
                                                        // and drops it back to 0.
                                                        current_card_move_counter += card_move_frequency;
                                                        while (current_card_move_counter >= 1)
                                                        {
                                                            current_card_move_counter -= 1;
                                                            SwapWithRandomCard();
                                                        }
                                                    }
                                                    break;
                                                }
                                                else
                                                {
                                                    // A mismatch costs time, and both cards turn back
                                                    // half a second later.
                                                    OnWrongAnswerGiven();
                                                    selected_card_number = -1;
                                                    if (selected_card_object != null)
                                                    {
                                                        StartCoroutine(selected_card_object.GetComponent<CardController>().FlipCardAfter(0.5f));
                                                        StartCoroutine(card.FlipCardAfter(0.5f));
                                                    }
                                                    else
                                                    {
                                                        FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class {1}", current_level_type, "CardController"));

                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Clicking a face-up card ends the scan for this
                                            // click.
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        case GameType.BALANCE:
                            // Any button within one unit answers the balance puzzle. The answer
                            // button scores and moves on; any other button costs time and builds a
                            // new puzzle.
                            if (game_state == 1)
                            {
                                for (int i = 0; i < current_buttons.Count; i++)
                                {
                                    GameObject button = current_buttons[i];
                                    if (((Vector2)(click_pos) - (Vector2)button.transform.position).magnitude < 1)
                                    {
                                        ButtonAnimatorUtil.Instance.ButtonPressAnimation(button.transform);
                                        if (button.GetComponent<ButtonController>().is_answer)
                                        {
                                            correctWrongIndicatorController.ShowResult(0);
                                            GoToNextLevel();
                                        }
                                        else
                                        {
                                            OnWrongAnswerGiven();
                                            GoToNextLevel(true);
                                        }
                                    }
                                }
                            }
                            break;
                        case GameType.PATH:
                            {
                                if (game_state == 2)
                                {
                                    game_timer = 20f;
                                }

                                if (game_state == 3)
                                {
                                    //correct.
                                    correct_train.movement_finished = true;
                                }

                                if (game_state == 1)
                                {
                                    // Hole i is correct only if a waiting train's should_go_to
                                    // equals i. That train is removed from the list and sent on
                                    // its way.
                                    for (int i = 0; i < current_path_game_buttons.Count; i++)
                                    {
                                        Transform button = current_path_game_buttons[i];
                                        if (((Vector2)(click_pos) - (Vector2)button.transform.position).magnitude < 1)
                                        {
                                            bool correct = false;
                                            correct_train = null;
                                            foreach (TrainController train in current_trains)
                                            {
                                                if (train.should_go_to == i)
                                                {
                                                    correct = true;
                                                    correct_train = train;
                                                    current_trains.Remove(train);
                                                    break;
                                                }
                                            }

                                            if (correct)
                                            {
                                                if (button != null)
                                                {
                                                    button.GetComponent<SpriteRenderer>().sprite = path_game_okay_sprite;
                                                    // The hole shows the okay sprite for 0.3 s, then
                                                    // returns to the hole sprite.
                                                    StartCoroutine(ChangeSpriteAfter(button.GetComponent<SpriteRenderer>(), path_game_hole_sprite, 0.3f));
                                                }
                                                else
                                                {
                                                    FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class{1}, line {2}", current_level_type, "SpriteRenderer", "1088"));

                                                }
                                                correct_train.StartMoving();
                                                game_state = 2;
                                            }
                                            else
                                            {
                                                if (button != null)
                                                {
                                                    button.GetComponent<SpriteRenderer>().sprite = path_game_wrong_sprite;
                                                }
                                                else
                                                {
                                                    FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class{1}, line {2}", current_level_type, "SpriteRenderer", "1099"));

                                                }
                                                // A wrong hole costs time and replaces the whole
                                                // puzzle.
                                                OnWrongAnswerGiven();
                                                GoToNextLevel(true);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case GameType.THREE:
                            {
                                if (game_state == 4)
                                {
                                    if (current_three_game.shuffle_finished)
                                    {
                                        for (int i = 0; i < current_three_cups.Count; i++)
                                        {
                                            CupController current_cup = current_three_cups[i];
                                            // Adding Vector2.down moves the test circle one unit
                                            // above the cup's pivot.
                                            if (((Vector2)(click_pos) - (Vector2)current_cup.transform.position + Vector2.down).magnitude < 1)
                                            {
                                                // has_ball stays on the start cup, which the ball is
                                                // parented to.
                                                if (current_cup.has_ball)
                                                {
                                                    correctWrongIndicatorController.ShowResult(0);
                                                    game_state = 5;
												}
												else
                                                {
                                                    OnWrongAnswerGiven();
                                                    game_state = 6;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        case GameType.MEMORY_CARD:
                            {
                                // In state 2, any tap ends the memorise phase. The entrance
                                // coroutine does the same half a second after the cards land.
                                if (game_state == 2)
                                {
                                    game_state = 3;
                                }
                                else if (game_state == 4)
                                {
                                    for (int i = 0; i < current_buttons.Count; i++)
                                    {
                                        GameObject button = current_buttons[i];
                                        if (((Vector2)(click_pos) - (Vector2)button.transform.position).magnitude < 1)
                                        {
                                            ButtonAnimatorUtil.Instance.ButtonPressAnimation(button.transform);
                                            if (button != null)
                                            {
                                                // Button index i shows the same picture as image id
                                                // i, so a match means the pressed button shows the
                                                // card at memory_game_index. That card's picture is
                                                // revealed and the cursor advances.
                                                if (button.GetComponent<ButtonController>().index == current_memory_game.image_array[memory_game_index])
                                                {
                                                    current_memory_cards[memory_game_index].ToggleImage();
                                                    memory_game_index++;
                                                    if (memory_game_index >= current_memory_game.image_count)
                                                    {
                                                        correctWrongIndicatorController.ShowResult(0);
                                                        GoToNextLevel();
                                                    }
                                                }
                                                else
                                                {
                                                    OnWrongAnswerGiven();
                                                    GoToNextLevel(true);
                                                }
                                            }
                                            else
                                            {
                                                OnWrongAnswerGiven();
                                                GoToNextLevel(true);
                                                FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class {1}, line {2}", current_level_type, "ButtonController", "1170"));

                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case GameType.ORDER:
                            // Objects must be popped in index order. After a correct pop the list
                            // shrinks, so the loop stops before the shifted entries are scanned.
                            for (int i = 0; i < current_order_objects.Count; i++)
                            {
                                OrderObjectController order_object_controller = current_order_objects[i];
                                if (((Vector2)(click_pos) - (Vector2)order_object_controller.transform.position).magnitude < 1)
                                {
                                    if (order_object_controller.index == order_game_index)
                                    {
                                        current_order_objects[i].PopBaloon();
                                        current_order_objects.RemoveAt(i);
                                        order_game_index++;
                                        if (order_game_index >= current_order_game.count)
                                        {
                                            correctWrongIndicatorController.ShowResult(0);
                                            GoToNextLevel();
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        OnWrongAnswerGiven();
                                        GoToNextLevel(true);
                                    }
                                }
                            }
                            break;
                        case GameType.MATH:
                            // A hit on the answer button copies its sprite into the equation's
                            // empty bar and sets state 3; any other operator sets state 2. Update
                            // scores either one on the next frame.
                            if (game_state == 1)
                            {
                                foreach (Transform button in current_math_buttons)
                                {
                                    if (((Vector2)(click_pos) - (Vector2)button.position).magnitude < 1)
                                    {
                                        ButtonAnimatorUtil.Instance.ButtonPressAnimation(button.transform);
                                        if (button == current_math_answer_button)
                                        {
                                            if (current_math_answer_button != null)
                                            {
                                                current_math_game_button_controller.empty_bar.sprite = current_math_answer_button.GetComponent<SpriteRenderer>().sprite;
                                            }
                                            else
                                            {
                                                FirebaseController.Instance.UpdateErrorLog("Game Controller Update", string.Format("GetComponent errror {0}, class {1}, line {2}", current_level_type, "SpriteRenderer", "1219"));
                                            }
                                            game_state = 3;
                                        }
                                        else
                                        {
                                            game_state = 2;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
        }
        }
    }
    /// <summary>
    /// Waits the given seconds, then swaps the sprite.
    /// </summary>
    IEnumerator ChangeSpriteAfter(SpriteRenderer spriteRenderer, Sprite sprite, float time)
    {
        yield return new WaitForSeconds(time);
        spriteRenderer.sprite = sprite;
    }

    /// <summary>
    /// Scores a correct answer and steps the difficulty. Points are the streak bonus plus the
    /// game's base score plus DifficultyLevelMultiplier × current_level. Example: streak threshold
    /// 3, streak point 10, consecutive_CorrectAnswer 4, base 50, multiplier 5 and level 2 give 40 +
    /// 50 + 10 = 100.
    /// </summary>
    void OnCorrectAnswerGiven(GameType gameType)
    {
		if (gameType != GameType.NOGAME)
		{
			int streakbonus = 0;
			// The streak counted here excludes this answer, because RecordCorrectAnswerStats
			// increments it afterwards.
			if (consecutive_CorrectAnswer >= FirebaseController.Instance.StaticValues.StreakBonusStartingValue)
			{
                // These four game types use a separate bonus value per streak step.
                if (gameType == GameType.COLORMATCH || gameType == GameType.DOUBLEMEMORY || gameType == GameType.CORRECT_ONE || gameType == GameType.PAPERPLANE)
				{
                    streakbonus = consecutive_CorrectAnswer * FirebaseController.Instance.StaticValues.StreakBonusPointForLinearGames;
                }
                else
				{
                    streakbonus = consecutive_CorrectAnswer * FirebaseController.Instance.StaticValues.StreakBonusPoint;
                }
            }


            Game_Score += (streakbonus + FirebaseController.Instance.GetGameBaseScore(gameType) + FirebaseController.Instance.StaticValues.DifficultyLevelMultiplier * current_level);

			level_time = 0;
			RecordCorrectAnswerStats();

			// Adjustment sessions step up every AdjustmentDifficultyIncreaseInterval correct
			// answers; other styles read the step size from the current entry's
			// difficultyIncreaseAmount. With a step of 3, the third consecutive correct answer
			// raises the level and restarts the count.
			if (activeGameStyle == GameStyles.Adjustment)
			{
                if (levelIncreaseCount >= FirebaseController.Instance.StaticValues.AdjustmentDifficultyIncreaseInterval)
                {
                    if (current_level < current_level_data.gameParameters.Count)
                    {
                        current_level++;
                    }
                    levelIncreaseCount = 0;
                }
            }
            else
			{
                if (levelIncreaseCount >= current_level_data.gameParameters[current_levelIndex].difficultyIncreaseAmount)
                {
                    if (current_level < current_level_data.gameParameters.Count)
                    {
                        current_level++;
                    }
                    levelIncreaseCount = 0;
                }
            }

            // current_level may reach Count, one past the last entry, while the index stays on the
            // last entry. With 5 entries, level 5 uses index 4.
            if (current_level >= current_level_data.gameParameters.Count)
            {
                current_level = current_level_data.gameParameters.Count;
                current_levelIndex = current_level_data.gameParameters.Count - 1;
            }
            else
            {
                current_levelIndex = current_level;
            }
        }
    }

    /// <summary>
    /// A wrong answer costs three seconds and shows the wrong indicator even in tutorials; only the
    /// statistics are skipped there.
    /// </summary>
    void OnWrongAnswerGiven()
    {
		timerController.AddExtraTime(-3);

        correctWrongIndicatorController.ShowResult(1);
        RecordWrongAnswerStats();
    }

    /// <summary>
    /// Outside tutorials, this counts the error and resets both the correct streak and the progress
    /// toward the next difficulty step.
    /// </summary>
    private void RecordWrongAnswerStats()
	{
        if(tutorial_mode)
		{
            return;
		}

        currentGameInfo.Wrong_Count++;
        consecutive_WrongAnswer++;
        consecutive_CorrectAnswer = 0;
        levelIncreaseCount = 0;
    }

    /// <summary>
    /// Outside tutorials, this extends the streak, announces it, and counts toward the next
    /// difficulty step and the session's correct total.
    /// </summary>
    private void RecordCorrectAnswerStats()
	{
        if (tutorial_mode)
        {
            return;
        }

        consecutive_WrongAnswer = 0;
        consecutive_CorrectAnswer++;
        OnCorrectStreakChanged(consecutive_CorrectAnswer);
        levelIncreaseCount++;
        currentGameInfo.Correct_Count++;
    }

    /// <summary>
    /// Ends the current puzzle and builds the next. Item and card pictures are reshuffled, state
    /// and timer reset, and a right answer scored. The old root then becomes prev_puzzle, and
    /// CreatePuzzle runs with the parameters at current_levelIndex.
    /// </summary>
    public void GoToNextLevel(bool isLatestAnwerWrong = false)
    {
        Helpers.RandomizeList(ref item_sprite_indexes);
        Helpers.RandomizeList(ref card_sprites);

        game_state = 0;
        game_timer = 0;

		// Scoring happens only for a right answer outside tutorials; tutorials instead cap
		// current_level at 2.
		if (!tutorial_mode)
		{
            if (!isLatestAnwerWrong)
            {
                OnCorrectAnswerGiven(current_level_data.gameType);
            }
        }
		else if (current_level >= 2)
		{
            current_level = 2;
        }

        // Prefab games keep their controller object across levels. Inline roots are released here,
        // the current one with a one-second delay.
        if (!IsNewKindOfGame(current_level_data.gameType))
        {
            Destroy(cur_puzzle, 1);
            Destroy(prev_puzzle);
            prev_puzzle = cur_puzzle;
            cur_puzzle = null;
        }

        // NOGAME while the puzzle is swapped. The real type is restored only at the end, once the
        // new puzzle exists.
        current_level_type = GameType.NOGAME;

        // Clamping makes a level past the last entry reuse the last parameters.
        if (current_levelIndex >= current_level_data.gameParameters.Count)
        {
            current_levelIndex = current_level_data.gameParameters.Count - 1;
        }

        is_timebutton_anim = true;

        if (current_levelIndex >= current_level_data.gameParameters.Count)
        {
            current_levelIndex = current_level_data.gameParameters.Count - 1;
        }

        cur_puzzle = CreatePuzzle(current_level_data.gameType,
                                        current_level_data.gameParameters[current_levelIndex].var1,
                                        current_level_data.gameParameters[current_levelIndex].var2);
        if(!IsNewKindOfGame(current_level_data.gameType))
        {
            // Inline roots start 40 units down, and Update eases them into place.
            cur_puzzle.transform.localPosition = Vector3.down * 40; 
        }
        current_level_type = current_level_data.gameType;
    }

    /// <summary>
    /// Clears the puzzle, idles the state machine, stops the timer's coroutines and starts the
    /// end-of-session scoring.
    /// </summary>
    public void TimeOut()
    {
        Destroy(cur_puzzle,1);
        Destroy(prev_puzzle);
        prev_puzzle = cur_puzzle;
        cur_puzzle = null;
        current_level_type = GameType.NOGAME;
        timerController.StopAllCoroutines();
        end_of_level_coroutine = EndOfLevelCoroutine();
        StartCoroutine(end_of_level_coroutine);
    }

    /// <summary>
    /// Turns leftover time into points, adds an end bonus and reports the session.
    /// </summary>
    public IEnumerator EndOfLevelCoroutine()
    {
        is_end_game = true;
        int seconds_left = timerController.Seconds;
        // Each step removes ExtraTimeInterval seconds and adds ExtraTimeBonus points. With 10 s
        // left, an interval of 2 and a bonus of 5, i runs 0, 2, 4, 6 and 8: five steps worth 25
        // points. The interval must be positive for the loop to end.
        for (int i = 0; i < seconds_left; i += FirebaseController.Instance.StaticValues.ExtraTimeInterval)
        {
            timerController.AddExtraTime(-FirebaseController.Instance.StaticValues.ExtraTimeInterval);
            Debug.LogError("Supposeto be game ended with time");
            Game_Score += FirebaseController.Instance.StaticValues.ExtraTimeBonus;
            
            // With up to 30 s left, each step waits 0.1 s. With more, each step waits 3 /
            // seconds_left, so 60 s at an interval of 1 drains in 60 × 0.05 = 3 s.
            if (seconds_left > 30)
            {
                yield return new WaitForSeconds(3f / seconds_left);
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
            
        }

        // Weekly and adjustment sessions add the base score times the remote multiplier, truncated
        // by the int cast, so 1.5 becomes 1. Other styles multiply the base score by the highest
        // difficulty the player has reached in this game.
        if(activeGameStyle == GameStyles.WeeklyCompetition || activeGameStyle == GameStyles.Adjustment)
		{
            Game_Score += (FirebaseController.Instance.GetGameBaseScore(currentGameInfo.Game_Type) * (int)FirebaseRemoteConfigController.Instance.GetRemoteDoubleValue(FirebaseRemoteConfigController.ConfigEnums.WeeklyCompetitionExtraPointMultiplier));
        }
        else
		{
            Game_Score += (FirebaseController.Instance.GetGameBaseScore(currentGameInfo.Game_Type) * FirebaseController.Instance.GetPlayerAchievedMaxDifficultyOfGivenGame(currentGameInfo.Game_Type));
        }
        

        currentGameInfo.Game_Dificulty = current_level;
        if (!tutorial_mode)
        {
            currentGameInfo.GameEndingType = FirebaseGameInfo.GameEndTypes.GameCompleted;
            
        }
        else
        {
            currentGameInfo.Game_Dificulty = current_level;
            currentGameInfo.GameEndingType = FirebaseGameInfo.GameEndTypes.TutorialCompleted;

        }

        // Raised once the record holds the score, difficulty and end type.
        OnGameCompleted(currentGameInfo);
    }

    /// <summary>
    /// Builds or refreshes the puzzle for one level and returns its root, which GoToNextLevel
    /// stores in cur_puzzle. Inline types decode var1 and var2 and build their objects here. Prefab
    /// types ignore var1 and var2 and pass current_levelIndex and tutorial mode to their
    /// controller.
    /// </summary>
    public GameObject CreatePuzzle(GameType gameType, int var1, int var2)
    {
        // Inline types remove any leftover roots at once before building.
        if (!IsNewKindOfGame(gameType))
        {
            CheckAndDestroyExistingGamesObject();
        }

        GameObject result = null;
        game_timer = 0;
        game_state = 0;

        switch (gameType)
        {
            case GameType.PATH:

                // var1 packs width × 100 + train count, so 503 gives 5 columns and 3 trains. A
                // var1 of 0 falls back to 3, 3 and 1 as the constructor arguments.
                int width = var1 / 100;
                int train_count = var1 % 100;
                PathGame pathGame;
                if (var1 == 0)
                {
                    pathGame = new PathGame(3, 3, 1);
                }
                else
                {
                    pathGame = new PathGame(width, train_count, var2);
                }
                current_path_game = pathGame;
                result = CreatePathGameObject(pathGame);
                if (tutorial_mode)
                {
                    // The tutorial hand visits, in column index order, every hole that some train
                    // must reach.
                    Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
                    for (int i = 0; i < current_path_game_buttons.Count; i++)
                    {
                        Transform current_button = current_path_game_buttons[i];
                        foreach (TrainController train in current_trains)
                        {
                            if (train.should_go_to == i)
                            {
                                TutorialHandClass handTarget = new TutorialHandClass();
                                handTarget.postition = current_button.transform.position;
                                handTarget.isRequireClickAnimation = true;
                                positions.Enqueue(handTarget);
                                break;
                            }
                        }
                    }

                    TutorialHandController.Instance.AnimateHandToPositions(positions);
                }

                break;
            case GameType.MATH:
                {
                    // Random.value lies between 0 and 1 inclusive, so the range runs from 0 up to
                    // var1.
                    int equation_range = (int)(UnityEngine.Random.value * var1);
                    int clicks = var2;
                    MathEquationGame mathEquationGame = new MathEquationGame(equation_range, clicks, 15, 1);
                    result = CreateMathGameObject(mathEquationGame);

                    if (tutorial_mode)
                    {
                        Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
                        TutorialHandClass handTarget = new TutorialHandClass();
                        handTarget.postition = current_math_answer_button.transform.position;
                        handTarget.isRequireClickAnimation = true;
                        positions.Enqueue(handTarget);
                        TutorialHandController.Instance.AnimateHandToPositions(positions);
                    }
                }
                break;
            case GameType.BALANCE:
                // var1 selects the balance asset and var2 the number of answer buttons, from 1 to
                // 8.
                result = CreateBalanceGameObject(balance_games[var1], var2);

                // The tutorial hand points at each button marked as the answer.
                if (tutorial_mode)
                {
                    Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
                    for (int i = 0; i < current_buttons.Count; i++)
                    {
                        GameObject current_button = current_buttons[i];
                        if (current_button.GetComponent<ButtonController>().is_answer)
                        {
                            TutorialHandClass handTarget = new TutorialHandClass();
                            handTarget.postition = current_button.transform.position;
                            handTarget.isRequireClickAnimation = true;
                            positions.Enqueue(handTarget);
                        }
                    }
                    TutorialHandController.Instance.AnimateHandToPositions(positions);
                }

                break;
            case GameType.CARD:
                // var1 is the number of pairs and var2 the swap rate in hundredths, so 150 means
                // 1.5 swaps per matched pair.
                CardGame cardGame = new CardGame { card_count = var1, moving_frequency = (float)var2 / 100 };
                card_move_frequency = cardGame.moving_frequency;
                current_card_move_counter = 0;
                result = CreateCardGameObject(cardGame);
                break;
            case GameType.THREE:
                // var1 packs cups × 10 + starting cup, so 31 gives 3 cups with the ball under cup
                // 1. var2 / 100 is the seconds per swap, so 50 means half a second.
                int cup_count = var1 / 10;
                int start = var1 % 10;
                ThreeGame threeGame = new ThreeGame(cup_count, start, var2 / 100f);
                result = CreateThreeGameObject(threeGame);
                break;
            case GameType.MEMORY_CARD:
                memory_game_index = 0;
                MemoryGame memoryGame = new MemoryGame(var1, var2);
                result = CreateMemoryGameObject(memoryGame);
                break;
            case GameType.CUBES:
                cube_entrance_finished = false;
                // A var1 beyond the last cube asset falls back to the last one.
                if(cube_games.Length <= var1)
				{
                    result = CreateCubesGameObject(cube_games[cube_games.Length-1]);
                }
                else
				{    
                    result = CreateCubesGameObject(cube_games[var1]);
                }
                break;
            case GameType.ORDER:
                order_game_index = 0;
                OrderGame orderGame = new OrderGame(var1, var2, 50);
                current_order_game = orderGame;
                result = CreateOrderGameObject(orderGame);
                // The hand visits each object in list order, which is index order, so the tutorial
                // shows the popping sequence.
                if (tutorial_mode)
                {
                    Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
                    foreach (OrderObjectController order_object in current_order_objects)
                    {
                        TutorialHandClass handTarget = new TutorialHandClass();
                        handTarget.postition = order_object.transform.position;
                        handTarget.isRequireClickAnimation = true;
                        handTarget.isWaitingClickAction = true;
                        positions.Enqueue(handTarget);
                    }
                    TutorialHandController.Instance.AnimateHandToPositions(positions);
                }
                break;
            case GameType.EGG:
                // A live controller is reused; otherwise the prefab is instantiated, which also
                // sets m_ActiveEggController. Either way, the call below has a controller to use.
                if(m_ActiveEggController == null)
				{
                    result = CreateEggGame();
                }
				else
				{
                    result = m_ActiveEggController.gameObject;
				}
                m_ActiveEggController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.BIGGER:
                if (m_ChooseBiggerController == null)
                {
                    result = CreateBiggerGame();
                }
				else
				{
                    result = m_ChooseBiggerController.gameObject;
                }
                m_ChooseBiggerController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.MULTIPLE:
                if (m_MultipleCalculationController == null)
                {
                    result = CreateMultipleGame();
                }
                else
                {
                    result = m_MultipleCalculationController.gameObject;
                }
                m_MultipleCalculationController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.PUZZLE:
                if (m_PuzzleController == null)
                {
                    result = CreatePuzzleGame();
                }
                else
                {
                    result = m_PuzzleController.gameObject;
                }
                m_PuzzleController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.BEE:
                if (m_BeeController == null)
                {
                    result = CreateBeeGame();
                }
                else
                {
                    result = m_BeeController.gameObject;
                }
                m_BeeController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.DIFFERENTONE:
                if(m_DifferentOneController == null)
				{
                    result = CreateDifferentOneGame();
				}
				else
				{
                    result = m_DifferentOneController.gameObject;
				}
                m_DifferentOneController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.DOUBLEMEMORY:
                if (m_DoubleMemoryController == null)
                {
                    result = CreateDoubleMemoryGame();
                }
                else
                {
                    result = m_DoubleMemoryController.gameObject;
                }
                m_DoubleMemoryController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.COLORMATCH:
                if(m_ColorMatchController == null)
				{
                    result = CreateColorMatchGame();
				}
				else
				{
                    result = m_ColorMatchController.gameObject;
				}
                m_ColorMatchController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.FIREFLY:
                if (m_FireflyController == null)
                {
                    result = CreateFireflyGame();
                }
                else
                {
                    result = m_FireflyController.gameObject;
                }
                m_FireflyController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.MEMORY_GRID:
                if (m_MemoryGridController == null)
                {
                    result = CreateMemoryGridGame();
                }
                else
                {
                    result = m_MemoryGridController.gameObject;
                }
                m_MemoryGridController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.FISHING:
                if(m_FishingController == null)
				{
                    result = CreateFishingGame();
				}
				else
				{
                    result = m_FishingController.gameObject;
                }
                m_FishingController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.CORRECT_ONE:
                if(m_CorrectOneController == null)
				{
                    result = CreateCorrectOneGame();
				}
				else
				{
                    result = m_CorrectOneController.gameObject;
                }
                m_CorrectOneController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            case GameType.PAPERPLANE:
                if (m_PaperPlaneController == null)
                {
                    result = CreatePaperPlaneGame();
                }
                else
                {
                    result = m_PaperPlaneController.gameObject;
                }
                m_PaperPlaneController.CreatePuzzle(current_levelIndex, tutorial_mode);
                break;
            default:
                break;
        }
        return result;
    }

    #region GamePrefabInstalization

    /// <summary>
    /// Each Create*Game method follows one pattern: instantiate the prefab, cache its controller
    /// and subscribe to its events. Static events outlive the instance, so the
    /// OnControllerDestroyed handler removes the subscriptions and clears the cache.
    /// </summary>
    private GameObject CreateEggGame()
    {
        var puzzleGame = Instantiate(EggControllerControllerPrefab);
        m_ActiveEggController = puzzleGame.GetComponent<EggController>();
        EggController.OnRightAnswer += EggGame_OnRightAnswer;
        EggController.OnWrongAnswer += EggGame_OnWrong;
        EggController.OnNextPuzzleRequest += EggGame_OnNextPuzzleRequest;
        EggController.OnControllerDestroyed += EggGame_OnControllerDestroyed;
        return puzzleGame;
    }

    /// <summary>
    /// Runs when the controller reports its destruction. The null field makes CreatePuzzle
    /// instantiate a fresh prefab next time.
    /// </summary>
    private void RemoveEggGameListeners()
    {
        EggController.OnRightAnswer -= EggGame_OnRightAnswer;
        EggController.OnWrongAnswer -= EggGame_OnWrong;
        EggController.OnNextPuzzleRequest -= EggGame_OnNextPuzzleRequest;
        EggController.OnControllerDestroyed -= EggGame_OnControllerDestroyed;
        m_ActiveEggController = null;
    }

    private void EggGame_OnControllerDestroyed()
    {
        RemoveEggGameListeners();
    }

    /// <summary>
    /// The controller decides when its puzzle is over; passing true makes GoToNextLevel skip
    /// scoring.
    /// </summary>
    private void EggGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    /// <summary>
    /// A right answer only shows the indicator here; points are added when the controller requests
    /// the next puzzle with a false flag.
    /// </summary>
    private void EggGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    /// <summary>
    /// OnWrongAnswerGiven applies the time penalty and the statistics.
    /// </summary>
    private void EggGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The bigger-choice game is wired the same way, and its handlers mirror the egg game's.
    /// </summary>
    private GameObject CreateBiggerGame()
    {
        var puzzleGame = Instantiate(ChooseBiggerControllerPrefab);
        m_ChooseBiggerController = puzzleGame.GetComponent<ChooseBiggerController>();
        ChooseBiggerController.OnRightAnswer += BiggerGame_OnRightAnswer;
        ChooseBiggerController.OnWrongAnswer += BiggerGame_OnWrong;
        ChooseBiggerController.OnNextPuzzleRequest += BiggerGame_OnNextPuzzleRequest;
        ChooseBiggerController.OnControllerDestroyed += BiggerGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveBiggerGameListeners()
    {
        ChooseBiggerController.OnRightAnswer -= BiggerGame_OnRightAnswer;
        ChooseBiggerController.OnWrongAnswer -= BiggerGame_OnWrong;
        ChooseBiggerController.OnControllerDestroyed -= BiggerGame_OnControllerDestroyed;
        ChooseBiggerController.OnNextPuzzleRequest -= BiggerGame_OnNextPuzzleRequest;
        m_ChooseBiggerController = null;
    }

    private void BiggerGame_OnControllerDestroyed()
    {
        RemoveBiggerGameListeners();
    }

    private void BiggerGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void BiggerGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void BiggerGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The multiple-calculation game is wired the same way. Its next-puzzle handler passes the
    /// wrong flag straight to GoToNextLevel.
    /// </summary>
    private GameObject CreateMultipleGame()
    {
        var puzzleGame = Instantiate(MultipleCalculationControllerPrefab);
        m_MultipleCalculationController = puzzleGame.GetComponent<MultipleCalculationController>();
        MultipleCalculationController.OnRightAnswer += MultipleGame_OnRightAnswer;
        MultipleCalculationController.OnWrongAnswer += MultipleGame_OnWrong;
        MultipleCalculationController.OnNextPuzzleRequest += MultipleGame_OnNextPuzzleRequest;
        MultipleCalculationController.OnControllerDestroyed += MultipleGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveMultipleGameListeners()
    {
        MultipleCalculationController.OnRightAnswer -= MultipleGame_OnRightAnswer;
        MultipleCalculationController.OnWrongAnswer -= MultipleGame_OnWrong;
        MultipleCalculationController.OnNextPuzzleRequest -= MultipleGame_OnNextPuzzleRequest;
        MultipleCalculationController.OnControllerDestroyed -= MultipleGame_OnControllerDestroyed;
        m_MultipleCalculationController = null;
    }

    private void MultipleGame_OnControllerDestroyed()
    {
        RemoveMultipleGameListeners();
    }

    private void MultipleGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void MultipleGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void MultipleGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The puzzle game is wired the same way; RemovePuzzleGameListeners runs when its controller
    /// reports destruction.
    /// </summary>
    private GameObject CreatePuzzleGame()
    {
        var puzzleGame = Instantiate(PuzzleControllerPrefab);
        m_PuzzleController = puzzleGame.GetComponent<PuzzleController>();
        PuzzleController.OnRightAnswer += PuzzleGame_OnRightAnswer;
        PuzzleController.OnWrongAnswer += PuzzleGame_OnWrong;
        PuzzleController.OnNextPuzzleRequest += PuzzleGame_OnNextPuzzleRequest;
        PuzzleController.OnControllerDestroyed += PuzzleGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemovePuzzleGameListeners()
    {
        PuzzleController.OnRightAnswer -= PuzzleGame_OnRightAnswer;
        PuzzleController.OnWrongAnswer -= PuzzleGame_OnWrong;
        PuzzleController.OnNextPuzzleRequest -= PuzzleGame_OnNextPuzzleRequest;
        PuzzleController.OnControllerDestroyed -= PuzzleGame_OnControllerDestroyed;
        m_PuzzleController = null;
    }

    private void PuzzleGame_OnControllerDestroyed()
    {
        RemovePuzzleGameListeners();
    }

    private void PuzzleGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void PuzzleGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void PuzzleGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The bee game is wired the same way. A destroyed controller clears m_BeeController, so a
    /// later level instantiates a fresh prefab.
    /// </summary>
    private GameObject CreateBeeGame()
    {
        var puzzleGame = Instantiate(BeeControllerPrefab);
        m_BeeController = puzzleGame.GetComponent<BeeController>();
        BeeController.OnRightAnswer += BeeGame_OnRightAnswer;
        BeeController.OnWrongAnswer += BeeGame_OnWrong;
        BeeController.OnNextPuzzleRequest += BeeGame_OnNextPuzzleRequest;
        BeeController.OnControllerDestroyed += BeeGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveBeeGameListeners()
    {
        BeeController.OnRightAnswer -= BeeGame_OnRightAnswer;
        BeeController.OnWrongAnswer -= BeeGame_OnWrong;
        BeeController.OnNextPuzzleRequest -= BeeGame_OnNextPuzzleRequest;
        BeeController.OnControllerDestroyed -= BeeGame_OnControllerDestroyed;
        m_BeeController = null;
    }

    private void BeeGame_OnControllerDestroyed()
    {
        RemoveBeeGameListeners();
    }

    private void BeeGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void BeeGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void BeeGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The different-one game is wired the same way, through static events on its controller class.
    /// </summary>
    private GameObject CreateDifferentOneGame()
    {
        var puzzleGame = Instantiate(DifferentOneControllerPrefab);
        m_DifferentOneController = puzzleGame.GetComponent<DifferentOneController>();
        DifferentOneController.OnRightAnswer += DifferentOneGame_OnRightAnswer;
        DifferentOneController.OnWrongAnswer += DifferentOneGame_OnWrong;
        DifferentOneController.OnNextPuzzleRequest += DifferentOneGame_OnNextPuzzleRequest;
        DifferentOneController.OnControllerDestroyed += DifferentOneGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveDifferentOneGameListeners()
    {
        DifferentOneController.OnRightAnswer -= DifferentOneGame_OnRightAnswer;
        DifferentOneController.OnWrongAnswer -= DifferentOneGame_OnWrong;
        DifferentOneController.OnNextPuzzleRequest -= DifferentOneGame_OnNextPuzzleRequest;
        DifferentOneController.OnControllerDestroyed -= DifferentOneGame_OnControllerDestroyed;
        m_DifferentOneController = null;
    }

    private void DifferentOneGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void DifferentOneGame_OnControllerDestroyed()
    {
        RemoveDifferentOneGameListeners();
    }

    private void DifferentOneGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void DifferentOneGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The color-match game is wired the same way. Its answers use the linear streak bonus in
    /// OnCorrectAnswerGiven.
    /// </summary>
    private GameObject CreateColorMatchGame()
    {
        var puzzleGame = Instantiate(ColorMatchControllerPrefab);
        m_ColorMatchController = puzzleGame.GetComponent<ColorMatchController>();
        ColorMatchController.OnRightAnswer += ColorMatchGame_OnRightAnswer;
        ColorMatchController.OnWrongAnswer += ColorMatchGame_OnWrong;
        ColorMatchController.OnNextPuzzleRequest += ColorMatchGame_OnNextPuzzleRequest;
        ColorMatchController.OnControllerDestroyed += ColorMatchGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveColorMatchGameListeners()
    {
        ColorMatchController.OnRightAnswer -= ColorMatchGame_OnRightAnswer;
        ColorMatchController.OnWrongAnswer -= ColorMatchGame_OnWrong;
        ColorMatchController.OnNextPuzzleRequest -= ColorMatchGame_OnNextPuzzleRequest;
        ColorMatchController.OnControllerDestroyed -= ColorMatchGame_OnControllerDestroyed;
        m_ColorMatchController = null;
    }

    private void ColorMatchGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void ColorMatchGame_OnControllerDestroyed()
    {
        RemoveColorMatchGameListeners();
    }

    private void ColorMatchGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void ColorMatchGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The double memory game also raises OnFirstPuzzleRequest, which is handled separately below.
    /// </summary>
    private GameObject CreateDoubleMemoryGame()
    {
        var puzzleGame = Instantiate(DoubleMemoryControllerPrefab);
        m_DoubleMemoryController = puzzleGame.GetComponent<DoubleMemoryController>();
        DoubleMemoryController.OnRightAnswer += DoubleMemoryGame_OnRightAnswer;
        DoubleMemoryController.OnWrongAnswer += DoubleMemoryGame_OnWrong;
        DoubleMemoryController.OnNextPuzzleRequest += DoubleMemoryGame_OnNextPuzzleRequest;
        DoubleMemoryController.OnControllerDestroyed += DoubleMemoryGame_OnControllerDestroyed;
        DoubleMemoryController.OnFirstPuzzleRequest += DoubleMemoryGame_OnFirstPuzzleRequest;
        return puzzleGame;
    }

    private void RemoveDoubleMemoryGameListeners()
    {
        DoubleMemoryController.OnRightAnswer -= DoubleMemoryGame_OnRightAnswer;
        DoubleMemoryController.OnWrongAnswer -= DoubleMemoryGame_OnWrong;
        DoubleMemoryController.OnNextPuzzleRequest -= DoubleMemoryGame_OnNextPuzzleRequest;
        DoubleMemoryController.OnControllerDestroyed -= DoubleMemoryGame_OnControllerDestroyed;
        DoubleMemoryController.OnFirstPuzzleRequest -= DoubleMemoryGame_OnFirstPuzzleRequest;
        m_DoubleMemoryController = null;
    }

    private void DoubleMemoryGame_OnControllerDestroyed()
    {
        RemoveDoubleMemoryGameListeners();
    }

    private void DoubleMemoryGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }    
    /// <summary>
    /// Builds the next puzzle without scoring, since this request carries no answer.
    /// </summary>
    private void DoubleMemoryGame_OnFirstPuzzleRequest()
    {
        GoToNextLevel(true);
    }

    private void DoubleMemoryGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void DoubleMemoryGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The fishing game is wired the same way, through static events.
    /// </summary>
    private GameObject CreateFishingGame()
    {
        var puzzleGame = Instantiate(FishingControllerPrefab);
        m_FishingController = puzzleGame.GetComponent<FishingController>();
        FishingController.OnRightAnswer += FishingGame_OnRightAnswer;
        FishingController.OnWrongAnswer += FishingGame_OnWrong;
        FishingController.OnNextPuzzleRequest += FishingGame_OnNextPuzzleRequest;
        FishingController.OnControllerDestroyed += FishingGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveFishingGameListeners()
    {
        FishingController.OnRightAnswer -= FishingGame_OnRightAnswer;
        FishingController.OnWrongAnswer -= FishingGame_OnWrong;
        FishingController.OnNextPuzzleRequest -= FishingGame_OnNextPuzzleRequest;
        FishingController.OnControllerDestroyed -= FishingGame_OnControllerDestroyed;
        m_FishingController = null;
    }

    private void FishingGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void FishingGame_OnControllerDestroyed()
    {
        RemoveFishingGameListeners();
    }

    private void FishingGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void FishingGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// Firefly exposes instance events, so subscriptions go through the cached controller and are
    /// removed before the field is cleared.
    /// </summary>
    private GameObject CreateFireflyGame()
    {
        var puzzleGame = Instantiate(FireflyControllerPrefab);
        m_FireflyController = puzzleGame.GetComponent<FireflyController>();
        m_FireflyController.OnRightAnswer += FireflyGame_OnRightAnswer;
        m_FireflyController.OnWrongAnswer += FireflyGame_OnWrong;
        m_FireflyController.OnNextPuzzleRequest += FireflyGame_OnNextPuzzleRequest;
        m_FireflyController.OnControllerDestroyed += FireflyGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveFireflyGameListeners()
    {
        m_FireflyController.OnRightAnswer -= FireflyGame_OnRightAnswer;
        m_FireflyController.OnWrongAnswer -= FireflyGame_OnWrong;
        m_FireflyController.OnNextPuzzleRequest -= FireflyGame_OnNextPuzzleRequest;
        m_FireflyController.OnControllerDestroyed -= FireflyGame_OnControllerDestroyed;
        m_FireflyController = null;
    }

    private void FireflyGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void FireflyGame_OnControllerDestroyed()
    {
        RemoveFireflyGameListeners();
    }

    private void FireflyGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void FireflyGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The memory grid game is wired the same way, through static events.
    /// </summary>
    private GameObject CreateMemoryGridGame()
    {
        var puzzleGame = Instantiate(MemoryGridControllerPrefab);
        m_MemoryGridController = puzzleGame.GetComponent<MemoryGridController>();
        MemoryGridController.OnRightAnswer += MemoryGridGame_OnRightAnswer;
        MemoryGridController.OnWrongAnswer += MemoryGridGame_OnWrong;
        MemoryGridController.OnNextPuzzleRequest += MemoryGridGame_OnNextPuzzleRequest;
        MemoryGridController.OnControllerDestroyed += MemoryGridGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveMemoryGridGameListeners()
    {
        MemoryGridController.OnRightAnswer -= MemoryGridGame_OnRightAnswer;
        MemoryGridController.OnWrongAnswer -= MemoryGridGame_OnWrong;
        MemoryGridController.OnNextPuzzleRequest -= MemoryGridGame_OnNextPuzzleRequest;
        MemoryGridController.OnControllerDestroyed -= MemoryGridGame_OnControllerDestroyed;
        m_MemoryGridController = null;
    }

    private void MemoryGridGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void MemoryGridGame_OnControllerDestroyed()
    {
        RemoveMemoryGridGameListeners();
    }

    private void MemoryGridGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void MemoryGridGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// The correct-one game is wired the same way. Its answers also use the linear streak bonus.
    /// </summary>
    private GameObject CreateCorrectOneGame()
    {
        var puzzleGame = Instantiate(CorrectOneControllerPrefab);
        m_CorrectOneController = puzzleGame.GetComponent<CorrectOneController>();
        CorrectOneController.OnRightAnswer += CorrectOneGame_OnRightAnswer;
        CorrectOneController.OnWrongAnswer += CorrectOneGame_OnWrong;
        CorrectOneController.OnNextPuzzleRequest += CorrectOneGame_OnNextPuzzleRequest;
        CorrectOneController.OnControllerDestroyed += CorrectOneGame_OnControllerDestroyed;
        return puzzleGame;
    }

    private void RemoveCorrectOneGameListeners()
    {
        CorrectOneController.OnRightAnswer -= CorrectOneGame_OnRightAnswer;
        CorrectOneController.OnWrongAnswer -= CorrectOneGame_OnWrong;
        CorrectOneController.OnNextPuzzleRequest -= CorrectOneGame_OnNextPuzzleRequest;
        CorrectOneController.OnControllerDestroyed -= CorrectOneGame_OnControllerDestroyed;
        m_CorrectOneController = null;
    }

    private void CorrectOneGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void CorrectOneGame_OnControllerDestroyed()
    {
        RemoveCorrectOneGameListeners();
    }

    private void CorrectOneGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void CorrectOneGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

    /// <summary>
    /// Paper plane also uses instance events. Its destruction event goes straight to
    /// RemovePaperPlaneGameListeners, which also unsubscribes itself.
    /// </summary>
    private GameObject CreatePaperPlaneGame()
    {
        var puzzleGame = Instantiate(PaperPlaneControllerPrefab);
        m_PaperPlaneController = puzzleGame.GetComponent<PaperPlaneController>();
        m_PaperPlaneController.OnRightAnswer += PaperPlaneGame_OnRightAnswer;
        m_PaperPlaneController.OnWrongAnswer += PaperPlaneGame_OnWrong;
        m_PaperPlaneController.OnNextPuzzleRequest += PaperPlaneGame_OnNextPuzzleRequest;
        m_PaperPlaneController.OnControllerDestroyed += RemovePaperPlaneGameListeners;
        return puzzleGame;
    }

    private void RemovePaperPlaneGameListeners()
    {
        m_PaperPlaneController.OnRightAnswer -= PaperPlaneGame_OnRightAnswer;
        m_PaperPlaneController.OnWrongAnswer -= PaperPlaneGame_OnWrong;
        m_PaperPlaneController.OnNextPuzzleRequest -= PaperPlaneGame_OnNextPuzzleRequest;
        m_PaperPlaneController.OnControllerDestroyed -= RemovePaperPlaneGameListeners;
        m_PaperPlaneController = null;
    }

    private void PaperPlaneGame_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        GoToNextLevel(isLatestAnswerWrong);
    }

    private void PaperPlaneGame_OnControllerDestroyed()
    {
        RemoveColorMatchGameListeners();
    }

    private void PaperPlaneGame_OnRightAnswer()
    {
        correctWrongIndicatorController.ShowResult(0);
    }

    private void PaperPlaneGame_OnWrong()
    {
        OnWrongAnswerGiven();
        correctWrongIndicatorController.ShowResult(1);
    }

   


    #endregion

    /// <summary>
    /// Builds the ORDER puzzle with one object per value. Each sits at a position from the layout
    /// table for count objects, with a random palette colour and a random scale between 0.2 and
    /// 0.45.
    /// </summary>
    GameObject CreateOrderGameObject(OrderGame orderGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Order");
        current_order_objects = new List<OrderObjectController>();
        List<Vector3> object_positions = order_object_positions[orderGame.count - 1];
        Helpers.RandomizeList(ref object_positions);

        for (int i = 0; i < orderGame.count; i++)
        {
            GameObject order_object = Instantiate(order_object_prefab, puzzle.transform);
            order_object.name = "Object_" + i;
            OrderObjectController orderObjectController = order_object.GetComponent<OrderObjectController>();
            orderObjectController.current_position = order_object_positions[orderGame.count - 1][i];
            order_object.transform.localPosition = order_object_positions[orderGame.count - 1][i];
            SpriteRenderer spriteRenderer = order_object.GetComponent<SpriteRenderer>();
            spriteRenderer.color = Helpers.GetRandomItem(ref color_palette);
            order_object.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.2f, 0.45f);
            orderObjectController.SetValue(orderGame.order_array[i], orderGame.type);
            // index is the required click order and is compared with order_game_index.
            orderObjectController.index = i;
            current_order_objects.Add(orderObjectController); 
        }

        return puzzle;
    }


    /// <summary>
    /// Scale of the whole cube puzzle by its tallest stack: height 0 uses 1.5 and height 6 uses
    /// 0.5. The table has entries for heights 0 to 6.
    /// </summary>
    float[] cube_scale = new float[7]
{
        1.5f,1,1,0.8f,0.7f,0.6f,0.5f
};

    /// <summary>
    /// Builds an isometric cube stack from cube_data[j, i], the height at row j and column i. Cubes
    /// are created inactive above their resting place, and CubesEntrance later activates each one
    /// and moves it down. Any exception is logged, and the partly built root is still returned.
    /// </summary>
    GameObject CreateCubesGameObject(CubeGame cubeGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Cubes");
        int max_height = 0;
        try
        {
            current_cube_game_cubes = new List<List<CubeController>>();
            current_cube_level = cubeGame.GetCubeLevel(cube_index);
            cube_index++;
            cube_index %= cubeGame.cube_datas.Count;
            // Half the time the stripes follow rows (j), otherwise columns (i). choose_odds_evens
            // decides whether even or odd rows or columns take the random colour; the rest use
            // sprite 0.
            bool is_front_part = Helpers.IsTrueWithChance(50);

            int color_index = Helpers.GetRandomIndex(cube_game_cube_sprites.Count);
            int choose_odds_evens = ((int)(UnityEngine.Random.value * 10)) % 2;
            for (int i = 0; i < current_cube_level.width; i++)
            {
                for (int j = 0; j < current_cube_level.height; j++)
                {
                    if (max_height < current_cube_level.cube_data[j, i])
                    {
                        max_height = current_cube_level.cube_data[j, i];
                    }
                    for (int k = 0; k < current_cube_level.cube_data[j, i]; k++)
                    {
                        current_cube_game_cubes.Add(new List<CubeController>());
                        GameObject cube_object = new GameObject("Cube_" + j + "_" + i + "_" + k);
                        CubeController cubeController = cube_object.AddComponent<CubeController>();
                        current_cube_game_cubes[k].Add(cubeController);
                        cube_object.transform.parent = puzzle.transform;
                        // Isometric placement gives x = i - j, y = 0.5 (i + j) + 1.15 k and z = i
                        // + j - k. For example, i = 1, j = 0, k = 2 gives (1, 2.8, -1) before the
                        // lift, so cubes further back and lower get a larger z.
                        cube_object.transform.localPosition = new Vector3(1f * (i - j), 0.5f * (j + i)) + Vector3.up * k * 1.15f + Vector3.back * (-j - i + k);
						if (tutorial_mode)
						{
                            // The lift is 17.5 in tutorials and 18.5 otherwise. The entrance drops
                            // each cube by 17, so cubes come to rest 0.5 or 1.5 units above their
                            // base placement.
                            cube_object.transform.localPosition += Vector3.up * 17.5f;
                        }
						else
						{
                            cube_object.transform.localPosition += Vector3.up * 18.5f;
                        }
                        SpriteRenderer spriteRenderer = cube_object.AddComponent<SpriteRenderer>();

                        if (is_front_part)
                        {
                            if (j % 2 == choose_odds_evens)
                            {
                                spriteRenderer.sprite = cube_game_cube_sprites[color_index];
                            }
                            else
                            {
                                spriteRenderer.sprite = cube_game_cube_sprites[0];
                            }
                        }
                        else
                        {
                            if (i % 2 == choose_odds_evens)
                            {
                                spriteRenderer.sprite = cube_game_cube_sprites[color_index];
                            }
                            else
                            {
                                spriteRenderer.sprite = cube_game_cube_sprites[0];
                            }
                        }

                        // Only the bottom cube of a stack gets a shadow, placed 17 units below the
                        // cube, where it lands. The shadow starts at zero scale and zero alpha and
                        // is handed to the cube controller through shadow_renderer.
                        if (k == 0)
                        {
                            GameObject shadow_object = new GameObject("Shadow");
                            shadow_object.transform.parent = puzzle.transform;
                            shadow_object.transform.position = cube_object.transform.position + Vector3.down * 17;
                            SpriteRenderer shadow_renderer = shadow_object.AddComponent<SpriteRenderer>();
                            shadow_renderer.sortingOrder = -30;
                            shadow_renderer.color = new Color(1, 1, 1, 0);
                            shadow_object.transform.localScale = Vector3.zero;
                            shadow_renderer.sprite = cube_shadow_sprite;
                            cubeController.shadow_renderer = shadow_renderer;
                            cubeController.has_shadow = true;
                        }

                        cube_object.SetActive(false);
                    }
                }
            }
            // max_height indexes cube_scale, so the tallest stack sets the puzzle's scale.
            puzzle.transform.localScale *= cube_scale[max_height];
            // The entrance is only created here, and Update's CUBES state 0 starts it. A previous
            // entrance is stopped first.
            if (cube_entrance_coroutine != null)
            {
                StopCoroutine(cube_entrance_coroutine);
            }
            cube_entrance_coroutine = CubesEntrance(0.1f);
        }
        catch (Exception ex)
        {
            FirebaseController.Instance.UpdateErrorLog("CreateCubesGameObject", ex.Message);
        }

        return puzzle;
    }

    /// <summary>
    /// Reveals cubes layer by layer, waiting wait_time after each, so 10 cubes at 0.1 s take about
    /// one second. A null list or cube ends the current loop early, and the finished flag is set
    /// afterwards either way.
    /// </summary>
    private IEnumerator CubesEntrance(float wait_time)
    {
        for (int i = 0; i < current_cube_game_cubes.Count; i++)
        {
            if (current_cube_game_cubes == null)
            {
                break;
            }
            if (current_cube_game_cubes[i] == null)
            {
                break;
            }
            for (int j = 0; j < current_cube_game_cubes[i].Count; j++)
            {
                if (current_cube_game_cubes == null)
                {
                    break;
                }
                if (current_cube_game_cubes[i][j] == null)
                {
                    break;
                }
                if (current_cube_game_cubes[i][j].gameObject == null)
                {
                    break;
                }
                current_cube_game_cubes[i][j].gameObject.SetActive(true);
                current_cube_game_cubes[i][j].MoveToTargetPosition(current_cube_game_cubes[i][j].transform.localPosition + Vector3.down * 17 );
                yield return new WaitForSeconds(wait_time);
            }
        }
        cube_entrance_finished = true;
    }

    /// <summary>
    /// Cup layouts for 1 to 5 cups, indexed by cup_count - 1.
    /// </summary>
    List<Vector3>[] three_cup_positions = new List<Vector3>[5]
    {
        new List<Vector3>(){ new Vector3(0, 0)},
        new List<Vector3>(){ new Vector3(-2.5f, 0), new Vector3(2.5f, 0)},
        new List<Vector3>(){ new Vector3(-2.5f, 0), new Vector3(0, 0), new Vector3(2.5f, 0)},
        new List<Vector3>(){ new Vector3(-3, 0), new Vector3(-1, 0), new Vector3(1, 0), new Vector3(3, 0)},
        new List<Vector3>(){ new Vector3(-4, 0), new Vector3(-2, 0), new Vector3(0, 0), new Vector3(2, 0), new Vector3(4, 0)}
    };

    /// <summary>
    /// Builds one cup and a separate reflection for each position. The ball goes under the start
    /// cup as its child, so it follows that cup through the shuffle.
    /// </summary>
    GameObject CreateThreeGameObject(ThreeGame threeGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Three");
        current_three_cups = new List<CupController>();
        current_three_game = threeGame;

        for (int i = 0; i < threeGame.cup_count; i++)
        {
            GameObject current_cup_object = new GameObject("Cup_" + i);
            SpriteRenderer image = current_cup_object.AddComponent<SpriteRenderer>();
            image.sprite = three_cup_sprite;
            current_cup_object.transform.parent = puzzle.transform;
            current_cup_object.transform.localScale *= cup_scale[threeGame.cup_count - 1];

            GameObject reflection_object = new GameObject("Cup_" + i);
            SpriteRenderer reflection_image = reflection_object.AddComponent<SpriteRenderer>();
            reflection_image.sprite = three_cup_reflection_sprite;
            reflection_object.transform.parent = puzzle.transform;
            reflection_object.transform.localScale *= cup_scale[threeGame.cup_count - 1];

            CupController cupController = current_cup_object.AddComponent<CupController>();
            cupController.reflection = reflection_object;
            current_cup_object.transform.localPosition = three_cup_positions[threeGame.cup_count - 1][i];
            cupController.current_position = three_cup_positions[threeGame.cup_count - 1][i];

            current_three_cups.Add(cupController);
        }

        GameObject current_ball_object = new GameObject("Ball");
        SpriteRenderer ball_image = current_ball_object.AddComponent<SpriteRenderer>();
        ball_image.sprite = three_ball_sprite;
        current_ball_object.transform.parent = current_three_cups[threeGame.start].transform;
        current_three_cups[threeGame.start].ball_gameobject = current_ball_object;
        current_three_cups[threeGame.start].has_ball = true;
        current_ball_object.transform.localPosition = new Vector3(0, 0.5f, 10);

        return puzzle;
    }

    /// <summary>
    /// Card slots for 1 to 8 cards, indexed by card count minus one; layouts for five or more cards
    /// use two rows.
    /// </summary>
    List<Vector3>[] memory_card_positions = new List<Vector3>[8]
    {
        new List<Vector3>(){ new Vector3(0, 4)},
        new List<Vector3>(){ new Vector3(-2.5f, 4), new Vector3(2.5f, 4)},
        new List<Vector3>(){ new Vector3(-2.5f, 4), new Vector3(0, 4), new Vector3(2.5f, 4)},
        new List<Vector3>(){ new Vector3(-4f, 4), new Vector3(-1.3f, 4), new Vector3(1.3f, 4), new Vector3(4, 4)},
        new List<Vector3>(){ new Vector3(-2.5f, 5), new Vector3(0, 5), new Vector3(2.5f, 5),
                             new Vector3(-1.5f, 2.5f), new Vector3(1.5f, 2.5f)},
        new List<Vector3>(){ new Vector3(-2.5f, 5), new Vector3(0, 5), new Vector3(2.5f, 5),
                             new Vector3(-2.5f, 2.5f), new Vector3(0, 2.5f), new Vector3(2.5f, 2.5f)},
        new List<Vector3>(){ new Vector3(-4f, 5), new Vector3(-1.3f, 5), new Vector3(1.3f, 5), new Vector3(4, 5),
                             new Vector3(-2.5f, 2.5f), new Vector3(0, 2.5f), new Vector3(2.5f, 2.5f)},
        new List<Vector3>(){ new Vector3(-4f, 5), new Vector3(-1.3f, 5), new Vector3(1.3f, 5), new Vector3(4, 5),
                             new Vector3(-4f, 2.5f), new Vector3(-1.3f, 2.5f), new Vector3(1.3f, 2.5f), new Vector3(4, 2.5f)}
    };


     


    /// <summary>
    /// Builds the memory puzzle. Cards start 40 units below and the answer buttons 20 units below,
    /// and the entrance coroutine is prepared for Update to start.
    /// </summary>
    GameObject CreateMemoryGameObject(MemoryGame memoryGame)
    {
        current_memory_game = memoryGame;
        GameObject puzzle = new GameObject("Puzzle_Memory");
        current_memory_cards = new List<MemoryCardController>();

        for (int i = 0; i < memoryGame.image_count; i++)
        {
            GameObject memory_card = Instantiate(memory_card_object_prefab, puzzle.transform);
            SpriteRenderer card_image = memory_card.GetComponent<SpriteRenderer>();
            // Sorting orders 2i and 2i + 1 draw each card's picture above its own frame, and later
            // cards above earlier ones.
            card_image.sortingOrder = 2 * i;
            SpriteRenderer item_image = memory_card.transform.GetChild(0).GetComponent<SpriteRenderer>();
            item_image.sprite = framed_item_sprites[item_sprite_indexes[memoryGame.image_array[i]]];
            MemoryCardController memoryCardController = memory_card.GetComponent<MemoryCardController>();
            memory_card.transform.localPosition = Vector3.down * 40;
            item_image.sortingOrder = 2 * i + 1;
            current_memory_cards.Add(memoryCardController);
        }

        GameObject button_holder = new GameObject("Button_holder");
        button_holder.transform.parent = puzzle.transform;
        // Buttons are built with answer 0, so button i shows
        // framed_item_sprites[item_sprite_indexes[i]], the same picture as a card whose image id
        // is i. Update compares the pressed button's index with image_array.
        current_buttons = CreateButtonGameObject(memoryGame.button_count, 0, button_holder);
        button_holder.transform.localPosition = Vector3.down * 20;

        memory_card_button_holder = button_holder;

        if (memory_card_entrance_coroutine != null)
		{
            StopCoroutine(memory_card_entrance_coroutine);
		}
        memory_card_entrance_coroutine = MemoryCardEntrance(FirebaseController.Instance.StaticValues.MemoryCardsAnimationTime);

        // The tutorial hand gets an empty queue here; the real targets are queued in Update once
        // the buttons have slid up.
        if (tutorial_mode)
        {
            Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
            TutorialHandController.Instance.AnimateHandToPositions(positions);
        }

        return puzzle;
    }

    /// <summary>
    /// Plays the cup swaps. Each iteration reads two cup indexes from swap_array, gives each cup
    /// the other's current_position as its target, and waits wait_time, so 4 swaps at 0.5 s take 2
    /// s.
    /// </summary>
    public IEnumerator ShuffleThreeCups(float wait_time)
    {
        foreach (CupController cup in current_three_cups)
        {
            cup.SetAnimationSpeed(1 / wait_time);
        }

        for (int i = 0; i < current_three_game.iterations; i++)
        {
            CupController firstCupController = current_three_cups[current_three_game.swap_array[2 * i]];
            CupController secondCupController = current_three_cups[current_three_game.swap_array[2 * i + 1]];

            firstCupController.target_position = secondCupController.current_position;
            secondCupController.target_position = firstCupController.current_position;

            if (firstCupController != null)
            {
                firstCupController.MoveToTarget();
            }
            
            if (secondCupController != null)
            {
                secondCupController.MoveToTarget();
            }
            yield return new WaitForSeconds(wait_time);
        }

        // Update's THREE state 3 polls this flag before opening the cups to clicks.
        current_three_game.shuffle_finished = true;
        if (tutorial_mode)
        {
            Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();

            TutorialHandClass handTarget = new TutorialHandClass();
            handTarget.postition = current_three_cups[current_three_game.start].transform.position;
            handTarget.isRequireClickAnimation = true;
            handTarget.isWaitingClickAction = true;
            positions.Enqueue(handTarget);
            TutorialHandController.Instance.AnimateHandToPositions(positions);
        }
    }

    /// <summary>
    /// Shows each card at the centre at scale 1.5 for wait_time, then sends it to its layout slot
    /// at scale 0.7; 4 cards at 1 s take 4 × 1.1 = 4.4 s. Half a second after the last card, a
    /// puzzle still waiting for a tap moves on by itself.
    /// </summary>
    public IEnumerator MemoryCardEntrance(float wait_time)
    {
        foreach (CupController cup in current_three_cups)
        {
            cup.SetAnimationSpeed(wait_time / 2);
        }

        for (int i = 0; i < current_memory_cards.Count; i++)
        {
            MemoryCardController cardController = current_memory_cards[i];
            cardController.MoveToTargetPosition(Vector3.zero, Vector3.one * 1.5f);
            yield return new WaitForSeconds(wait_time);
            cardController.MoveToTargetPosition(memory_card_positions[current_memory_cards.Count - 1][i], Vector3.one * 0.7f);
            yield return new WaitForSeconds(0.1f);
        }
        current_memory_game.entrance_finished = true;
        yield return new WaitForSeconds(0.5f);
        if (game_state == 2)
        {
            game_state = 3;
        }
    }

    /// <summary>
    /// Builds the rail puzzle: a vertical rail per column, horizontal links where path_data[i, j]
    /// is set, random leaf decoration, trains on flagged columns and a hole at the bottom of each
    /// column.
    /// </summary>
    public GameObject CreatePathGameObject(PathGame pathGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Path");
        current_path_game_buttons = new List<Transform>();
        path_game_button_is_hint_destroyed = new List<bool>();

        for (int i = 0; i < pathGame.width; i++)
        {
            GameObject line_object = new GameObject("Line_" + i.ToString());
            LineRenderer lineRendered = line_object.AddComponent<LineRenderer>();
            line_object.transform.parent = puzzle.transform;
            lineRendered.material = path_game_rail_material;
            lineRendered.textureMode = LineTextureMode.Stretch;
            lineRendered.useWorldSpace = false;
            lineRendered.positionCount = 2;
            lineRendered.widthMultiplier = 0.5f;
            lineRendered.sortingOrder = -10;
            // Column x is 8 - 16 / (width + 3) × (i + 2). With width 3 the step is 16 / 6 ≈ 2.67,
            // giving x ≈ 2.67, 0 and -2.67, so column 0 is on the right and the rails are centred.
            lineRendered.SetPosition(0, new Vector3(8f - (16f / (pathGame.width + 3)) * (i + 2), 5));
            lineRendered.SetPosition(1, new Vector3(8f - (16f / (pathGame.width + 3)) * (i + 2), -6));
        }

        for (int i = 0; i < pathGame.height; i++)
        {
            for (int j = 0; j < pathGame.width - 1; j++)
            {
                if (pathGame.path_data[i, j])
                {
                    GameObject path_object = new GameObject("Path_" + i.ToString() + "_" + j.ToString());
                    LineRenderer lineRenderer = path_object.AddComponent<LineRenderer>();
                    path_object.transform.parent = puzzle.transform;
                    lineRenderer.material = path_game_rail_side_material;
                    lineRenderer.textureMode = LineTextureMode.Stretch;
                    lineRenderer.useWorldSpace = false;
                    lineRenderer.positionCount = 2;
                    lineRenderer.widthMultiplier = 0.5f;
                    lineRenderer.sortingOrder = -5;
                    // A link in row i joins columns j and j + 1 at y = 3 - (i + 0.5) × 8 / height
                    // and overlaps each rail by 0.15. With height 4, row 0 sits at y = 2.
                    lineRenderer.SetPosition(0, new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 2) - 0.15f, 3f - (i + 0.5f) * (8f / pathGame.height)));
                    lineRenderer.SetPosition(1, new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 3) + 0.15f, 3f - (i + 0.5f) * (8f / pathGame.height)));

                    // Leaves are decoration; their random positions do not affect play.
                    if (Helpers.IsTrueWithChance(80))
                    {
                        GameObject path_seperator_object = new GameObject("LeafDivision_" + i + "_" + j);
                        path_seperator_object.transform.parent = puzzle.transform;
                        path_seperator_object.AddComponent<SpriteRenderer>().sprite = path_game_leaves[Helpers.GetRandomIndex(path_game_leaves.Length)];
                        path_seperator_object.GetComponent<SpriteRenderer>().sortingOrder = -20;
                        if (Helpers.IsTrueWithChance(50))
                        {
                            path_seperator_object.transform.position = new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 2), 5 - (i + 0.5f) * (10f / pathGame.height));
                        }

                        if (Helpers.IsTrueWithChance(75))
                        {
                            path_seperator_object.transform.position = new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 3), 5 - (i + 0.5f) * (10f / pathGame.height));
                            path_seperator_object.transform.localScale = new Vector3(-1, 1, 1);
                        }
                    }
                }
                else
                {
                    if ((j > 0 && !pathGame.path_data[i, j - 1]) || j == 0)
                    {
                        if (Helpers.IsTrueWithChance(30))
                        {
                            GameObject path_seperator_object = new GameObject("LeafEmpty_" + (j));
                            path_seperator_object.transform.parent = puzzle.transform;
                            path_seperator_object.transform.position = new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 2), 5 - (i + 0.5f) * (10f / pathGame.height));
                            path_seperator_object.AddComponent<SpriteRenderer>().sprite = path_game_leaves[Helpers.GetRandomIndex(path_game_leaves.Length)];
                            path_seperator_object.GetComponent<SpriteRenderer>().sortingOrder = -20;

                            if (Helpers.IsTrueWithChance(25))
                            {
                                path_seperator_object.transform.localScale = new Vector3(-1, 1, 1);
                            }
                        }
                    }

                    if (j == pathGame.width - 2)
                    {
                        if (!pathGame.path_data[i, j])
                        {
                            if (Helpers.IsTrueWithChance(30))
                            {
                                GameObject path_seperator_object = new GameObject("LeafExtra_" + (j));
                                path_seperator_object.transform.parent = puzzle.transform;
                                path_seperator_object.transform.position = new Vector3(8f - (16f / (pathGame.width + 3)) * (j + 3), 5 - (i + 0.5f) * (10f / pathGame.height));
                                path_seperator_object.AddComponent<SpriteRenderer>().sprite = path_game_leaves[Helpers.GetRandomIndex(path_game_leaves.Length)];
                                path_seperator_object.GetComponent<SpriteRenderer>().sortingOrder = -20;
                                if (Helpers.IsTrueWithChance(50))
                                {
                                    path_seperator_object.transform.localScale = new Vector3(-1, 1, 1);
                                }
                            }
                        }
                    }
                }
            }
        }


        current_trains = new List<TrainController>();
        // Each flagged column gets a train at its top, which works out the column it will reach
        // from the pathGame data.
        for (int i = 0; i < pathGame.width; i++)
        {
            if (pathGame.current_trains[i])
            {
                TrainController trainController = Instantiate(path_game_train_prefab, puzzle.transform).GetComponent<TrainController>();
                trainController.transform.localPosition = new Vector3(8f - (16f / (pathGame.width + 3)) * (i + 2), 5);
                trainController.current_pos = new Vector3(8f - (16f / (pathGame.width + 3)) * (i + 2), 4.5f, -1);
                trainController.startIndex = i;
                trainController.pathGame = pathGame;
                trainController.trailRenderer.enabled = false;
                trainController.trailRenderer.sortingOrder = 4;
                current_trains.Add(trainController);
                trainController.CalculateShouldGoTo();
                trainController.CreatePath();
            }
        }

        // Holes are added in column order, so list index i equals column i, which the click
        // handler compares with should_go_to.
        for (int i = 0; i < pathGame.width; i++)
        {
            GameObject hole_object = new GameObject("Hole");
            hole_object.transform.localPosition = new Vector3(8f - (16f / (pathGame.width + 3)) * (i + 2), -6);
            SpriteRenderer spriteRenderer = hole_object.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = path_game_button_sprite;
            spriteRenderer.sortingOrder = 2;
            hole_object.transform.parent = puzzle.transform;
            current_path_game_buttons.Add(hole_object.transform);
            path_game_button_is_hint_destroyed.Add(true);
        }

        current_train_count = pathGame.train_count;

        return puzzle;
    }

    /// <summary>
    /// Builds the operator choice for one equation. The scan walks back from position
    /// equation_string.Length in equation_with_answer to the last '+', '-', '/' or 'x'. That
    /// character decides which of the four buttons is the answer, and its index goes to
    /// AdjustEquation. An operator must exist before that point for the scan to stop.
    /// </summary>
    GameObject CreateMathGameObject(MathEquationGame mathEquationGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Math_Eq");
        current_math_buttons = new List<Transform>();

        string equation_with_answer = mathEquationGame.GetEquationWithAnswer();

        char operation_char = ' ';
        int operation_index = mathEquationGame.equation_string.Length;
        while (operation_char != '+' && operation_char != '-' && operation_char != '/' && operation_char != 'x')
        {
            operation_index--;
            operation_char = equation_with_answer[operation_index];
        }
        GameObject buttonGroup = Instantiate(math_buttons_prefab, puzzle.transform);
        MathGameButtonController mathGameButtonController = buttonGroup.GetComponent<MathGameButtonController>();
        current_math_game_button_controller = mathGameButtonController;
        mathGameButtonController.AdjustEquation(equation_with_answer, operation_index);
        GameObject plus_button = mathGameButtonController.plusButton;
        GameObject minus_button = mathGameButtonController.minusButton;
        GameObject mul_button = mathGameButtonController.mulButton;
        GameObject div_button = mathGameButtonController.divButton;

        current_math_buttons.Add(plus_button.transform);
        current_math_buttons.Add(minus_button.transform);
        current_math_buttons.Add(mul_button.transform);
        current_math_buttons.Add(div_button.transform);

        if (operation_char == '+')
        {
            current_math_answer_button = plus_button.transform;
        }
        else if (operation_char == '-')
        {
            current_math_answer_button = minus_button.transform;
        }
        else if (operation_char == 'x')
        {
            current_math_answer_button = mul_button.transform;
        }
        else if (operation_char == '/')
        {
            current_math_answer_button = div_button.transform;
        }
        
        return puzzle;
    }

    public GameObject card_prefab;

    /// <summary>
    /// Lays out card pairs. Up to 2 pairs use a 3 × 2 grid of slots, up to 4 a 3 × 4 grid and up to
    /// 8 a 4 × 4 grid, each slot with random jitter; more than 8 pairs returns an empty root. The
    /// slots are shuffled and card i takes slot i.
    /// </summary>
    GameObject CreateCardGameObject(CardGame cardGame)
    {
        GameObject puzzle = new GameObject("Puzzle_Card");

        List<Vector3> card_positions = new List<Vector3>();

        if (cardGame.card_count <= 2)
        {
            for (int i = 0; i < 3 * 2; i++)
            {
                // Slot i sits in column i % 3 and row i / 3, so slot 4 is at (0, -1.5) before
                // jitter.
                card_positions.Add(new Vector3(-3.5f + i % 3 * 3.5f, 3 - (i / 3) * 4.5f)
                    + new Vector3((UnityEngine.Random.value - 0.5f), (UnityEngine.Random.value - 0.5f) * 2));
            }
        }
        else if (cardGame.card_count <= 4)
        {
            for (int i = 0; i < 3 * 4; i++)
            {
                card_positions.Add(new Vector3(-3.5f + i % 3 * 3.5f, 4.5f - (i / 3) * 3.4f)
                    + new Vector3((UnityEngine.Random.value - 0.5f), (UnityEngine.Random.value - 0.5f) * 0.5f));
            }
        }
        else if (cardGame.card_count <= 8)
        {
            for (int i = 0; i < 4 * 4; i++)
            {
                card_positions.Add(new Vector3(-4 + i % 4 * 2.5f, 5 - (i / 4) * 3.4f)
                    + new Vector3((UnityEngine.Random.value - 0.5f) * 0.3f, (UnityEngine.Random.value - 0.5f)));
            }
        }
        else
        {
            return puzzle;
        }

        Helpers.RandomizeList(ref card_positions);

        current_cards.Clear();
        for (int i = 0; i < cardGame.card_count * 2; i++)
        {
            GameObject card = Instantiate(card_prefab, puzzle.transform, false);
            CardController cardController = card.gameObject.GetComponent<CardController>();
            cardController.position_to_go = card_positions[i];
            // Cards 2n and 2n + 1 share card_number n and a front sprite, which makes them a pair;
            // sprites repeat when there are more pairs than sprites.
            cardController.card_number = i / 2;
            cardController.card_back_sprite = card_back_sprite;
            cardController.card_front_sprite = card_sprites[(i / 2) % card_sprites.Count];
            cardController.SetHidden(true);
            cardController.Init();
            if (cardGame.card_count <= 2)
            {
                cardController.scale_multiplier = 0.9f;
            }
            else if (cardGame.card_count <= 4)
            {
                cardController.scale_multiplier = 0.85f;
            }
            else if (cardGame.card_count <= 8)
            {
                cardController.scale_multiplier = 0.8f;
            }
            current_cards.Add(cardController);
        }

        return puzzle;
    }

    public Sprite balance_base_sprite;
    public Sprite balance_holder_sprite;
    public Material balance_bar_material;

    /// <summary>
    /// Builds the asset's next balance puzzle and its answer buttons.
    /// </summary>
    GameObject CreateBalanceGameObject(BalanceGame balanceGame, int button_count)
    {
        GameObject puzzle = new GameObject("Puzzle_Balance");

        // All balance assets share balance_index, so it is wrapped to this asset's puzzle count
        // before use and again after advancing.
        balance_index %= balanceGame.balance_puzzle_datas.Count;
        BalancePuzzleData balancePuzzleData = balanceGame.GetBalancePuzzle(balance_index);
        balance_index++;
        balance_index %= balanceGame.balance_puzzle_datas.Count;

        current_balances.Clear();
        for (int i = 0; i < balancePuzzleData.balance_count; i++)
        {
            Balance current_balance = balancePuzzleData.balances[i];
            int balance_status = current_balance.status;
            GameObject current_puzzle = new GameObject("BalanceBase_" + i);
            current_puzzle.transform.parent = puzzle.transform;
            GameObject base_object = new GameObject("BalanceBase");
            base_object.transform.localScale = Vector3.one * balance_scale[balancePuzzleData.balance_count-1] * 0.6f;
            base_object.transform.parent = current_puzzle.transform;
            BalanceController balanceController = current_puzzle.AddComponent<BalanceController>();
            balanceController.balance_status = balance_status;
            balanceController.bar_material = balance_bar_material;
            current_balances.Add(balanceController);
            SpriteRenderer current_balance_image = base_object.AddComponent<SpriteRenderer>();
            current_balance_image.sprite = balance_base_sprite;
            current_puzzle.transform.localPosition = balance_positions[balancePuzzleData.balance_count-1][i];
            balanceController.distance_between_sacks_scale = balance_scale[balancePuzzleData.balance_count - 1];
            GameObject left_sack_object = new GameObject("LeftSack");
            balanceController.left_sack = left_sack_object;
            SpriteRenderer left_sack_image = left_sack_object.AddComponent<SpriteRenderer>();
            left_sack_image.sprite = balance_holder_sprite;
            left_sack_image.sortingOrder = 10;
            left_sack_object.transform.parent = current_puzzle.transform;
            left_sack_object.transform.localPosition = Vector3.left * 1.5f;
            left_sack_object.transform.localScale = Vector3.one * balance_scale[balancePuzzleData.balance_count - 1];
            for (int j = 0; j < current_balance.left_sack_count; j++)
            {
                GameObject left_sack_item = new GameObject("BalanceItem_" + j);
                left_sack_item.transform.parent = left_sack_object.transform;
                left_sack_item.transform.localPosition = balance_item_positions[current_balance.left_sack_count - 1][j];
                SpriteRenderer item_image = left_sack_item.AddComponent<SpriteRenderer>();
                item_image.sortingOrder = -j;
                // Item ids start at 1, hence the - 1 before the shuffled lookup.
                item_image.sprite = balance_item_sprites[item_sprite_indexes[current_balance.left_sack[j] - 1]];
                left_sack_item.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }

            GameObject right_sack_object = new GameObject("RightSack");
            balanceController.right_sack = right_sack_object;
            SpriteRenderer right_sack_image = right_sack_object.AddComponent<SpriteRenderer>();
            right_sack_image.sprite = balance_holder_sprite;
            right_sack_image.sortingOrder = 10;
            right_sack_object.transform.parent = current_puzzle.transform;
            right_sack_object.transform.localPosition = Vector3.right * 1.5f;
            right_sack_object.transform.localScale = Vector3.one * balance_scale[balancePuzzleData.balance_count - 1];
            for (int j = 0; j < current_balance.right_sack_count; j++)
            {
                GameObject right_sack_item = new GameObject("BalanceItem_" + j);
                right_sack_item.transform.parent = right_sack_object.transform;
                right_sack_item.transform.localPosition = balance_item_positions[current_balance.right_sack_count - 1][j];
                SpriteRenderer item_image = right_sack_item.AddComponent<SpriteRenderer>();
                item_image.sortingOrder = -j;
                item_image.sprite = balance_item_sprites[item_sprite_indexes[current_balance.right_sack[j] - 1]];
                right_sack_item.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
        }
        // The answer id minus one picks the same shuffled slot the balance items use, so the
        // answer button shows the framed version of the matching item.
        current_buttons = CreateButtonGameObject(button_count, balancePuzzleData.answer - 1, puzzle);
        return puzzle;
    }

    /// <summary>
    /// Swaps the destinations of two random cards. When both picks are the same, the call returns
    /// without swapping, so a scheduled swap may have no effect.
    /// </summary>
    private void SwapWithRandomCard()
    {
        if (current_level_type != GameType.CARD || current_cards.Count == 0)
        {
            return;
        }

        int first_card_index = UnityEngine.Random.Range(0, current_cards.Count) % current_cards.Count;
        int second_card_index = UnityEngine.Random.Range(0, current_cards.Count) % current_cards.Count;

        if (first_card_index == second_card_index)
        {
            return;
        }

        CardController firstCardController = current_cards[first_card_index].GetComponent<CardController>();
        CardController secondCardController = current_cards[second_card_index].GetComponent<CardController>();

        Vector3 position_to_go = firstCardController.position_to_go;

        firstCardController.position_to_go = secondCardController.position_to_go;
        secondCardController.position_to_go = position_to_go;
    }

    /// <summary>
    /// Creates button_count buttons (1 to 8) and marks one as the answer. It then shuffles them and
    /// places them by the layout for that count. The answer button shows
    /// framed_item_sprites[item_sprite_indexes[answer]]; the others show the slot of their own
    /// creation index i.
    /// </summary>
    public List<GameObject> CreateButtonGameObject(int button_count, int answer, GameObject puzzle, bool shuffle = true)
    {
        List<GameObject> object_list = new List<GameObject>();
        bool is_answer_added = false;

        for (int i = 0; i < button_count; i++)
        {
            GameObject button = new GameObject("Button");
            SpriteRenderer image = button.AddComponent<SpriteRenderer>();
            image.sprite = generic_button_sprite;
            button.transform.parent = puzzle.transform;

            // If answer is outside 0 to button_count - 1, the last button becomes the answer. With
            // 3 buttons and answer 5, button 2 is marked and shows slot 5, while buttons 0 and 1
            // show slots 0 and 1.
            if (i == answer || (!is_answer_added && i == button_count - 1))
            {
                //Answer Button
                GameObject answer_button_object = new GameObject("AnswerButton");
                answer_button_object.transform.parent = button.transform;
                SpriteRenderer answer_button_object_image = answer_button_object.AddComponent<SpriteRenderer>();
                answer_button_object_image.sprite = framed_item_sprites[item_sprite_indexes[answer]];
                ButtonController current_buttonController = button.AddComponent<ButtonController>();
                current_buttonController.is_answer = true;
                current_buttonController.index = i;
                answer_button_object.transform.localPosition = Vector3.back;
                answer_button_object.transform.localScale = Vector3.one * 0.7f;
                object_list.Add(button);
                is_answer_added = true;
            }
            else
            {
                GameObject selection_button_object = new GameObject("SelectionButton");
                selection_button_object.transform.parent = button.transform;
                SpriteRenderer selection_button_object_image = selection_button_object.AddComponent<SpriteRenderer>();
                selection_button_object_image.sprite = framed_item_sprites[item_sprite_indexes[i]];
                ButtonController current_buttonController = button.AddComponent<ButtonController>();
                current_buttonController.is_answer = false;
                current_buttonController.index = i;
                selection_button_object.transform.localPosition = Vector3.back;
                selection_button_object.transform.localScale = Vector3.one * 0.7f;
                object_list.Add(button);
            }
            button.transform.localScale = Vector3.one * 0.6f;
        }

        object_list = Helpers.RandomizeList(ref object_list);

        for (int i = 0; i < button_count; i++)
        {
            // Positions are assigned after the shuffle, so the answer's place on screen is random
            // while ButtonController.index keeps the creation order.
            object_list[i].transform.localPosition = button_positions[button_count - 1][i];
        }

        return object_list;
    }

    /// <summary>
    /// Checks a submitted number against the cube answer; Update's CUBES switch acts on state 3 or
    /// 4 on the next frame.
    /// </summary>
    public void OnNumpadEnter(int res)
    {
        switch (current_level_type)
        {
            case GameType.CUBES:
                if (current_cube_level.answer == res)
                {
                    game_state = 3;
                }
                else
                {
                    game_state = 4;
                }
                break;
        }
    }
    /// <summary>
    /// Checks digits as they are typed. Before the full length, the newest digit is compared with
    /// the answer's digit at the same position (48 is the code of '0'), and a mismatch fails at
    /// once. At full length the whole number decides. With an answer of 127, typing 1 passes and
    /// then 5 fails.
    /// </summary>
    public void OnNumpadInput(int input, int length, int last_input)
    {
        switch (current_level_type)
        {
            case GameType.CUBES:
                string answer_string = current_cube_level.answer.ToString();
                if (answer_string.Length == length)
                {
                    if (current_cube_level.answer == input)
                    {
                        game_state = 3;
                    }
                    else
                    {
                        game_state = 4;
                    }
                }
                else
                {
                    if (answer_string[length - 1] - 48 != last_input)
                    {
                        game_state = 4;
                    }
                }
                break;
        }
    }
}
