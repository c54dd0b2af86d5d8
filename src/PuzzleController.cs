/*
 * Runs a drag-and-drop picture puzzle. Holes are cut into a question image at random grid cells,
 * and matching pieces are laid out below the image for the player to drag back in. CreatePuzzle
 * reads a difficulty row from levelParams, picks random groups of the grid and random cells inside
 * them, and places a question part on each cell. It then prepares one PuzzleOption per part and
 * tweens the options into a bottom layout. Touches start a drag through DragAndDropInteraction,
 * and its drop events decide the result: filling every active question part is a right answer, and
 * an unmatched drop that lands on no other option is a wrong one. Either result waits briefly and
 * raises OnNextPuzzleRequest; OnEnable must have gathered the children and built the grid before
 * CreatePuzzle runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
/// <summary>
/// Unity adds DragAndDropInteraction alongside this component, and both OnEnable and OnDisable
/// fetch it with GetComponent, assuming it is there.
/// </summary>
[RequireComponent(typeof(DragAndDropInteraction))]
public class PuzzleController : MonoBehaviour
{
    /// <summary>
    /// Set on every CreatePuzzle call. While true, group picks are limited to five groups, the
    /// streak is not counted, and the tutorial hand is driven.
    /// </summary>
    bool isTutorial = false;
    [SerializeField] Transform optionsRoot;
    [SerializeField] Transform questionPartsRoot;
    [SerializeField] SpriteRenderer questionImage;
    [SerializeField] GameObject EarthAnimation;
    [SerializeField] List<Sprite> possibleQuestionSprites;
    [SerializeField] List<Sprite> possibleOptionSprites;
    [SerializeField] List<Sprite> possibleOptionSpritesOutline;
    /// <summary>
    /// Both lists are filled in child order in OnEnable, and index i in options pairs with index i
    /// in questionParts. CreatePuzzle indexes questionParts with the options count, so the parts
    /// root needs at least as many children as the options root.
    /// </summary>
    List<Transform> questionParts= new List<Transform>();
    List<PuzzleOption> options = new List<PuzzleOption>();
    private DragAndDropInteraction dragAndDropInteraction;
    private float waitTimeForNextPuzzle = 5f;
    private int numberOfColumns = 7;
    private int numberOfRows = 11;
    /// <summary>
    /// World positions indexed [column, row], 7 × 11 cells, built by CreateGrids.
    /// </summary>
    Vector2[,] grid;
    /// <summary>
    /// One grid step is shiftAmountRef's position minus startPtRef's position, taken separately in
    /// x and y.
    /// </summary>
    [SerializeField] Transform startPtRef;
    [SerializeField] Transform shiftAmountRef;
    Vector2 startPoint = new Vector2(-1.65f, -1.946f);
    Vector2 shiftAmount = new Vector2(.54f, .545f);
    /// <summary>
    /// Nine inclusive cell rectangles (x1,y1)-(x2,y2) that tile the 7×11 grid: column bands 0–2,
    /// 3–4 and 5–6 crossed with row bands 0–3, 4–6 and 7–10. Each spans at least two columns and
    /// three rows, so two points with distinct columns and rows always fit.
    /// </summary>
    List<Group> groupList = new List<Group>() {
        new Group(0,0,2,3),
        new Group(3,0,4,3),
        new Group(5,0,6,3),

        new Group(0,4,2,6),
        new Group(3,4,4,6),
        new Group(5,4,6,6),

        new Group(0,7,2,10),
        new Group(3,7,4,10),
        new Group(5,7,6,10) };
    // Puzzle BEGIN
    public static event System.Action OnRightAnswer = () => { };
    /// <summary>
    /// Every event starts as a no-op delegate, so invoking it with no subscribers does not throw a
    /// NullReferenceException.
    /// </summary>
    public static event System.Action OnWrongAnswer = () => { };
    /// <summary>
    /// Grows by one for each completed non-tutorial puzzle and drops to 0 on a wrong answer;
    /// isLatestAnswerWrong is the value OnNextPuzzleRequest reports.
    /// </summary>
    int consecutiveRightAnsIndex = 0;
    bool isLatestAnswerWrong = false;
    //game loop is waiting for these
    public static event System.Action<bool> OnNextPuzzleRequest=(bool a) => { };
    public static event System.Action OnControllerDestroyed = () => { };
    // Puzzle END
    struct Group
    {
        public int x1;
        public int y1;
        public int x2;
        public int y2;

        public Group(int _x1, int _y1, int _x2, int _y2)
        {
            x1 = _x1;
            y1 = _y1;
            x2 = _x2;
            y2 = _y2;
        }
    }

    /// <summary>
    /// One difficulty row. Options are taken from howManyGroups × howManyPtInEachGroup random
    /// points, so that product must be at least numberOfOpts; only the first numberOfMissingParts
    /// options keep a visible hole.
    /// </summary>
    struct PuzzleLevelParams
    {
        public int numberOfMissingParts;
        public int numberOfOpts;
        public int howManyGroups;
        public int howManyPtInEachGroup;
        public bool turnPieces;
        public PuzzleLevelParams(int _numberOfMissingParts, int _numberOfOpts, int _howManyGroups, int _howManyPtInEachGroup, bool _turnPieces)
        {
            numberOfMissingParts = _numberOfMissingParts;
            numberOfOpts = _numberOfOpts;
            howManyGroups = _howManyGroups;
            howManyPtInEachGroup = _howManyPtInEachGroup;
            turnPieces = _turnPieces;
        }
    }
    /// <summary>
    /// Indexed by difficulty level. For example, level 2 draws 7 groups × 2 points = 14 points,
    /// uses 5 of them for options and leaves 3 holes open.
    /// </summary>
    List<PuzzleLevelParams> levelParams=new List<PuzzleLevelParams>()
    {
        //++level             number of missing parts, how many options
        new PuzzleLevelParams(1,3,9,1,false),
        new PuzzleLevelParams(2,4,8,1,false),
        new PuzzleLevelParams(3,5,7,2,false),
        new PuzzleLevelParams(4,5,6,2,false),
        new PuzzleLevelParams(4,6,5,2,false),
        new PuzzleLevelParams(4,6,4,2,false),
        new PuzzleLevelParams(4,6,4,2,true),
        new PuzzleLevelParams(6,7,9,2,true),
        new PuzzleLevelParams(6,8,9,2,true),
        new PuzzleLevelParams(7,8,9,2,true),
    };

    /// <summary>
    /// One slot table per option count from 3 to 8; CreatePuzzle reads entry i for option i, so
    /// each array's length equals its count.
    /// </summary>
    Vector2[] ObjectPositionReferencesFor3Options= new Vector2[]
    {
        new Vector2(-2.25f,-8f),
        new Vector2(0,-8f),
        new Vector2(2.25f,-8f)
    };
    Vector2[] ObjectPositionReferencesFor4Options= new Vector2[]
    {
        new Vector2(-3f,-8f),
        new Vector2(-1f,-8f),
        new Vector2(1f,-8f),
        new Vector2(3f,-8f)
    };
    Vector2[] ObjectPositionReferencesFor5Options= new Vector2[]
    {
        new Vector2(-1f,-6.75f),
        new Vector2(1f,-6.75f),
        new Vector2(-2.25f,-8.7f),
        new Vector2(0f,-8.7f),
        new Vector2(2.25f,-8.7f)
    };
    Vector2[] ObjectPositionReferencesFor6Options= new Vector2[]
    {
        new Vector2(-2.25f,-6.75f),
        new Vector2(0,-6.75f),
        new Vector2(2.25f,-6.75f),

        new Vector2(-2.25f,-8.7f),
        new Vector2(0,-8.7f),
        new Vector2(2.25f,-8.7f)
    };
    Vector2[] ObjectPositionReferencesFor7Options= new Vector2[]
    {
        new Vector2(-2.25f,-6.75f),
        new Vector2(0,-6.75f),
        new Vector2(2.25f,-6.75f),

        new Vector2(-3f,-8.7f),
        new Vector2(-1f,-8.7f),
        new Vector2(1f,-8.7f),
        new Vector2(3f,-8.7f)
    };
    Vector2[] ObjectPositionReferencesFor8Options= new Vector2[]
    {
        new Vector2(-3f,-6.75f),
        new Vector2(-1f,-6.75f),
        new Vector2(1f,-6.75f),
        new Vector2(3f,-6.75f),

        new Vector2(-3f,-8.7f),
        new Vector2(-1f,-8.7f),
        new Vector2(1f,-8.7f),
        new Vector2(3f,-8.7f)
    };

    /// <summary>
    /// The lists are rebuilt from the current children on every enable, and handlers added here are
    /// removed in OnDisable, so a disabled controller ignores input. All pieces start hidden until
    /// CreatePuzzle shows the ones a round needs.
    /// </summary>
    private void OnEnable()
    {
        options.Clear();
        questionParts.Clear();
        foreach (Transform child in optionsRoot)
        {
            options.Add(child.GetComponent<PuzzleOption>());
        }
        foreach (Transform child in questionPartsRoot)
        {
            questionParts.Add(child);
        }
        dragAndDropInteraction = GetComponent<DragAndDropInteraction>();
        dragAndDropInteraction.On2DDropMatch += DragAndDropInteraction_On2DDropMatch;
        dragAndDropInteraction.On2DDropUnMatch += DragAndDropInteraction_On2DDropUnMatch;
        dragAndDropInteraction.On2DDropNowhere += DragAndDropInteraction_On2DDropNowhere;
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        // Must run before any CreatePuzzle call, which indexes grid.
        CreateGrids();

        foreach (PuzzleOption child in options)
        {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in questionParts)
        {
            child.gameObject.SetActive(false);
        }

        UpdateLevelDifficultiesFromServer();
        NewQuestionBackground();
    }


    private void OnDisable()
    {
        // Fetches the component again rather than using the cached field, then removes each
        // handler OnEnable added.
        dragAndDropInteraction = GetComponent<DragAndDropInteraction>();
        dragAndDropInteraction.On2DDropMatch -= DragAndDropInteraction_On2DDropMatch;
        dragAndDropInteraction.On2DDropUnMatch -= DragAndDropInteraction_On2DDropUnMatch;
        dragAndDropInteraction.On2DDropNowhere -= DragAndDropInteraction_On2DDropNowhere;
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }

    private void OnDestroy()
    {
        OnControllerDestroyed();
    }
    private void UpdateLevelDifficultiesFromServer()
    {
    }

    /// <summary>
    /// Picks a random question sprite and gives it to the question image and every option
    /// background, the same steps as NewQuestionBackground; possibleQuestionSprites must not be
    /// empty.
    /// </summary>
    public void AnimationEndEvent()
    {
        Sprite questionSprite = possibleQuestionSprites[UnityEngine.Random.Range(0, possibleQuestionSprites.Count)];
        questionImage.sprite = questionSprite;
        foreach (var option in options)
        {
            option.SetBackGroundImage(questionSprite);
        }
    }


    private void CreateGrids()
    {
        // Each cell is startPtRef shifted by whole steps. With markers 0.54 apart in x and 0.545
        // in y and startPtRef at (-1.65, -1.946), grid[2,3] = (-1.65 + 2×0.54, -1.946 + 3×0.545) =
        // (-0.57, -0.311).
        grid = new Vector2[numberOfColumns, numberOfRows];

        for (int c = 0; c < numberOfColumns; c++)
        {
            for (int r = 0; r < numberOfRows; r++)
            {
                // The step is read from the markers' positions at the time OnEnable runs, so
                // moving them changes the grid on the next enable.
                float columnStep = shiftAmountRef.position.x - startPtRef.position.x;
                float rowStep = shiftAmountRef.position.y - startPtRef.position.y;
                grid[c, r] = startPtRef.position + columnStep * c * Vector3.right + rowStep * r * Vector3.up;
            }
        }
    }

    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        // Only a touch that hits a PuzzleOption starts a drag. The option's match collider is
        // passed as the target, which ties the drag to the hole PrepareOption assigned.
        PuzzleOption puzzleOption = Util.Ray2DFromMainCamera<PuzzleOption>(inputPosition);
        if (puzzleOption)
        {//start stuff via offset settings
            dragAndDropInteraction.StartDragging(puzzleOption.GetComponent<BoxCollider2D>(), puzzleOption.GetMyMatch().GetComponent<BoxCollider2D>(), true);
            // Raises the piece's sorting order while it is dragged; every drop handler lowers it
            // again.
            puzzleOption.UpLayer();
        }
    }

    private void DragAndDropInteraction_On2DDropNowhere(Collider2D draggingObject, Collider2D targetObject)
    {
        // A drop on nothing only restores the sorting order and counts as no answer.
        if (draggingObject.GetComponent<PuzzleOption>())
        {
            draggingObject.GetComponent<PuzzleOption>().ResetLayer();
        }
    }

    private void DragAndDropInteraction_On2DDropUnMatch(Collider2D draggingObject, Collider2D targetObject, Collider2D droppedOnObject)
    {
        // A drop onto another option is ignored; any other unmatched drop is a wrong answer.
        PuzzleOption puzzleOption = droppedOnObject.GetComponent<PuzzleOption>();
        if (puzzleOption != null){
            return;
        }
        OnWrongAnswer();
        isLatestAnswerWrong=true;
        consecutiveRightAnsIndex = 0;
        if (draggingObject.GetComponent<PuzzleOption>())
        {
            draggingObject.GetComponent<PuzzleOption>().ResetLayer();
        }
        // Colliders go off at once so no new drag can start during the wait in
        // CreatePuzzleWithDelay.
        OptionsColliderState(false);
        StartCoroutine(CreatePuzzleWithDelay(true));
    }
    private void DragAndDropInteraction_On2DDropMatch(Collider2D draggingObject, Collider2D targetObject)
    {
        PuzzleOption puzzleOption = draggingObject.GetComponent<PuzzleOption>();
        if (puzzleOption)
        {
            // The placed piece is locked in place: its collider goes off so it cannot be dragged
            // again, and its outline is hidden.
            puzzleOption.ResetLayer();
            puzzleOption.ColliderState(false);
            puzzleOption.OutlineState(false);

        }
        else
        {
            Debug.LogError("yok oyle bir comp");
        }
        // DOTween moves and rotates the piece onto the hole over 0.5 s, so a turned piece ends up
        // aligned with its hole.
        draggingObject.transform.DOMove(targetObject.transform.position, .5f);
        draggingObject.transform.DORotate(targetObject.transform.eulerAngles, .5f);
        // The hole must be deactivated before the scan below, which treats any still-active
        // question part as unfilled. The puzzle counts as solved only when no part remains active.
        targetObject.gameObject.SetActive(false);

        bool isRightWay = true;
        foreach (var item in questionParts)
        {
            if (item.gameObject.activeInHierarchy)
            {
                isRightWay = false;
                break;
            }
        }

        if (isTutorial)
        {
            // In the tutorial, each matched drop advances the hand guide.
            TutorialHandController.Instance.ClickAction();
        }

        if (isRightWay)
        {
            // A tutorial completion still raises OnRightAnswer but does not add to the streak.
            OnRightAnswer();
            isLatestAnswerWrong=false;
            if(!isTutorial){
            consecutiveRightAnsIndex++;
            }
            StartCoroutine(CreatePuzzleWithDelay(true));
        }
    }

    /// <summary>
    /// Options show the same sprite as the question image, so each piece's masked picture matches
    /// the area of its hole. This runs from OnEnable and after each answer.
    /// </summary>
    void NewQuestionBackground()
    {
        Sprite questionSprite = possibleQuestionSprites[UnityEngine.Random.Range(0, possibleQuestionSprites.Count)];
        questionImage.sprite = questionSprite;
        foreach (var option in options)
        {
            option.SetBackGroundImage(questionSprite);
        }
    }


    /// <summary>
    /// Both answer paths use this. Colliders go off, and after 0.7 s the background is optionally
    /// replaced and OnNextPuzzleRequest fires. CreatePuzzle is what turns the colliders back on.
    /// </summary>
    IEnumerator CreatePuzzleWithDelay(bool changeBackGround)
    {
        OptionsColliderState(false);
        yield return new WaitForSeconds(.7f);
        if (changeBackGround)
        {
            NewQuestionBackground();
        }
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }




    /// <summary>
    /// Lays out one round. Options 0 to numberOfOpts-1 and their parts are shown, put on random
    /// grid cells, given random shapes and flown to shuffled bottom slots. Afterwards only the
    /// first numberOfMissingParts parts stay visible as holes.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial=false)
    {
        isTutorial=_isTutorial;
        OptionsColliderState(true);

        foreach (var option in options)
        {
            option.OutlineState(true);
        }
        // Levels past the table use the last row; for example, level 15 plays as level 9.
        if (gameDifficultyLevel > levelParams.Count - 1)
        {
            gameDifficultyLevel = levelParams.Count - 1;
        }
        int numberOfMissingParts = levelParams[gameDifficultyLevel].numberOfMissingParts;
        int numberOfOpts = levelParams[gameDifficultyLevel].numberOfOpts;
        int groups = levelParams[gameDifficultyLevel].howManyGroups;
        int ptForEachGroup = levelParams[gameDifficultyLevel].howManyPtInEachGroup;
        bool turnPieces = levelParams[gameDifficultyLevel].turnPieces;

        // Everything is hidden first, so pieces left over from a larger earlier round disappear.
        for (int i = 0; i < options.Count; i++)
        {
            options[i].gameObject.SetActive(false);
            questionParts[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < numberOfOpts; i++)
        {
            options[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < numberOfOpts; i++)
        {
            questionParts[i].gameObject.SetActive(true);
        }

        // Capped at 2 because the narrowest groups span only two columns, and GetFromGrid needs
        // distinct columns.
        if (ptForEachGroup > 2)
        {
            ptForEachGroup = 2;
        }

        List<Group> originalGroupList=new List<Group>(groupList);
        // The tutorial picks 3 of groups 0–4, which lie in rows 0–6, whatever the level's group
        // count is.
        if(isTutorial){
            originalGroupList= new List<Group>()
            {
                groupList[0],
                groupList[1],
                groupList[2],
                groupList[3],
                groupList[4]
            };
            groups=3;
        }


        // Group indexes are distinct. Their points are added in pick order, and only the first
        // numberOfOpts points are used.
        List<int> indexesForGroups = GiveMeRandomNumber(groups, 0, originalGroupList.Count);

        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < indexesForGroups.Count; i++)
        {
            List<Vector2> taminanlar = GetFromGrid(originalGroupList[indexesForGroups[i]], ptForEachGroup);
            foreach (Vector2 item in taminanlar)
            {
                points.Add(item);
            }
        }
        List<Vector2> newPositions = new List<Vector2>();
        for (int i = 0; i < numberOfOpts; i++)
        {
            // Points hold column and row as floats; they are cast back to ints to index grid.
            questionParts[i].transform.position = grid[(int)points[i].x, (int)points[i].y];
            options[i].transform.position = questionParts[i].transform.position;

            int spriteIndex = UnityEngine.Random.Range(0, possibleOptionSprites.Count);
            Sprite luckysprite = possibleOptionSprites[spriteIndex];
            //bu kod bloğu puzzle'a derinlik katar, görmezden gelebilirsiniz
            if (UnityEngine.Random.Range(0, 4) < 2 && (i - 1) >= 0)
            {
                // Random.Range(0, 4) yields 0–3, so about half the time a part after the first
                // reuses the previous part's shape. Its index is looked up again so the outline
                // stays paired with that shape.
                luckysprite = questionParts[i - 1].GetComponent<SpriteMask>().sprite;
                spriteIndex = possibleOptionSprites.FindIndex(a => a == luckysprite);
            }

            // The hole and the option share a mask sprite, and the outline is read at the same
            // index, so possibleOptionSprites and possibleOptionSpritesOutline must be aligned.
            questionParts[i].GetComponent<SpriteMask>().sprite = luckysprite;
            options[i].PrepareOption(grid[(int)points[i].x, (int)points[i].y], questionImage.transform.position, questionParts[i], luckysprite, turnPieces);
            options[i].SetOutlineSprite(possibleOptionSpritesOutline[spriteIndex]);
            //bottom

            if (numberOfOpts == 3)
            {
                Vector2 pos = ObjectPositionReferencesFor3Options[i];
                // The three-option row is raised by 1.2 units only in the tutorial, and only when
                // IPhoneXControlers.IsIphoneIsXSerie() returns false.
                if (isTutorial&&!IPhoneXControlers.IsIphoneIsXSerie())
                {
                    pos += Vector2.up * 1.2f;
                }
                newPositions.Add(pos);
            }
            else if (numberOfOpts == 4)
            {
                newPositions.Add(ObjectPositionReferencesFor4Options[i]);
            }
            else if (numberOfOpts == 5)
            {
                newPositions.Add(ObjectPositionReferencesFor5Options[i]);
            }
            else if (numberOfOpts == 6)
            {
                newPositions.Add(ObjectPositionReferencesFor6Options[i]);
            }
            else if (numberOfOpts == 7)
            {
                newPositions.Add(ObjectPositionReferencesFor7Options[i]);
            }
            else if (numberOfOpts == 8)
            {
                newPositions.Add(ObjectPositionReferencesFor8Options[i]);
            }
        }
        // newPositions holds one slot per option in table order. It is passed by ref to
        // Helpers.RandomizeList, and option i takes whatever entry i holds after that call.
        Helpers.RandomizeList(ref newPositions);
        for (int i = 0; i < numberOfOpts; i++)
        {
            // Each option starts at (0, -13), five units below the middle three-option slot, and
            // tweens to its slot over 0.3 s.
            options[i].transform.position = ObjectPositionReferencesFor3Options[1]+Vector2.down*5;
            options[i].transform.DOMove(newPositions[i], 0.3f);
        }
        //throw missing parts
        for (int i = questionParts.Count; i > numberOfMissingParts; i--)
        {
            // Hides each part at index numberOfMissingParts or higher. For example, with 5 options
            // and 3 missing parts, parts 3 and 4 are hidden, so options 3 and 4 have no visible
            // hole.
            questionParts[i-1].gameObject.SetActive(false);
        }

        StartCoroutine(ShowTutorialIfEnabled());

    }


    /// <summary>
    /// Waits 0.7 s, longer than the 0.3 s option tween, so option 0's position is read after it
    /// lands. It then queues the hand to move from option 0 to its hole, questionParts[0].
    /// </summary>
    IEnumerator ShowTutorialIfEnabled() {
        yield return new WaitForSeconds(.7f);
        if (isTutorial) {
            Queue<TutorialHandClass> handCoorQueue = new Queue<TutorialHandClass>();
            TutorialHandClass first = new TutorialHandClass();
            first.postition = options[0].transform.position;
            first.isRequireClickAnimation = false;
            first.isWaitingClickAction = true;
            handCoorQueue.Enqueue(first);
            TutorialHandClass second = new TutorialHandClass();
            second.postition = questionParts[0].transform.position;
            second.isRequireClickAnimation = false;
            second.isWaitingClickAction = true;
            handCoorQueue.Enqueue(second);
            TutorialHandController.Instance.AnimateHandToPositions(handCoorQueue, true);

            StartCoroutine(FakeClickActionForTutorial());
        }
    }

    /// <summary>
    /// Two seconds later it calls ClickAction once, the same call a matched tutorial drop makes.
    /// </summary>
    IEnumerator FakeClickActionForTutorial() {
        yield return new WaitForSeconds(2);
        TutorialHandController.Instance.ClickAction();
    }

    /// <summary>
    /// Picks amount distinct columns and amount distinct rows within the group's inclusive bounds
    /// and pairs them by index, so no two points share a row or column. For example, group
    /// (3,4)-(4,6) with amount 2 could give columns [4,3] and rows [6,4], which yields (4,6) and
    /// (3,4).
    /// </summary>
    private List<Vector2> GetFromGrid(Group group, int amount)
    {
        List<Vector2> points = new List<Vector2>();
        List<int> columns = GiveMeRandomNumber(amount, group.x1, group.x2 + 1);
        List<int> rows = GiveMeRandomNumber(amount, group.y1, group.y2 + 1);
        for (int i = 0; i < amount; i++)
        {
            points.Add(new Vector2(columns[i], rows[i]));
        }
        return points;
    }
    /// <summary>
    /// Draws values from [min, max) and keeps only new ones until amount distinct values are found;
    /// amount 0 returns an empty list. If the range is too small, for example amount 3 with min 3
    /// and max 5, it logs and returns null.
    /// </summary>
    private List<int> GiveMeRandomNumber(int amount, int min, int max)
    {

        List<int> randomNumbers = new List<int>();
        if (amount > (max - min))
        {
            Debug.LogError("random number can't be created");
            return null;
        }
        while (randomNumbers.Count < amount)
        {
            int randomIndex = UnityEngine.Random.Range(min, max);
            if (!randomNumbers.Contains(randomIndex))
            {
                randomNumbers.Add(randomIndex);
            }
        }
        return randomNumbers;
    }

    /// <summary>
    /// Applies to every option, hidden ones included.
    /// </summary>
    void OptionsColliderState(bool state)
    {
        foreach (var option in options)
        {
            option.ColliderState(state);
        }
    }
}
