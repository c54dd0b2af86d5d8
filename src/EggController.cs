/*
 * Runs a memory round in which a random sequence of eggs is revealed one at a time and the player
 * must then tap the eggs in that same order. CreatePuzzle reads a difficulty row, then
 * CreateSequence turns on the needed eggs, builds the expected order, lays the eggs out and plays
 * the reveal, which makes the eggs tappable only at its end. Each tap is checked against the head
 * of moveQueue. A wrong tap, or emptying the queue, goes through NextPuzzle, which hides the eggs
 * and raises OnNextPuzzleRequest so a listener can ask for the next puzzle.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EggController : MonoBehaviour
{

    /// <summary>
    /// Every child of this transform that has an Egg component joins the pool, in child order, and
    /// a puzzle with N eggs always uses the first N of them.
    /// </summary>
    [SerializeField] private Transform eggsRoot;
    /// <summary>
    /// Each active egg is snapped to this point before it tweens out to its slot.
    /// </summary>
    [SerializeField] private Transform spreadOrigin;

    private int consecutiveRightAnsIndex;

    private List<Egg> eggs = new List<Egg>();
    private int numberOfEggsCurrently;
    /// <summary>
    /// Holds the order the player must tap, with the head being the next expected egg; the same egg
    /// may appear more than once.
    /// </summary>
    private Queue<Egg> moveQueue = new Queue<Egg>();
    private bool firstHand = true;
    private bool waitAfterStartButtonPressed;
    private bool isTutorial = false;
    private float timeBreakInShowingEggs;
    private float eggStayOpenTime;

    /// <summary>
    /// These events are static and start with an empty delegate, so listeners subscribe on the
    /// class rather than on an instance, and raising them needs no null check.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    public static event Action<bool> OnNextPuzzleRequest = delegate { };
    public static event Action OnControllerDestroyed = delegate { };

    /// <summary>
    /// Each row holds the egg count, the number of moves, the pause after each reveal and how long
    /// an egg stays open; the list index is the difficulty level.
    /// </summary>
    private List<EggLevelParams> levelParams = new List<EggLevelParams>
    {
        new EggLevelParams(3, 3, 0.3f, 0.4f),
        new EggLevelParams(3, 4, 0.3f, 0.4f),
        new EggLevelParams(4, 4, 0.3f, 0.4f),
        new EggLevelParams(4, 5, 0.3f, 0.4f),
        new EggLevelParams(4, 5, 0.3f, 0.3f),
        new EggLevelParams(5, 6, 0.2f, 0.3f),
        new EggLevelParams(6, 6, 0.2f, 0.3f),
        new EggLevelParams(7, 7, 0.2f, 0.3f),
        new EggLevelParams(8, 7, 0.2f, 0.2f),
        new EggLevelParams(8, 8, 0.2f, 0.2f),
    };

    private Vector2[] positionsFor3Eggs = new Vector2[] { new Vector2(-2.6f, -4.5f), new Vector2(0f, -4.5f), new Vector2(2.6f, -4.5f) };
    private Vector2[] positionsFor4Eggs = new Vector2[] { new Vector2(-3.5f, -4.5f), new Vector2(-1.15f, -4.5f), new Vector2(1.15f, -4.5f), new Vector2(3.5f, -4.5f) };
    /// <summary>
    /// The first two points form an upper row and the last three a lower row; AllignEggs reuses the
    /// y values of these two rows for layouts of 6 to 8 eggs.
    /// </summary>
    private Vector2[] positionsFor5Eggs = new Vector2[] { new Vector2(-1.25f, -2.68f), new Vector2(1.25f, -2.68f), new Vector2(-2.6f, -6.25f), new Vector2(0f, -6.25f), new Vector2(2.6f, -6.25f) };


    /// <summary>
    /// The pool is rebuilt on each enable, and all eggs stay hidden until CreatePuzzle is called.
    /// </summary>
    private void OnEnable()
    {
        eggs.Clear();
        foreach (Transform eggObject in eggsRoot)
        {
            Egg egg = eggObject.GetComponent<Egg>();
            if (egg)
            {
                eggs.Add(egg);
            }
        }

        CrossInput.OnTouchStartDetected += OnTouchStartDetected;

        firstHand = true;

        GetReadyForNextPuzzle();
    }

    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= OnTouchStartDetected;
    }

    private void OnDestroy()
    {
        OnControllerDestroyed();
    }

    private void UpdateLevelDifficultiesFromServer()
    {
    }

    private void OnTouchStartDetected(Vector2 inputPosition)
    {
        Egg clickedEgg = Util.Ray2DFromMainCamera<Egg>(inputPosition, -1, 100);
        if (clickedEgg)
        {
            print("OnTouchStartDetected isTutorial " + isTutorial);

            // The tutorial hand gets notified of any egg hit, even one that the empty-queue check
            // below then ignores.
            if (isTutorial)
            {
                TutorialHandController.Instance.ClickAction();
            }

            // An empty queue means the current sequence is already solved or no puzzle has been
            // created, so the tap has no effect.
            if (moveQueue.Count == 0)
            {
                return;
            }

            print("clicked on " + clickedEgg.gameObject.name);

            // This feedback plays for both right and wrong taps, before the tap is judged.
            clickedEgg.transform.DOPunchRotation(Vector3.forward * 2f, 0.4f);
            clickedEgg.CloseEgg();
            clickedEgg.SelectEgg();
            if (moveQueue != null && clickedEgg == moveQueue.Peek())
            {
                moveQueue.Dequeue();
                if (moveQueue.Count == 0)
                {
                    // The short wait lets the last tap's punch animation play before the round
                    // ends.
                    StartCoroutine(CallSuccessWithDelay());
                }
            }
            else
            {
                if (isTutorial)
                {
                    TutorialHandController.Instance.HideTutorial();
                }
                print("fail");

                OnWrongAnswer();
                consecutiveRightAnsIndex = 0;
                StartCoroutine(NextPuzzle(true));
            }
        }

    }

    IEnumerator CallSuccessWithDelay()
    {
        yield return new WaitForSeconds(0.3f);
        Success();
    }

    private void Success()
    {
        OnRightAnswer();
        StartCoroutine(NextPuzzle(false));
    }

    private void GetReadyForNextPuzzle()
    {
        SetEggsColliderState(false);
        foreach (var egg in eggs)
        {
            egg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Colliders are switched off first so no further taps land during the 0.3 s wait; the eggs are
    /// then hidden and the listener gets to know whether the round was lost.
    /// </summary>
    IEnumerator NextPuzzle(bool isLatestAnswerWrong)
    {
        SetEggsColliderState(false);
        yield return new WaitForSeconds(0.3f);

        foreach (var egg in eggs)
        {
            egg.gameObject.SetActive(false);
        }

        OnNextPuzzleRequest(isLatestAnswerWrong);

    }

    /// <summary>
    /// Levels above the last row are clamped, so level 12 uses index 9 and gives 8 eggs and 8
    /// moves.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial = false)
    {

        this.isTutorial = _isTutorial;

        int numberOfEggs = 0;
        int numberOfMovement = 0;

        if (gameDifficultyLevel > levelParams.Count - 1)
        {
            gameDifficultyLevel = levelParams.Count - 1;
        }


        numberOfEggs = levelParams[gameDifficultyLevel].numberOfEggs;
        numberOfMovement = levelParams[gameDifficultyLevel].numberOfMovement;
        timeBreakInShowingEggs = levelParams[gameDifficultyLevel].timeBreakInShowingEggs;
        eggStayOpenTime = levelParams[gameDifficultyLevel].eggStayOpenTime;

        CreateSequence(numberOfEggs, numberOfMovement);

    }

    struct EggLevelParams
    {
        public int numberOfEggs;
        public int numberOfMovement;
        public float timeBreakInShowingEggs;
        public float eggStayOpenTime;
        public EggLevelParams(int _numberOfEggs, int _numberOfMovement, float _timeBreakInShowingEgg, float _eggStayOpenTime)
        {
            numberOfEggs = _numberOfEggs;
            numberOfMovement = _numberOfMovement;
            timeBreakInShowingEggs = _timeBreakInShowingEgg;
            eggStayOpenTime = _eggStayOpenTime;
        }
    }

    /// <summary>
    /// The pool must hold at least numberOfEggs eggs, which is up to 8 with the current table.
    /// </summary>
    private void CreateSequence(int numberOfEggs, int numberOfMovement)
    {
        numberOfEggsCurrently = numberOfEggs;
        moveQueue = new Queue<Egg>();

        for (int i = 0; i < numberOfEggs; i++)
        {
            eggs[i].gameObject.SetActive(true);
            eggs[i].transform.eulerAngles = Vector3.zero;
            eggs[i].CloseEgg();
        }
        for (int i = numberOfEggs; i < eggs.Count; i++)
        {
            eggs[i].gameObject.SetActive(false);
        }

        string s = string.Empty;
        for (int i = 0; i < numberOfMovement; i++)
        {
            // The integer Range excludes its upper bound, so the index is 0 to numberOfEggs-1 and
            // repeats are allowed.
            int rand = UnityEngine.Random.Range(0, numberOfEggs);
            Egg item = eggs[rand];
            moveQueue.Enqueue(item);
            s += rand + 1 + ", ";
        }

        AllignEggs(numberOfEggs);

        StartCoroutine(ShowEggOrderRoutine());
    }

    void AllignEggs(int eggsNumber)
    {
        // For 3 to 5 eggs this array is replaced by a fixed layout; for 6 to 8 eggs it is filled
        // from the x values of the 3- or 4-egg rows and the two y values of the 5-egg layout.
        Vector2[] allignmentPts = new Vector2[8];
        if (eggsNumber == 3)
        {
            allignmentPts = positionsFor3Eggs;
        }
        else if (eggsNumber == 4)
        {
            allignmentPts = positionsFor4Eggs;
        }
        else if (eggsNumber == 5)
        {
            allignmentPts = positionsFor5Eggs;
        }
        else if (eggsNumber == 6)
        {
            // For 6 eggs this gives x = -2.6, 0, 2.6 at y = -2.68, then the same three x values at
            // y = -6.25.
            for (int i = 0; i < 3; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor3Eggs[i].x, positionsFor5Eggs[0].y);
            }
            for (int i = 3; i < 6; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor3Eggs[i - 3].x, positionsFor5Eggs[3].y);
            }
        }
        else if (eggsNumber == 7)
        {
            for (int i = 0; i < 3; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor3Eggs[i].x, positionsFor5Eggs[0].y);
            }
            for (int i = 3; i < 7; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor4Eggs[i - 3].x, positionsFor5Eggs[3].y);
            }
        }
        else if (eggsNumber == 8)
        {
            for (int i = 0; i < 4; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor4Eggs[i].x, positionsFor5Eggs[0].y);
            }
            for (int i = 4; i < 8; i++)
            {
                allignmentPts[i] = new Vector2(positionsFor4Eggs[i - 4].x, positionsFor5Eggs[3].y);
            }
        }

        StartCoroutine(SpreadEggsInFirstHand(eggsNumber, allignmentPts));
    }

    IEnumerator SpreadEggsInFirstHand(int eggsNumber, Vector2[] allignmentPts)
    {
        for (int i = 0; i < eggsNumber; i++)
        {
            eggs[i].transform.position = spreadOrigin.position;
        }

        // The eggs stay at the origin for 0.2 s before tweening to their slots over 0.3 s, which
        // is done well before the reveal's 1.2 s lead-in ends.
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < eggsNumber; i++)
        {
            eggs[i].transform.DOMove(allignmentPts[i], 0.3f);
        }

    }

    /// <summary>
    /// At level 0 there are 3 reveals of 0.4 s open plus 0.3 s pause, so taps are enabled after 1.2
    /// + 3 × 0.7 = 3.3 s.
    /// </summary>
    IEnumerator ShowEggOrderRoutine()
    {

        SetEggsColliderState(false);

        foreach (var egg in eggs)
        {
            egg.ShowYellowChaf();
        }

        yield return new WaitForSeconds(1.2f);

        // The queue is only read here, so it is still whole when the player starts tapping.
        foreach (Egg item in moveQueue)
        {
            item.OpenEgg();
            yield return new WaitForSeconds(eggStayOpenTime);
            item.CloseEgg();
            item.transform.DOPunchRotation(Vector3.forward * 2f, 0.4f);
            yield return new WaitForSeconds(timeBreakInShowingEggs);
        }

        SetEggsColliderState(true);

        foreach (var egg in eggs)
        {
            egg.ShowGreenChaf();
        }

        if (isTutorial)
        {
            // The hand steps follow the queue order, and each one waits for a click.
            Queue<TutorialHandClass> positions = new Queue<TutorialHandClass>();
            Egg[] orderedEggs = moveQueue.ToArray();
            int len = orderedEggs.Length;
            for (int i = 0; i < len; i++)
            {
                TutorialHandClass hand = new TutorialHandClass();
                hand.postition = orderedEggs[i].transform.position;
                hand.isRequireClickAnimation = true;
                hand.isWaitingClickAction = true;
                positions.Enqueue(hand);
                print(orderedEggs[i].gameObject.name);
            }

            TutorialHandController.Instance.AnimateHandToPositions(positions, true, false);
        }

    }

    void SetEggsColliderState(bool state)
    {
        foreach (var egg in eggs)
        {
            egg.SetCollider2DState(state);
        }
    }
}
