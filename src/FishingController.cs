/*
 * Runs one fishing puzzle: several fishers each cast a tangled line, one line ends at the fish and
 * the rest end at swinging marks, and the player taps the fisher whose line reaches the fish.
 * CreatePuzzle resets scale, lines and bucket positions, then starts LevelFlow. LevelFlow places
 * the fishers, then the marks and fish. After the fishers' enter tween it draws the curves and
 * turns on the swing and the tap colliders. The first tap on a fisher hides every line, disables
 * the colliders and raises the right or wrong event, then asks for the next puzzle 0.1 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathEditor;
using DG.Tweening;

public class FishingController : MonoBehaviour
{
    /// <summary>
    /// Each event starts with an empty delegate, so invoking it with no subscribers does not throw
    /// a null reference.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    public static event Action<bool> OnNextPuzzleRequest = delegate { };
    public static event Action OnControllerDestroyed = delegate { };

    [SerializeField] private List<Sprite> possibleFisherSprites = new List<Sprite>();
    [SerializeField] private List<Transform> bucketsToChangePos = new List<Transform>();

    private int testLevel;
    [SerializeField] private Transform fish;
    [SerializeField] private Transform fishMouth;

    [SerializeField] private Transform areaStart;
    [SerializeField] private Transform areaEnd;

    [SerializeField] private Transform fishingOptionsRoot;
    [SerializeField] private Transform marksRoot;


    [SerializeField] Transform option1ref;
    [SerializeField] Transform option2ref;
    [SerializeField] Transform option3ref;
    [SerializeField] Transform option4ref;
    [SerializeField] Transform option5ref;
    [SerializeField] Transform option6ref;

    [SerializeField] Transform marksAndFishPosRef;

    private List<Vector3> bucketOriginalPos = new List<Vector3>();
    private List<FishingOption> options = new List<FishingOption>();
    private List<Transform> marks = new List<Transform>();

    /// <summary>
    /// Stored as a Vector2, so every assignment back to transform.position puts z at 0.
    /// </summary>
    private Vector2 originalPos;
    private PathCreator pathCreator;
    private bool isTutorial;
    /// <summary>
    /// Counts the marks already given to wrong fishers while the lines are built; it ends at
    /// numberOfFisher - 1.
    /// </summary>
    private int markIndex;
    private Vector3 fishOriginalRotation;
    /// <summary>
    /// Length of the fishers' tilt-and-return tween; LevelFlow waits the same time before drawing
    /// lines.
    /// </summary>
    float fisherEnterAnimationTime = 0.3f;
    /// <summary>
    /// Spacing and resolution are handed to CalculateEvenlySpacedPoints when each bezier path is
    /// sampled into line points.
    /// </summary>
    public float spacing = .1f;
    public float resolution = 1;

    struct LevelParams
    {
        public int numberOfFisher;
        public int maxNumberOfPointInCurve;

        public LevelParams(int numberOfFisher, int maxNumberOfPointInCurve)
        {
            this.numberOfFisher = numberOfFisher;
            this.maxNumberOfPointInCurve = maxNumberOfPointInCurve;
        }
    }

    /// <summary>
    /// Indexed by gameDifficultyLevel, so the level must be below the list count; for example,
    /// level 2 gives 3 fishers and curves of up to 4 points.
    /// </summary>
    List<LevelParams> levelParams = new List<LevelParams>() {
        new LevelParams(2,3),
        new LevelParams(2,4),
        new LevelParams(3,4),
        new LevelParams(3,5),
        new LevelParams(4,4),
        new LevelParams(4,5),
        new LevelParams(5,4),
        new LevelParams(5,5),
        new LevelParams(6,4),
        new LevelParams(6,5)
    };

    private void OnEnable()
    {
        GameController.OnGameCompleted += GameController_OnGameCompleted;

        pathCreator = GetComponent<PathCreator>();
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;

        options.Clear();
        foreach (Transform op in fishingOptionsRoot)
        {
            if (op.GetComponent<FishingOption>())
                options.Add(op.GetComponent<FishingOption>());
        }

        marks.Clear();
        foreach (Transform item in marksRoot)
        {
            marks.Add(item);
        }

        // Recorded on the first enable only: later the buckets may stand moved for a two-fisher puzzle.
        for (int i = bucketOriginalPos.Count; i < bucketsToChangePos.Count; i++)
        {
            bucketOriginalPos.Add(bucketsToChangePos[i].transform.localPosition);
        }

        fishOriginalRotation = fish.eulerAngles;
        originalPos = transform.position;
    }

    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
        GameController.OnGameCompleted -= GameController_OnGameCompleted;
    }

    private void OnDestroy()
    {
        OnControllerDestroyed();
    }

    /// <summary>
    /// Replaces the built-in table with one entry per server parameter, with var1 as the fisher
    /// count and var2 as the curve point count.
    /// </summary>
    void UpdateLevelDifficultiesFromServer()
    {
        levelParams.Clear();
        var gameLevel = FirebaseController.Instance.GetSelectedLevel(GameType.FISHING);

        foreach (var param in gameLevel.gameParameters)
        {
            levelParams.Add(new LevelParams(param.var1, param.var2));
        }
    }

    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        // Stops the marks and fish from swinging so they hold still while they are placed again.
        SwingMoveState(false);
        this.isTutorial = _isTutorial;

        if (_isTutorial)
        {
            if (IPhoneXControlers.IsIphoneIsXSerie())
            {
                transform.localScale = Vector3.one * 0.8f;
            }
            else
            {
                transform.localScale = Vector3.one * 0.6f;
            }

            // The tutorial shrinks the board and moves it one unit down from the position recorded
            // in OnEnable.
            transform.position = originalPos + Vector2.down * 1f;
        }
        else
        {
            transform.localScale = Vector3.one;
            transform.position = originalPos;
        }

        // Clearing each line target stops the last point of every old line from following the
        // marks while new lines are built.
        for (int i = 0; i < options.Count; i++)
        {
            options[i].SnapMyLineTo(null);
        }

        // With two fishers the buckets move 1.84 units to the right; every other count puts them
        // back at the recorded positions.
        if (levelParams[gameDifficultyLevel].numberOfFisher == 2)
        {
            for (int i = 0; i < bucketsToChangePos.Count; i++)
            {
                bucketsToChangePos[i].localPosition = bucketOriginalPos[i] + Vector3.right * 1.84f;
            }
        }
        else
        {
            for (int i = 0; i < bucketsToChangePos.Count; i++)
            {
                bucketsToChangePos[i].localPosition = bucketOriginalPos[i];
            }
        }

        StartCoroutine(LevelFlow(gameDifficultyLevel));
    }

    /// <summary>
    /// The waits and steps run in this order: the fishers must be at rest before their lineStart
    /// positions feed the curves, and swing and taps start only once the lines exist.
    /// </summary>
    IEnumerator LevelFlow(int gameDifficultyLevel)
    {
        AllignFishers(levelParams[gameDifficultyLevel].numberOfFisher);
        AllignMarksAndFish(levelParams[gameDifficultyLevel].numberOfFisher);

        yield return new WaitForSeconds(fisherEnterAnimationTime);

        CreateLine(levelParams[gameDifficultyLevel].maxNumberOfPointInCurve, levelParams[gameDifficultyLevel].numberOfFisher);
        SwingMoveState(true);
        OptionsColliderState(true);
    }

    /// <summary>
    /// Places numberOfOpt targets: numberOfOpt - 1 marks for the wrong fishers plus the fish. For
    /// example, 4 fishers give marks 0 to 2 and the fish.
    /// </summary>
    void AllignMarksAndFish(int numberOfOpt)
    {
        List<Transform> movingMarks = new List<Transform>();

        for (int i = 0; i < numberOfOpt - 1; i++)
        {
            marks[i].gameObject.SetActive(true);
            // Zeroing the rotation removes the tilt left over from the previous puzzle's swing.
            marks[i].transform.eulerAngles = Vector3.zero;
            movingMarks.Add(marks[i]);
        }

        for (int i = numberOfOpt - 1; i < marks.Count; i++)
        {
            marks[i].gameObject.SetActive(false);
        }

        movingMarks.Add(fish);
        fish.transform.eulerAngles = fishOriginalRotation;

        Vector2 center = marksAndFishPosRef.position;
        // With 2 or 3 fishers the reference point moves 2 or 1 units to the right. The grid end is
        // that point mirrored across x = 0.
        if (numberOfOpt == 2)
        {
            center = (Vector2)marksAndFishPosRef.position + Vector2.right * 2f;
        }
        else if (numberOfOpt == 3)
        {
            center = (Vector2)marksAndFishPosRef.position + Vector2.right * 1f;
        }

        Vector2 rightPos = new Vector2(-center.x, center.y);
        var gridStartPositions = Util.CreateGridList(numberOfOpt, 1, center, rightPos);
        Helpers.RandomizeList(ref gridStartPositions);

        for (int i = 0; i < movingMarks.Count; i++)
        {
            if (movingMarks[i] != fish)
            {
                // Only the marks drop by a random 0.5 to 1.5 units; the fish stays on the grid
                // row.
                gridStartPositions[i] += Vector2.down * (UnityEngine.Random.value + 0.5f);
            }
            movingMarks[i].position = gridStartPositions[i];


            // Records the new spot as the anchor that the FishingMark swing offsets are added to.
            movingMarks[i].GetComponent<FishingMark>().SetCurrentPosAndRot();
        }
    }

    /// <summary>
    /// Shows the first numberOfOpt fishers and hides the rest. It then takes position and scale
    /// from the reference transform matching that count. Counts outside 1 to 6 leave center and
    /// scale at zero and one.
    /// </summary>
    void AllignFishers(int numberOfOpt)
    {
        for (int i = 0; i < numberOfOpt; i++)
        {
            options[i].gameObject.SetActive(true);
        }
        for (int i = numberOfOpt; i < options.Count; i++)
        {
            options[i].gameObject.SetActive(false);
        }


        Vector2 center = Vector2.zero;
        Vector2 right = Vector2.zero;
        Vector2 scale = Vector2.one;
        if (numberOfOpt == 1)
        {
            center = right = option1ref.position;
            scale = option1ref.localScale;
        }
        else if (numberOfOpt == 2)
        {
            center = option2ref.position;
            right = new Vector2(-center.x, center.y);
            scale = option2ref.localScale;
        }
        else if (numberOfOpt == 3)
        {
            center = option3ref.position;
            right = new Vector2(-center.x, center.y);
            scale = option3ref.localScale;
        }
        else if (numberOfOpt == 4)
        {
            center = option4ref.position;
            right = new Vector2(-center.x, center.y);
            scale = option4ref.localScale;
        }
        else if (numberOfOpt == 5)
        {
            center = option5ref.position;
            right = new Vector2(-center.x, center.y);
            scale = option5ref.localScale;
        }
        else if (numberOfOpt == 6)
        {
            center = option6ref.position;
            right = new Vector2(-center.x, center.y);
            scale = option6ref.localScale;
        }


        ChangeOptionSprites();
        var positions = Util.CreateGridList(numberOfOpt, 1, center, right);

        for (int i = 0; i < numberOfOpt; i++)
        {
            options[i].transform.position = positions[i];
            options[i].transform.localScale = scale;
        }

        for (int i = 0; i < numberOfOpt; i++)
        {
            // The fishers tilt to -30 degrees on X over half the enter time, then return to zero
            // over the second half.
            options[i].transform.DORotate(new Vector3(-30, 0, 0), fisherEnterAnimationTime / 2);
            options[i].transform.DORotate(Vector3.zero, fisherEnterAnimationTime / 2).SetDelay(fisherEnterAnimationTime / 2);
        }
    }

    /// <summary>
    /// Shuffles a copy of the sprite list. It sets a sprite on every option, active or not, so the
    /// list needs at least as many sprites as there are options.
    /// </summary>
    void ChangeOptionSprites()
    {
        var shuffledSprites = new List<Sprite>(possibleFisherSprites);
        Helpers.RandomizeList(ref shuffledSprites);

        for (int i = 0; i < options.Count; i++)
        {
            options[i].SetManSprite(shuffledSprites[i]);
        }
    }

    /// <summary>
    /// One shared PathCreator is reset for each fisher. Each path is sampled into that fisher's
    /// LineRenderer before the next CreatePath call.
    /// </summary>
    private void CreateLine(int numberOfPoints, int numberOfOpt)
    {
        LineRendererState(true, numberOfOpt);

        // The count gains one extra slot. For example, with 4 points there are 5 slots: slot 0 is
        // the lineStart, slots 1 and 2 are random, slot 3 is one unit below the target, and slot 4
        // is the target. That makes 4 segments.
        numberOfPoints = numberOfPoints + 1;

        // Picks the one fisher, among the active ones, whose line goes to the fish.
        int answer = UnityEngine.Random.Range(0, numberOfOpt);
        markIndex = 0;

        for (int j = 0; j < numberOfOpt; j++)
        {
            Vector3[] points = new Vector3[numberOfPoints];

            for (int i = 0; i < (numberOfPoints - 1); i++)
            {
                points[i] = new Vector3(UnityEngine.Random.Range(areaStart.position.x, areaEnd.position.x), UnityEngine.Random.Range(areaStart.position.y, areaEnd.position.y));
            }
            points[0] = options[j].lineStart.position;

            pathCreator.CreatePath(points[0]);
            pathCreator.path.AutoSetControlPoints = true;


            if (j == answer)
            {
                points[points.Length - 1] = fishMouth.position;
                // The point one unit below the target makes the line rise into the target from
                // underneath.
                points[points.Length - 2] = fishMouth.position + Vector3.down;
                options[j].SnapMyLineTo(fishMouth);
                print("ans is " + j);
                answerOption = options[j];
                if (isTutorial)
                    PrepareTutorial(answerOption.transform.position);
            }
            else
            {
                // Each wrong fisher takes the next mark in order. Their count matches the
                // numberOfOpt - 1 marks turned on by AllignMarksAndFish.
                points[points.Length - 1] = marks[markIndex].position;
                points[points.Length - 2] = marks[markIndex].position + Vector3.down;
                options[j].SnapMyLineTo(marks[markIndex]);
                markIndex++;
            }

            for (int i = 1; i < numberOfPoints; i++)
            {
                pathCreator.path.AddSegment(points[i]);
            }

            //set line renderer position for the player
            Vector2[] pathPoints = pathCreator.path.CalculateEvenlySpacedPoints(spacing, resolution);
            // The sampled Vector2 points are widened to Vector3 with z = 0, because LineRenderer
            // takes Vector3 positions.
            Vector3[] linePos = new Vector3[pathPoints.Length];
            for (int i = 0; i < pathPoints.Length; i++)
            {
                linePos[i] = pathPoints[i];
            }

            options[j].lineRenderer.positionCount = pathPoints.Length;
            options[j].lineRenderer.SetPositions(linePos);

            options[j].lineRenderer.startColor = Color.white;
            options[j].lineRenderer.endColor = Color.white;
        }

    }
    FishingOption answerOption;


    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        // Only a touch on an object with a FishingOption counts. Colliders are turned off right
        // away, so only the first tap in a puzzle is judged.
        FishingOption op = Util.Ray2DFromMainCamera<FishingOption>(inputPosition);

        if (op)
        {
            OptionsColliderState(false);
            LineRendererState(false, options.Count);

            if (isTutorial)
            {
                // In the tutorial, any fisher tap moves the hand tutorial on, not just a tap on
                // the right one.
                TutorialHandController.Instance.ClickAction();
            }

            if (op == answerOption)
            {
                RightAnswer();
            }
            else
            {
                WrongAnswer();
            }
        }
    }

    private void RightAnswer()
    {
        print("Fishing right ans");
        OnRightAnswer();
        StartCoroutine(CallNextLevelWithDelay(false));
    }

    private void WrongAnswer()
    {
        print("wrong ans");
        OnWrongAnswer();
        StartCoroutine(CallNextLevelWithDelay(true));
    }

    /// <summary>
    /// The flag passed on tells listeners whether the last answer was wrong: true from WrongAnswer,
    /// false from RightAnswer.
    /// </summary>
    private IEnumerator CallNextLevelWithDelay(bool isLatestAnswerWrong)
    {
        yield return new WaitForSeconds(.1f);
        print("Fishing CallNextLevelWithDelay");
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }

    /// <summary>
    /// Acts only on the first optionsAmount options: CreateLine passes the active count, and the
    /// tap handler passes all options.
    /// </summary>
    private void LineRendererState(bool state, int optionsAmount)
    {
        if (state)
            print(optionsAmount);
        for (int i = 0; i < optionsAmount; i++)
        {
            options[i].LineRendererState(state);
        }
    }

    private void OptionsColliderState(bool state)
    {
        for (int i = 0; i < options.Count; i++)
        {
            options[i].SetColliderState(state);
        }
    }

    /// <summary>
    /// A disabled FishingMark stops updating, so marks and fish stay where they were placed.
    /// Enabling it again also runs its OnEnable, which records a new anchor.
    /// </summary>
    private void SwingMoveState(bool state)
    {
        for (int i = 0; i < marks.Count; i++)
        {
            marks[i].gameObject.GetComponent<FishingMark>().enabled = state;
        }

        fish.GetComponent<FishingMark>().enabled = state;
    }

    #region Tutorials


    /// <summary>
    /// Queues a single hand step 0.2 units below the correct fisher, with a click animation, which
    /// waits for the player's click.
    /// </summary>
    void PrepareTutorial(Vector2 rightAnsPos)
    {
        TutorialHandController tutor = TutorialHandController.Instance;
        var queue = new Queue<TutorialHandClass>();

        TutorialHandClass tapOnAnswer = new TutorialHandClass();
        tapOnAnswer.postition = rightAnsPos + Vector2.down * 0.2f;
        tapOnAnswer.isRequireClickAnimation = true;
        tapOnAnswer.isWaitingClickAction = true;

        queue.Enqueue(tapOnAnswer);

        tutor.AnimateHandToPositions(queue, true);
    }
    #endregion

    /// <summary>
    /// When the game ends, the lines of every option are hidden.
    /// </summary>
    private void GameController_OnGameCompleted(FirebaseGameInfo obj)
    {
        for (int i = 0; i < options.Count; i++)
        {
            options[i].LineRendererState(false);
        }
    }
}
