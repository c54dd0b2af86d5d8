/*
 * Runs a card memory game in which the player must tap the cards whose icons were shown in the
 * previous round. CreatePuzzle makes last round's new icons the answers and draws fresh icons for
 * nextAnswerList. It then either plays a preview of the new icons alone (FirstHandRoutine) or
 * shuffles old and new icons onto line1 and deals them (ChangeCardsPositionRoutine). Taps arrive
 * through CrossInput and are checked against answerList. A full set or a single miss raises a
 * static event through CreatePuzzleWithDelay instead of building the next puzzle directly, and
 * line1 colliders stay off while cards animate.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoubleMemoryController : MonoBehaviour
{
    /// <summary>
    /// Static events start as empty lambdas, so they can be raised without a null check; being
    /// static, they are shared by every controller instance.
    /// </summary>
    public static event Action OnRightAnswer = () => { };

    public static event Action OnWrongAnswer = () => { };
    /// <summary>
    /// The argument tells listeners whether the round ended with a wrong tap (true) or a completed
    /// set (false).
    /// </summary>
    public static event Action<bool> OnNextPuzzleRequest = (bool a) => { };
    public static event Action OnFirstPuzzleRequest = () => { };

    public static event Action OnControllerDestroyed = () => { };


    /// <summary>
    /// Set by CreatePuzzle; while true, every tap also advances the tutorial hand and rounds always
    /// use two cards.
    /// </summary>
    bool isTutorial;

    /// <summary>
    /// Reference transforms for the 2- and 4-card layouts: the position is one grid corner,
    /// mirrored through the origin to get the opposite corner, and the scale is applied to every
    /// card.
    /// </summary>
    [SerializeField] Transform open2CardsRef;
    [SerializeField] Transform open4CardsRef;
    /// <summary>
    /// line2 is indexed together with line1, so it must hold at least as many entries, and line1
    /// must be at least as long as the largest card count.
    /// </summary>
    [SerializeField]
    List<DoubleMemoryOption> line1 = new List<DoubleMemoryOption>();
    [SerializeField]
    List<DoubleMemoryOption> line2 = new List<DoubleMemoryOption>();

    /// <summary>
    /// Icon pool; it needs the answer count plus numOfCards/2 distinct sprites, e.g. 8 cards remove
    /// 4 answers and then draw 4 new icons, so at least 8 sprites.
    /// </summary>
    [SerializeField]
    List<Sprite> possibleSprites = new List<Sprite>();
    /// <summary>
    /// Fallback of ten levels of two cards, replaced in OnEnable by the server's levels.
    /// </summary>
    List<LevelParams> levelParams = new List<LevelParams>()
    { new LevelParams(2), new LevelParams(2), new LevelParams(2), new LevelParams(2),
        new LevelParams(2), new LevelParams(2), new LevelParams(2), new LevelParams(2),
        new LevelParams(2), new LevelParams(2)
    };

    /// <summary>
    /// True until a preview round finishes and reset on each enable, so the first puzzle after
    /// enabling is always a preview.
    /// </summary>
    bool firstHand;
    Sprite answer, nextAnswer;

    /// <summary>
    /// Icons still to be found this round; it shrinks as correct cards are tapped.
    /// </summary>
    List<Sprite> answerList = new List<Sprite>();
    /// <summary>
    /// Icons dealt as new this round, which become the answers of the next round.
    /// </summary>
    List<Sprite> nextAnswerList = new List<Sprite>();
    /// <summary>
    /// Filled by CreatePuzzle: card i starts at closeCardPos[i] and tweens to openCardPos[i].
    /// </summary>
    List<Vector2> openCardPos = new List<Vector2>();
    List<Vector2> closeCardPos = new List<Vector2>();

    void OnEnable()
    {
        firstHand = true;
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        UpdateLevelDifficultiesFromServer();
    }

    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }


    private void OnDestroy()
    {
        OnControllerDestroyed();
    }

    void UpdateLevelDifficultiesFromServer()
    {
        // Each server parameter entry becomes one difficulty level, with var1 used as the card
        // count and list order giving the level index.
        levelParams.Clear();
        FirebaseGameLevel level = FirebaseController.Instance.GetSelectedLevel(GameType.DOUBLEMEMORY);
        foreach (FirebaseGameParameters param in level.gameParameters)
        {
            levelParams.Add(new LevelParams(param.var1));
        }
    }

    struct LevelParams
    {
        public int numberOfOpenCards;

        public LevelParams(int numberOfCards)
        {
            numberOfOpenCards = numberOfCards;
        }
    }

    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        // Only hits on a DoubleMemoryOption count; taps elsewhere are ignored.
        DoubleMemoryOption option = Util.Ray2DFromMainCamera<DoubleMemoryOption>(inputPosition);
        if (option)
        {
            if (isTutorial)
            {
                // Every tap on a card, right or wrong, advances the tutorial hand.
                TutorialHandController.Instance.ClickAction();
            }
            if (answerList.Contains(option.MyIcon))
            {
                // A found card is turned face down at once and its collider disabled, so it cannot
                // be counted twice.
                option.ShowBack();
                option.SetColliderState(false);
                answerList.Remove(option.MyIcon);
                if (answerList.Count == 0)
                {
                    RightAnswer();
                }
            }
            else
            {
                // One tap on a card not in answerList ends the round as wrong, even after some
                // correct taps.
                WrongAnswer();
            }
        }
    }

    void WrongAnswer()
    {
        print("wrong ans");
        OnWrongAnswer();
        StartCoroutine(CreatePuzzleWithDelay(true));
    }

    void RightAnswer()
    {
        print("right ans");
        OnRightAnswer();
        StartCoroutine(CreatePuzzleWithDelay(false));
    }



    public IEnumerator CreatePuzzleWithDelay(bool isLatestAnswerWrong, bool isFirstRequest = false)
    {
        // Taps are blocked during the short delay; FirstHandRoutine or ChangeCardsPositionRoutine
        // turns the colliders back on.
        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].SetColliderState(false);
        }
        yield return new WaitForSeconds(0.1f);
        // Only FirstHandRoutine passes isFirstRequest, so the preview ends with
        // OnFirstPuzzleRequest instead of a next-puzzle request.
        if (isFirstRequest)
        {
            OnFirstPuzzleRequest();
        }
        else
        {
            OnNextPuzzleRequest(isLatestAnswerWrong);
        }
    }

    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        isTutorial = _isTutorial;
        // In the tutorial the board shrinks to 85% unless the device check returns true.
        if (isTutorial && !IPhoneXControlers.IsIphoneIsXSerie())
        {
            transform.localScale = Vector2.one * 0.85f;
        }
        // Levels past the end clamp to the last one, so levelParams needs at least one entry; e.g.
        // level 12 with 10 entries uses index 9.
        if (gameDifficultyLevel >= levelParams.Count)
        {
            gameDifficultyLevel = levelParams.Count - 1;
        }
        int numOfCards = levelParams[gameDifficultyLevel].numberOfOpenCards;

        if (isTutorial)
        {
            numOfCards = 2;
        }

        // Every slot is hidden and turned face down before the first numOfCards line1 cards are
        // enabled.
        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].gameObject.SetActive(false);
            line2[i].gameObject.SetActive(false);
            line1[i].ShowBack();
            line2[i].ShowBack();
        }

        for (int i = 0; i < numOfCards; i++)
        {
            line1[i].gameObject.SetActive(true);
        }

        Vector2 minPos = Vector2.zero;
        Vector2 maxPos = Vector2.zero;
        Vector2 cardScale = Vector2.one;
        int columnCount = 0;
        int lineCount = 0;
        // In each layout, columnCount times lineCount is twice numOfCards: the first half of the
        // rows are start positions and the second half end positions. Any other count leaves both
        // lists empty.
        if (numOfCards == 2)
        {
            minPos = open2CardsRef.position;
            maxPos = open2CardsRef.position * -1;
            cardScale = open2CardsRef.localScale;
            columnCount = 2;
            lineCount = 2;
        }
        else if (numOfCards == 4)
        {
            minPos = open4CardsRef.position;
            maxPos = open4CardsRef.position * -1;
            cardScale = open4CardsRef.localScale;
            columnCount = 4;
            lineCount = 2;
        }
        else if (numOfCards == 6)
        {
            minPos = new Vector2(-1.55f, -1.82f);
            maxPos = new Vector2(1.55f, 1.82f);
            cardScale = Vector2.one * .65f;
            columnCount = 3;
            lineCount = 4;
        }
        else if (numOfCards == 8)
        {
            minPos = new Vector2(-1.75f, -1.82f);
            maxPos = new Vector2(1.75f, 1.82f);
            cardScale = Vector2.one * .6f;
            columnCount = 4;
            lineCount = 4;
        }

        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].transform.localScale = cardScale;
            line2[i].transform.localScale = cardScale;
        }

        Vector2[,] gridPos = Util.CreateGrid(columnCount, lineCount, minPos, maxPos);
        openCardPos = new List<Vector2>();
        closeCardPos = new List<Vector2>();
        // gridPos is indexed [column, row], filled row by row; e.g. 6 cards (3x4) put rows 0–1
        // into closeCardPos and rows 2–3 into openCardPos, six each.
        for (int i = 0; i < lineCount / 2; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {
                closeCardPos.Add(gridPos[j, i]);
                openCardPos.Add(gridPos[j, i + lineCount / 2]);
            }
        }
        // Last round's new icons become this round's answers and are taken out of the draw pool,
        // so the new icons never repeat them.
        List<Sprite> sprites = new List<Sprite>(possibleSprites);
        answerList = nextAnswerList;
        for (int i = 0; i < answerList.Count; i++)
        {
            if (sprites.Contains(answerList[i]))
            {
                sprites.Remove(answerList[i]);
            }
        }

        nextAnswerList = new List<Sprite>();
        // Draws numOfCards/2 distinct icons without replacement; the int overload of Random.Range
        // excludes the upper bound.
        for (int i = 0; i < (numOfCards / 2); i++)
        {
            int index = UnityEngine.Random.Range(0, sprites.Count);
            nextAnswerList.Add(sprites[index]);
            sprites.RemoveAt(index);
        }

        // A preview is played on the first puzzle and whenever the card count changed, because the
        // old and new sets no longer pair up; e.g. going from 4 to 6 cards gives 2 answers against
        // 3 new icons. The preview shows only the new icons and makes them the answers.
        if (firstHand || answerList.Count != nextAnswerList.Count)
        {
            answerList = nextAnswerList;
            for (int i = 0; i < answerList.Count; i++)
            {
                line1[i].MyIcon = answerList[i];
            }
            StartCoroutine(FirstHandRoutine());
        }
        else
        {
            // A shuffled mix of old answers and new icons fills line1, and the slots holding
            // answers are collected for the tutorial hand.
            List<DoubleMemoryOption> tutorialDoubleMemoryOption = new List<DoubleMemoryOption>();

            List<Sprite> allSprites = new List<Sprite>();
            for (int i = 0; i < answerList.Count; i++)
            {
                allSprites.Add(answerList[i]);
                allSprites.Add(nextAnswerList[i]);
            }
            Helpers.RandomizeList(ref allSprites);
            for (int i = 0; i < allSprites.Count; i++)
            {
                line1[i].MyIcon = allSprites[i];
                if (answerList.Contains(allSprites[i]))
                {
                    tutorialDoubleMemoryOption.Add(line1[i]);
                }
            }
            if (isTutorial)
            {
                Queue<TutorialHandClass> queue = new Queue<TutorialHandClass>();
                for (int i = 0; i < tutorialDoubleMemoryOption.Count; i++)
                {
                    TutorialHandClass tutorialHandClass = new TutorialHandClass();

                    // The hand points 0.2 units below each answer card's position at this moment
                    // and waits for a click there.
                    tutorialHandClass.postition = (Vector2)tutorialDoubleMemoryOption[i].transform.position + Vector2.down * .2f;
                    tutorialHandClass.isRequireClickAnimation = true;
                    tutorialHandClass.isWaitingClickAction = true;
                    queue.Enqueue(tutorialHandClass);
                }
                // The 0.9 s delay matches the deal: 0.3 s move, 0.2 s pause and 0.4 s flip.
                StartCoroutine(AnimateHandToPositionsWithDelay(queue));
            }
            // Logs the names of this round's answer icons.
            string printAnswers = "";
            for (int i = 0; i < answerList.Count; i++)
            {
                printAnswers += answerList[i].name + " ";
            }
            print(printAnswers);
            StartCoroutine(ChangeCardsPositionRoutine());
        }

    }

    IEnumerator AnimateHandToPositionsWithDelay(Queue<TutorialHandClass> tutorialHands)
    {
        yield return new WaitForSeconds(.9f);
        TutorialHandController.Instance.AnimateHandToPositions(tutorialHands);
    }

    /// <summary>
    /// Preview timeline: cards move for 0.3 s and flip face up after 0.4 s. They stay up for 2 s,
    /// then flip back. After another 0.6 s taps are enabled and the first puzzle request is raised.
    /// </summary>
    IEnumerator FirstHandRoutine()
    {
        float cardsMoveUpTime = .3f;
        float firstCardsShowTime = 2f;

        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].SetColliderState(false);
        }
        // Only the first answerList.Count slots keep a card; e.g. a 4-card level previews just 2
        // icons.
        for (int i = answerList.Count; i < line1.Count; i++)
        {
            line1[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line1[i].transform.position = closeCardPos[i];
            line1[i].transform.DOMove(openCardPos[i], cardsMoveUpTime);
        }
        yield return new WaitForSeconds(cardsMoveUpTime + .1f);
        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line1[i].AnimateFlipFront();
        }
        yield return new WaitForSeconds(firstCardsShowTime);
        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line1[i].AnimateFlipBack();
        }
        yield return new WaitForSeconds(.6f);
        // From here on, CreatePuzzle deals mixed rounds as long as the card count stays the same.
        firstHand = false;
        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].SetColliderState(true);
        }
        StartCoroutine(CreatePuzzleWithDelay(false, true));
    }

    /// <summary>
    /// Deal timeline: line1 cards jump to their start positions and slide linearly to the end
    /// positions in 0.3 s. They flip face up after 0.5 s. 0.4 s later the face-down line2 cards
    /// appear in the vacated start positions, and then taps are enabled.
    /// </summary>
    IEnumerator ChangeCardsPositionRoutine()
    {
        float cardsMoveUpTime = .3f;
        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].SetColliderState(false);
        }
        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line1[i].transform.position = closeCardPos[i];
        }

        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line1[i].transform.DOMove(openCardPos[i], cardsMoveUpTime).SetEase(Ease.Linear);
        }
        yield return new WaitForSeconds(cardsMoveUpTime + .2f);
        for (int i = 0; i < openCardPos.Count; i++)
        {
            line1[i].AnimateFlipFront();
        }

        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line2[i].transform.position = closeCardPos[i];
        }
        yield return new WaitForSeconds(.4f);
        for (int i = 0; i < closeCardPos.Count; i++)
        {
            line2[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < line1.Count; i++)
        {
            line1[i].SetColliderState(true);
        }
    }
}
