/*
 * Runs a side-scrolling sum puzzle in which a fly collects numbers until their total matches a
 * target. OnEnable fills object pools from the children of several roots and subscribes to fly,
 * container and GameController events; OnDisable removes those subscriptions. CreatePuzzle either
 * starts the looping tutorial coroutine or picks a target and speed from levelParams. On the first
 * non-tutorial call it also lays out the scrolling containers, which are then recycled one at a
 * time as each is disposed. Each collected number is tweened to the sum display and then added to
 * the total, and a match or an overshoot raises the answer events and OnNextPuzzleRequest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Firebase.Database;

public class FireflyController : MonoBehaviour
{
    /// <summary>
    /// Current scroll speed. CreatePuzzle overwrites it with the level's value, and it is reapplied
    /// when the game unpauses or the fly starts moving.
    /// </summary>
    [SerializeField]
    private float levelRunningSpeed = 2;

    #region varibles

    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public event Action OnRightAnswer = delegate { };
    public event Action OnWrongAnswer = delegate { };
    public event Action<bool> OnNextPuzzleRequest = delegate { };
    public event Action OnControllerDestroyed = delegate { };

    [SerializeField]
    private FireflyFly fly;
    [SerializeField]
    private Transform numberRoot;
    [SerializeField]
    private Transform obstacleRoot;
    [SerializeField]
    private Transform fakeNumRoot;
    [SerializeField]
    private Transform tutoNumRoot;
    [SerializeField]
    private FireflyParalaxer tree;
    [SerializeField]
    private FireflyParalaxer mountain;
    [SerializeField]
    private Transform inGameCanvas;
    [SerializeField]
    private GameObject tutorialHand;

    [SerializeField] private Transform containersRoot;
    [SerializeField] private Transform onlyNumScenariosRoot;
    [SerializeField] private Transform onlyObstScenariosRoot;
    [SerializeField] private Transform mixScenariosRoot;

    private List<FireflyNumber> tutoNumbers = new List<FireflyNumber>();
    /// <summary>
    /// Pooled copies used only for the collect animation. OnEnable flags them as tutorial numbers
    /// and turns their colliders off so the fly cannot collect them again.
    /// </summary>
    private List<FireflyNumber> fakeNumbers = new List<FireflyNumber>();
    /// <summary>
    /// Kept in left-to-right order: the disposed front container is moved to the end of the list by
    /// Item_OnDispose.
    /// </summary>
    private List<FireflyContainer> containers = new List<FireflyContainer>();
    [SerializeField] private Collider2D tutorialFakeInputCol;
    private List<FireflyScenario> onlyNumScenarios = new List<FireflyScenario>();
    private List<FireflyScenario> onlyObstScenarios = new List<FireflyScenario>();
    private List<FireflyScenario> mixScenarios = new List<FireflyScenario>();


    private float maxTimeBetweenSpawnNum = 2;
    private float minTimeBetweenSpawnNum = 1.5f;
    private List<FireflyNumber> numbers = new List<FireflyNumber>();
    private List<FireflyObstacle> obstacles = new List<FireflyObstacle>();
    /// <summary>
    /// Indexed directly by gameDifficultyLevel in CreatePuzzle, so valid levels are 0 to 9. Levels
    /// 0 to 2 have no obstacles, and none of the entries enable moving up-down obstacles.
    /// </summary>
    private List<LevelParams> levelParams = new List<LevelParams>() { 
        new LevelParams(10,2.7f,false,false),
        new LevelParams(15,2.8f,false,false),
        new LevelParams(20,2.9f,false,false),
        new LevelParams(20,3.0f,true,false),
        new LevelParams(25,3.1f,true,false),
        new LevelParams(30,3.2f,true,false),
        new LevelParams(35,3.3f,true,false),
        new LevelParams(40,3.4f,true,false),
        new LevelParams(45,3.5f,true,false),
        new LevelParams(50,3.6f,true,false)};
    [SerializeField] private Slider slider;
    [SerializeField] private Text targetText;
    [SerializeField] private Text sumText;
    [SerializeField]
    private Image wrongLight;
    [SerializeField]
    private Image rightLight;
    [SerializeField]
    private GameObject stars;
    private int target;
    private int currentSum;
    private float canvasOriginalYPos;
    private Vector2 spawnPoint;
    private bool isLevelRunning;
    /// <summary>
    /// Round-robin cursor into fakeNumbers, advanced and wrapped on each collected number.
    /// </summary>
    private int fakeNumListIndex;
    private bool levelHasObstacle;
    private bool levelHasMoveUpDownObst;
    private bool isPaused;
    /// <summary>
    /// True until the first non-tutorial CreatePuzzle call has laid out the containers. It is reset
    /// in OnEnable.
    /// </summary>
    private bool isFirstHand;
    /// <summary>
    /// Set after an obstacle-only or mix scenario. GetRandomScenario uses it to stop two
    /// obstacle-only scenarios from coming one after another.
    /// </summary>
    private bool isLastScenarioObst = false;
    #endregion
    #region unity_loops
    private float spawnTimer;
    bool isLastOneObstacle;
    int numbersIndex;
    int obstacleIndex;
    private bool isTutorial;
    /// <summary>
    /// Non-null while the tutorial loop runs. CreatePuzzle uses it both to avoid starting a second
    /// loop and to know it must undo the tutorial setup.
    /// </summary>
    Coroutine tutorialRoutine;
    /// <summary>
    /// Pool lists are cleared before they are refilled, so enabling the component again does not
    /// add duplicates. Every pooled child starts out inactive.
    /// </summary>
    private void OnEnable()
    {
        print("on enable");
        GameController.OnGameCompleted += GameController_OnGameCompleted;
        // Makes the next non-tutorial CreatePuzzle call rebuild the container layout.
        isFirstHand = true;
        GameController.OnGamePauseStateChanged += GameController_OnGamePauseStateChanged;
        numbers.Clear();
        for (int i = 0; i < numberRoot.childCount; i++)
        {
            numbers.Add(numberRoot.GetChild(i).GetComponent<FireflyNumber>());
            numbers[i].gameObject.SetActive(false);
        }

        obstacles.Clear();
        for (int i = 0; i < obstacleRoot.childCount; i++)
        {
            obstacles.Add(obstacleRoot.GetChild(i).GetComponent<FireflyObstacle>());
            obstacles[i].gameObject.SetActive(false);
        }
        SetCurrentSum(0);

        spawnTimer = UnityEngine.Random.Range(minTimeBetweenSpawnNum, maxTimeBetweenSpawnNum);
        fly.OnGetNumber += Fly_OnGetNumber;
        fly.OnFlyDie += Fly_OnFlyDie;
        fly.OnMovingStateChange += Fly_OnMovingStateChange;
        spawnPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0)) + Vector3.right * 3;

        spawnTimer = 2;

        fly.ResetFly();
        SetLevelRunningState(false);
        tutorialFakeInputCol.enabled = false;

        rightLight.gameObject.SetActive(false);
        wrongLight.gameObject.SetActive(false);
        stars.SetActive(false);
        fakeNumbers.Clear();
        for (int i = 0; i < fakeNumRoot.childCount; i++)
        {
            fakeNumbers.Add(fakeNumRoot.GetChild(i).GetComponent<FireflyNumber>());
            fakeNumbers[i].gameObject.SetActive(false);
            fakeNumbers[i].IsTutorial = true;
            fakeNumbers[i].ColliderState(false);
        }
        tutoNumbers.Clear();
        for (int i = 0; i < tutoNumRoot.childCount; i++)
        {
            tutoNumbers.Add(tutoNumRoot.GetChild(i).GetComponent<FireflyNumber>());
            tutoNumbers[i].gameObject.SetActive(false);
        }

        // Stored so the tutorial can lower the canvas by 3.2 and CreatePuzzle can later move it
        // back.
        canvasOriginalYPos = inGameCanvas.transform.position.y;
        tutorialHand.gameObject.SetActive(false);


        InitContainers();
        InitScenarios();
        UpdateLevelDifficultiesFromServer();
    }

    /// <summary>
    /// Lets listeners drop their references when the controller is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        OnControllerDestroyed();
    }

    /// <summary>
    /// Collects every child of containersRoot as a container and hides it.
    /// InitFirstPositionContainers activates them later.
    /// </summary>
    private void InitContainers()
    {
        containersRoot.gameObject.SetActive(true);
        containers.Clear();
        foreach (Transform item in containersRoot)
        {
            containers.Add(item.GetComponent<FireflyContainer>());
            item.gameObject.SetActive(false);
        }

        foreach (FireflyContainer item in containers)
        {
            item.OnDispose += Item_OnDispose;
            item.OnRegenerateMyNumRequest += Item_OnRegenerateMyNumRequest;
        }

    }

    /// <summary>
    /// Places the containers in a chain that starts one unit past the right screen edge at y = 0.
    /// It needs target to be set, because GenerateNum reads it.
    /// </summary>
    private void InitFirstPositionContainers()
    {
        Vector3 leftFirst = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        leftFirst.y = 0;
        leftFirst.x++;

        // The first container always gets a numbers-only scenario, so the player never starts
        // against an obstacle.
        FireflyScenario tempscenario = GetInactiveNumScenario();
        tempscenario.SetNumbers(GenerateNum());
        containers[0].SetMyResponsblt(tempscenario);
        containers[0].Reposition(leftFirst, tempscenario.width);
        containers[0].gameObject.SetActive(true);
        for (int i = 1; i < containers.Count; i++)
        {
            tempscenario = GetRandomScenario();
            tempscenario.SetNumbers(GenerateNum());
            // Each container is placed half of the previous container's width to the right of that
            // container's position. The width is read after the previous Reposition call.
            Vector2 pos = containers[i - 1].transform.position + Vector3.right * (containers[i - 1].width / 2);
            containers[i].SetMyResponsblt(tempscenario);
            containers[i].Reposition(pos, tempscenario.width);
            containers[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Without obstacles, this always returns a numbers-only scenario. With obstacles, a roll of 0,
    /// 1 or 2 picks numbers-only, obstacle-only or mix. A roll of 1 falls back to numbers-only when
    /// the previous pick was an obstacle or mix scenario.
    /// </summary>
    private FireflyScenario GetRandomScenario()
    {
        FireflyScenario tempscenario = null;

        if (levelHasObstacle)
        {
            int randomness = UnityEngine.Random.Range(0, 3);
            if (randomness == 0)
            {
                tempscenario = GetInactiveNumScenario();
                isLastScenarioObst = false;
            }
            else if (randomness == 1)
            {
                if (isLastScenarioObst)
                {
                    tempscenario = GetInactiveNumScenario();
                    isLastScenarioObst = false;
                }
                else
                {
                    tempscenario = GetInactiveObstScenario();
                    isLastScenarioObst = true;
                }
            }
            else
            {
                // A mix scenario also counts as an obstacle, so a following roll of 1 gives
                // numbers-only instead of obstacle-only.
                tempscenario = GetInactiveMixScenario();
                isLastScenarioObst = true;
            }
        }
        else
        {
            tempscenario = GetInactiveNumScenario();
            isLastScenarioObst = false;
        }

        return tempscenario;
    }

    /// <summary>
    /// Recycles a container that has scrolled away. It gets a fresh scenario and numbers and is
    /// placed after the current last container. RemoveAt(0) drops the front entry without searching
    /// for container, so this relies on the disposing container being the front one.
    /// </summary>
    private void Item_OnDispose(FireflyContainer container)
    {
        FireflyScenario tempscenario = GetRandomScenario();
        tempscenario.SetNumbers(GenerateNum());
        // The new scenario is left inactive here. Scenario pools treat inactive objects as free,
        // so it stays eligible to be picked.
        tempscenario.gameObject.SetActive(false);
        container.SetMyResponsblt(tempscenario);
        container.Reposition(containers[containers.Count - 1].transform.position + Vector3.right * (containers[containers.Count - 1].width / 2), tempscenario.width);

        containers.RemoveAt(0);
        containers.Add(container);
    }

    /// <summary>
    /// Gives a container new numbers based on the current target and sum.
    /// </summary>
    private void Item_OnRegenerateMyNumRequest(FireflyContainer container)
    {
        container.RegenerateMyNum(GenerateNum());
    }

    /// <summary>
    /// Returns two different numbers. The first is between 1 and the smaller of the remaining
    /// amount (target minus currentSum) and a threshold. Example: target 20 with sum 0 gives a
    /// threshold of 10, so the first number is 1 to 10.
    /// </summary>
    private List<int> GenerateNum()
    {
        List<int> nums = new List<int>();

        int maximum = target - currentSum;
        int maxThreshold = 7;
        // The threshold is 7 for targets up to 10 and half the target (integer division) above
        // that. For example, target 15 gives 7.
        if (target > 10)
        {
            maxThreshold = target / 2;
        }
        int firstNum = 100;
        // The first number starts at 100 so the loop runs at least once. The loop keeps redrawing
        // from 1 to maximum until the draw is at or below the threshold.
        while (firstNum > maxThreshold)
        {
            firstNum = UnityEngine.Random.Range(1, maximum + 1);
        }
        if (firstNum < 0)
        {
            firstNum = Mathf.Abs(maximum);
        }
        if (firstNum == 0)
        {
            firstNum = 1;
        }

        // Draws from 1 to firstNum + 2. A draw equal to firstNum is bumped up by one. Example:
        // firstNum 4 and a draw of 4 gives 5.
        int secondNum = UnityEngine.Random.Range(1, firstNum + 3);
        if (secondNum == firstNum)
        {
            secondNum++;
        }

        nums.Add(firstNum);
        nums.Add(secondNum);

        return nums;
    }

    /// <summary>
    /// Activates the three scenario roots and collects their children into pools. Each scenario is
    /// hidden, and a hidden scenario counts as free for the GetInactive methods.
    /// </summary>
    private void InitScenarios()
    {
        onlyNumScenariosRoot.gameObject.SetActive(true);
        onlyObstScenariosRoot.gameObject.SetActive(true);
        mixScenariosRoot.gameObject.SetActive(true);
        onlyNumScenarios.Clear();
        onlyObstScenarios.Clear();
        mixScenarios.Clear();
        for (int i = 0; i < onlyNumScenariosRoot.childCount; i++)
        {
            onlyNumScenarios.Add(onlyNumScenariosRoot.GetChild(i).GetComponent<FireflyScenario>());
            onlyNumScenarios[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < onlyObstScenariosRoot.childCount; i++)
        {
            onlyObstScenarios.Add(onlyObstScenariosRoot.GetChild(i).GetComponent<FireflyScenario>());
            onlyObstScenarios[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < mixScenariosRoot.childCount; i++)
        {
            mixScenarios.Add(mixScenariosRoot.GetChild(i).GetComponent<FireflyScenario>());
            mixScenarios[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks a random scenario from this pool that is not active in the hierarchy. If every
    /// scenario is active, it logs an error, and indexing the empty list then throws.
    /// </summary>
    private FireflyScenario GetInactiveNumScenario()
    {
        List<FireflyScenario> inactives = new List<FireflyScenario>();
        foreach (FireflyScenario item in onlyNumScenarios)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                inactives.Add(item.GetComponent<FireflyScenario>());
            }
        }
        if (inactives.Count == 0)
        {
            Debug.LogError("not enuogh num scenario obj");
        }
        return inactives[UnityEngine.Random.Range(0, inactives.Count)];
    }

    private FireflyScenario GetInactiveObstScenario()
    {
        List<FireflyScenario> inactives = new List<FireflyScenario>();
        foreach (FireflyScenario item in onlyObstScenarios)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                inactives.Add(item.GetComponent<FireflyScenario>());
            }
        }
        if (inactives.Count == 0)
        {
            Debug.LogError("not enuogh obst scenario obj");
        }

        return inactives[UnityEngine.Random.Range(0, inactives.Count)];
    }

    private FireflyScenario GetInactiveMixScenario()
    {
        List<FireflyScenario> inactives = new List<FireflyScenario>();
        foreach (FireflyScenario item in mixScenarios)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                inactives.Add(item.GetComponent<FireflyScenario>());
            }
        }
        if (inactives.Count == 0)
        {
            Debug.LogError("not enuogh mix scenario obj");
        }

        return inactives[UnityEngine.Random.Range(0, inactives.Count)];
    }
    #endregion
    /// <summary>
    /// A state of true means paused: the level stops and the fly's physics simulation is switched
    /// off. Unpausing restarts the level, reapplies the stored speed and turns physics back on.
    /// </summary>
    private void GameController_OnGamePauseStateChanged(bool state)
    {
        print(" pause state " + state);
        SetLevelRunningState(!state);
        if (state)
        {
            fly.Rigidbody2D.simulated = false;
        }
        else
        {
            ChangeLevelRunningSpeed(levelRunningSpeed);
            fly.Rigidbody2D.simulated = true;
        }
    }


    /// <summary>
    /// Waits 0.2 seconds, then sets the fly's physics simulation to the opposite of state.
    /// </summary>
    IEnumerator StateChangeDelay(bool state)
    {
        yield return new WaitForSeconds(.2f);
        fly.Rigidbody2D.simulated = !state;
    }

    /// <summary>
    /// The speed is applied to both parallax layers and to each container currently in the list.
    /// </summary>
    private void ChangeLevelRunningSpeed(float value)
    {
        tree.MoveSpeed = value;
        mountain.MoveSpeed = value;

        foreach (var item in containers)
        {
            item.MoveSpeed = value;
        }
    }

    /// <summary>
    /// Removes every subscription made in OnEnable and InitContainers, for the containers currently
    /// in the list.
    /// </summary>
    private void OnDisable()
    {

        GameController.OnGameCompleted -= GameController_OnGameCompleted;
        fly.OnGetNumber -= Fly_OnGetNumber;
        fly.OnFlyDie -= Fly_OnFlyDie;
        fly.OnMovingStateChange -= Fly_OnMovingStateChange;
        GameController.OnGamePauseStateChanged -= GameController_OnGamePauseStateChanged;


        foreach (FireflyContainer item in containers)
        {
            item.OnDispose -= Item_OnDispose;
            item.OnRegenerateMyNumRequest -= Item_OnRegenerateMyNumRequest;
        }
    }

    struct LevelParams
    {
       public int maxTarget;
        public float levelRunningSpeed;
        public bool haveObstacle;
        public bool hasMovinggUpDowmObstacle;

        public LevelParams(int maxTarget, float levelRunningSpeed, bool haveObstacle,bool hasMovinggUpDowmObstacle=false)
        {
            this.levelRunningSpeed = levelRunningSpeed;
            this.maxTarget = maxTarget;
            this.haveObstacle = haveObstacle;
            this.hasMovinggUpDowmObstacle = hasMovinggUpDowmObstacle;
        }
    }
    #region data_handler
    /// <summary>
    /// With tutorial set, starts the tutorial loop once. Otherwise it undoes any running tutorial,
    /// draws a target and applies the level's settings. The target is drawn from minim up to
    /// maxTarget - 1, and minim is maxTarget - 3 when the sum is zero. Example: level 0 gives a
    /// target of 7 to 9.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        isTutorial = _isTutorial;
        if (_isTutorial)
        {
            if (tutorialRoutine == null)
            {
                tutorialRoutine = StartCoroutine(TutorialRoutine());
            }
        }
        else
        {
            // Undoes everything TutorialRoutine set up: the number roots, the fly's tutorial mode,
            // the fake input collider, the sum, the canvas height and the hand.
            if (tutorialRoutine != null)
            {
                SetParalaxerMovingState(false);
                numberRoot.gameObject.SetActive(true);
                tutoNumRoot.gameObject.SetActive(false);
                fly.PlayingTutorialState(false);
                tutorialFakeInputCol.enabled = false;
                fly.ResetFly();
                SetCurrentSum(0);
                StopCoroutine(tutorialRoutine);
                tutorialRoutine = null;
                inGameCanvas.position = new Vector2(inGameCanvas.position.x, canvasOriginalYPos);
                tutorialHand.SetActive(false);
            }

            // When the sum is not zero, the current sum is the lower bound. For example, a sum of
            // 12 at maxTarget 15 gives a target of 12 to 14.
            int minim = (currentSum == 0) ? levelParams[gameDifficultyLevel].maxTarget - 3 : currentSum;
            int tmpTarget = UnityEngine.Random.Range(minim, levelParams[gameDifficultyLevel].maxTarget);
            levelHasObstacle = levelParams[gameDifficultyLevel].haveObstacle;
            levelHasMoveUpDownObst = levelParams[gameDifficultyLevel].hasMovinggUpDowmObstacle;
            SetTarget(tmpTarget);
            ChangeLevelRunningSpeed(levelParams[gameDifficultyLevel].levelRunningSpeed);
            this.levelRunningSpeed = levelParams[gameDifficultyLevel].levelRunningSpeed;

            // The containers are laid out only here and after the fly dies, so later puzzles reuse
            // the containers already scrolling.
            if (isFirstHand)
            {
                isFirstHand = false;
                InitFirstPositionContainers();
            }
        }
    }


    private void UpdateLevelDifficultiesFromServer()
    {


    }


    #endregion

    /// <summary>
    /// Runs until CreatePuzzle stops it. It lowers the canvas, sets target 8 and gives the two
    /// tutorial numbers the values 3 and 5, so collecting both reaches the target exactly.
    /// </summary>
    IEnumerator TutorialRoutine()
    {
        tutorialHand.SetActive(true);
        numberRoot.gameObject.SetActive(false);
        tutoNumRoot.gameObject.SetActive(true);
        ChangeLevelRunningSpeed(2);
        float tutorialYLevel = canvasOriginalYPos - 3.2f;
        inGameCanvas.position = new Vector2(inGameCanvas.position.x, tutorialYLevel);
        SetTarget(8);
        tutoNumbers[0].MyValue = 3;
        tutoNumbers[1].MyValue = 5;
        tutoNumbers[0].IsTutorial = true;
        tutoNumbers[1].IsTutorial = true;
        // The fly receives fake input and physics is switched on half a second after setup. The
        // fake input collider is enabled half a second later.
        yield return new WaitForSeconds(.5f);
        fly.FakeInput();
        SetParalaxerMovingState(true);
        fly.Rigidbody2D.simulated = true;
        fly.PlayingTutorialState(true);
        yield return new WaitForSeconds(.5f);
        tutorialFakeInputCol.enabled = true;
        int index = 0;
        Vector2 spawnPointTut = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0)) + Vector3.right * 3 + Vector3.up * 1.5f;
        // Alternates between the first two tutorial numbers, so tutoNumbers needs at least two
        // entries. Every 5 seconds one number appears 3 units past the right screen edge and 1.5
        // units up, then tweens to x = 0 over 8 seconds.
        while (true)
        {
            tutoNumbers[index].gameObject.SetActive(true);
            tutoNumbers[index].transform.position = spawnPointTut;

            tutoNumbers[index].transform.DOMove(new Vector3(0, spawnPointTut.y, 0), 8);
            index++;
            index %= 2;
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Queues two identical tap steps at (0, -3), each with a looping click animation that waits
    /// for a click, and hands them to TutorialHandController.
    /// </summary>
    private void SetTutorialHand()
    {
        Queue<TutorialHandClass> tutorialHandTapPositions = new Queue<TutorialHandClass>();
        for (int i = 0; i < 2; i++)
        {
            TutorialHandClass temp = new TutorialHandClass();
            temp.postition = Vector2.down * 3;
            temp.isRequireClickAnimation = true;
            temp.isWaitingClickAction = true;
            temp.isClickAnimationRequireLoop = true;
            tutorialHandTapPositions.Enqueue(temp);
        }
        TutorialHandController.Instance.AnimateHandToPositions(tutorialHandTapPositions, true, false);
    }


    private void Update()
    {
    }

    #region event_handle
    /// <summary>
    /// The level scrolls only while the fly is moving, and the stored speed is reapplied whenever
    /// the fly starts moving again.
    /// </summary>
    private void Fly_OnMovingStateChange(bool isMoving)
    {
        SetLevelRunningState(isMoving);
        if (isMoving)
        {
            ChangeLevelRunningSpeed(levelRunningSpeed);
        }
        else
        {

        }
    }

    /// <summary>
    /// Counts as a wrong answer and rebuilds the run from scratch: the fly, the sum and the
    /// containers are reset, and the containers are laid out again.
    /// </summary>
    private void Fly_OnFlyDie()
    {
        OnWrongAnswer();

        // The request is raised 0.2 seconds later, so it arrives after the reset steps below have
        // already run.
        StartCoroutine(CallNextLevelWithDelay(true));
        SetLevelRunningState(false);
        fly.ResetFly();
        SetCurrentSum(0);
        ResetContainers();
        InitFirstPositionContainers();
    }

    private void ResetContainers()
    {
        for (int i = 0; i < containers.Count; i++)
        {
            containers[i].ResetContainer();
        }
    }

    /// <summary>
    /// Shows the next pooled fake number at the pickup point and tweens it to the sum text over 0.1
    /// seconds before the value is counted.
    /// </summary>
    private void Fly_OnGetNumber(int val, Vector2 pos)
    {
        fakeNumbers[fakeNumListIndex].gameObject.SetActive(true);
        fakeNumbers[fakeNumListIndex].transform.position = pos;
        fakeNumbers[fakeNumListIndex].transform.localScale = Vector3.one;
        fakeNumbers[fakeNumListIndex].MyValue = val;
        // The index is copied so the callback uses this number's slot, not the cursor advanced
        // below. With three fake numbers, the slots go 0, 1, 2, 0.
        int currentFakeNumIndex = fakeNumListIndex;
        fakeNumbers[fakeNumListIndex].transform.DOMove(sumText.transform.position, .1f).OnComplete(() =>
        {
            GetNumberCalculation(val, currentFakeNumIndex);
        });

        fakeNumListIndex++;
        fakeNumListIndex %= fakeNumbers.Count;
    }

    /// <summary>
    /// Outside the tutorial, a value that lands while the level is stopped is ignored. This covers
    /// pausing or dying during the 0.1-second tween.
    /// </summary>
    private void GetNumberCalculation(int val, int fakeNumIndex)
    {
        fakeNumbers[fakeNumIndex].gameObject.SetActive(false);

        if (!isTutorial && !isLevelRunning)
        {
            return;
        }
        currentSum += val;
        SetCurrentSum(currentSum);

        // Matching the target wins and going over loses. Below the target nothing happens. Example
        // with target 8: 3 then 5 gives 8 and wins, while 5 then 5 gives 10 and loses.
        if (currentSum == target)
        {
            StartCoroutine(RightAnswerRoutine());
        }
        else if (currentSum < target)
        {

        }
        else if (currentSum > target)
        {
            StartCoroutine(WrongAnswerRoutine());
        }
    }

    /// <summary>
    /// Flashes the success visuals for 0.1 seconds. The sum is reset before the request, so a
    /// CreatePuzzle call made in response sees a sum of zero.
    /// </summary>
    private IEnumerator RightAnswerRoutine()
    {
        RightAnswer();
        rightLight.gameObject.SetActive(true);
        targetText.gameObject.SetActive(false);
        sumText.gameObject.SetActive(false);
        stars.SetActive(true);

        yield return new WaitForSeconds(.1f);

        stars.SetActive(false);
        rightLight.gameObject.SetActive(false);
        targetText.gameObject.SetActive(true);
        sumText.gameObject.SetActive(true);
        SetCurrentSum(0);
        OnNextPuzzleRequest(false);
    }


    /// <summary>
    /// Whitens the texts, hides them after 0.1 seconds and restores them after another 0.1 seconds.
    /// Both texts go back to the colour captured from targetText. Then the sum is reset and a retry
    /// is requested with true.
    /// </summary>
    private IEnumerator WrongAnswerRoutine()
    {
        WrongAnswer();
        Color textOriginalColor = targetText.color;
        wrongLight.gameObject.SetActive(true);
        targetText.color = Color.white;
        sumText.color = Color.white;
        yield return new WaitForSeconds(.1f);
        targetText.gameObject.SetActive(false);
        sumText.gameObject.SetActive(false);
        yield return new WaitForSeconds(.1f);
        targetText.color = textOriginalColor;
        sumText.color = textOriginalColor;

        wrongLight.gameObject.SetActive(false);
        targetText.gameObject.SetActive(true);
        sumText.gameObject.SetActive(true);
        SetCurrentSum(0);
        OnNextPuzzleRequest(true);
    }


    #endregion
    #region function
    private void RightAnswer()
    {
        OnRightAnswer();
    }

    private void WrongAnswer()
    {
        OnWrongAnswer();
    }
    #endregion
    #region coroutine
    /// <summary>
    /// Raises OnNextPuzzleRequest after 0.2 seconds, passing whether the last answer was wrong.
    /// </summary>
    private IEnumerator CallNextLevelWithDelay(bool isLatestAnswerWrong)
    {
        yield return new WaitForSeconds(.2f);
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }
    #endregion
    #region getters_setters
    /// <summary>
    /// The slider's maximum follows the target, so together with SetCurrentSum the slider shows
    /// progress toward it.
    /// </summary>
    private void SetTarget(int val)
    {
        target = val;
        targetText.text = val.ToString();
        slider.maxValue = target;
    }

    /// <summary>
    /// Keeps the field, the sum text and the slider value in step. Every reset of the sum goes
    /// through here.
    /// </summary>
    private void SetCurrentSum(int val)
    {
        currentSum = val;
        sumText.text = currentSum.ToString();
        slider.value = currentSum;
    }

    /// <summary>
    /// The running flag is pushed to each container in the list and to both parallax layers.
    /// </summary>
    private void SetLevelRunningState(bool state)
    {
        isLevelRunning = state;
        foreach (FireflyContainer item in containers)
        {
            item.isLevelRunning = state;
        }
        SetParalaxerMovingState(state);
    }
    private void SetParalaxerMovingState(bool state)
    {
        tree.IsMoving = state;
        mountain.IsMoving = state;
    }
    #endregion

    #region event_handler

    /// <summary>
    /// Hides the fly when the whole game ends.
    /// </summary>
    private void GameController_OnGameCompleted(FirebaseGameInfo obj)
    {
        print("on game completed");
        fly.gameObject.SetActive(false);
    }
    #endregion

}
