/*
 * Runs one round of a memory puzzle: CreatePuzzle picks distinct random sprites as the question,
 * hides them on random cells of a grid sized from levelParams, and ShowGrids lays the grid out and
 * starts a coroutine chain that flips the cards face up, waits the level's show time, flips them
 * back and brings in the question row. Taps are then matched in order against questionSprites;
 * finding all of them raises OnRightAnswer, any other card raises OnWrongAnswer, and either way
 * OnNextPuzzleRequest fires after one flip. OnEnable must run before CreatePuzzle, since it fills
 * gridElements and questionElements from the children of gridRoot and questionRoot.
 * gridEntersScene and oldGridSize carry over between puzzles, so the slide-in plays only on the
 * first show or when the column count changes.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;
using Facebook.Unity;

public class MemoryGridController : MonoBehaviour
{
    /// <summary>
    /// gridRoot holds the cards and questionRoot the question row; both slide in from
    /// enterSceneOriginRef, each start/end pair bounds the layout for one grid size, and
    /// questionRefFor1..4 give the question row's start point for 1 to 4 items.
    /// </summary>
    [SerializeField]
    Transform gridRoot, questionRoot,
              gridBackground, enterSceneOriginRef,
              questionRefFor1, questionRefFor2, questionRefFor3, questionRefFor4,
              startPtFor2Grid, endPtFor2Grid, startPtFor3Grid, endPtFor3Grid, startPtFor4Grid, endPtFor4Grid;
    [SerializeField]
    List<Sprite> possibleSprites;
    /// <summary>
    /// Each scaler is the localScale given to every card for grids of up to 4, 9 or 16 cells.
    /// </summary>
    [SerializeField]
    Vector2
              scalerFor2Grid,
              scalerFor3Grid,
              scalerFor4Grid,
              gridOriginalPos;
    List<MemoryGridElement> gridElements = new List<MemoryGridElement>();
    List<MemoryGridElement> questionElements = new List<MemoryGridElement>();
    /// <summary>
    /// Sprites the player still has to find, in order; index 0 is the next expected answer and is
    /// removed on each correct tap.
    /// </summary>
    List<Sprite> questionSprites = new List<Sprite>();

    /// <summary>
    /// enterSceneTime is in seconds and is used both as the slide-in tween length and as a wait;
    /// cardsShowTime is copied from the chosen level.
    /// </summary>
    float enterSceneTime = 0.2f, cardsShowTime;
    int _gameDifficultyTest;
    bool
              canClickToSkip,
              isClickedToSkip;
    int
              numberOfItemInQuest;
    /// <summary>
    /// Each event starts with an empty delegate, so raising it with no subscribers does nothing.
    /// </summary>
    public static event Action OnRightAnswer = delegate { },
                               OnWrongAnswer = delegate { },
                               OnControllerDestroyed = delegate { };
    public static event Action<bool> OnNextPuzzleRequest = delegate { };
    /// <summary>
    /// Grid cells holding the answer sprites, in question order, used to place the tutorial hand.
    /// </summary>
    List<MemoryGridElement> rightAnsForTutorial = new List<MemoryGridElement>();

    //for Tutorial
    bool isTutorial, gridEntersScene;
    /// <summary>
    /// Column count of the previous puzzle; 0 means no puzzle has been built yet.
    /// </summary>
    int
             oldGridSize;
    /// <summary>
    /// Index of the highlighted question card, which is the one the next tap must match.
    /// </summary>
    int
           questionActiveFrameIndex;
    struct LevelParams
    {
        public float showTime;
        public int numberOfColumn;
        public int numberOfRow;
        public int numberOfItemsInQuestion;
        public LevelParams(float showTime, int numberOfColumn, int numberOfRow, int numberOfItemsInQuestion)
        {
            this.showTime = showTime;
            this.numberOfColumn = numberOfColumn;
            this.numberOfRow = numberOfRow;
            this.numberOfItemsInQuestion= numberOfItemsInQuestion;
        }
    }
    /// <summary>
    /// Indexed by difficulty; for example, index 4 gives a 3x3 grid with 2 items to find and a 1.2
    /// s show time, and at most 4 items are asked, so questionRoot needs at least 4 cards.
    /// </summary>
    List<LevelParams> levelParams = new List<LevelParams>()
    {
        new LevelParams(1, 2, 2, 1),
        new LevelParams(1, 2, 2, 2),
        new LevelParams(1, 2, 2, 3),
        new LevelParams(1, 2, 2, 4),
        new LevelParams(1.2f, 3, 3, 2),
        new LevelParams(1, 3, 3, 3),
        new LevelParams(1, 3, 3, 4),
        new LevelParams(1.2f, 4, 4, 3),
        new LevelParams(1, 4, 4, 3),
        new LevelParams(1.2f, 4, 4, 4),
    };


    #region OnEnable/OnDisable
    /// <summary>
    /// Children of gridRoot without a MemoryGridElement are skipped, while every child of
    /// questionRoot is added; child order sets which card takes which layout slot.
    /// </summary>
    void OnEnable()
    {
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        UpdateLevelDifficultiesFromServer();
        gridElements.Clear();
        questionElements.Clear();
        foreach (Transform _child in gridRoot)
        {
           
            if (_child.GetComponent<MemoryGridElement>()) {
            
                gridElements.Add(_child.GetComponent<MemoryGridElement>());
            }
        }
        foreach (Transform _child in questionRoot)
            questionElements.Add(_child.GetComponent<MemoryGridElement>());

        gridEntersScene = true;
       
    }

    /// <summary>
    /// Lets listeners know the controller is gone.
    /// </summary>
    void OnDestroy()
    {
        OnControllerDestroyed();
    }

    /// <summary>
    /// Stopping all coroutines here also drops any pending flip, reveal or next-puzzle request.
    /// </summary>
    void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
        StopAllCoroutines();
    }
    #endregion

    #region SetGridParameters

    void UpdateLevelDifficultiesFromServer()
    {
    }
    #endregion

    #region Input
    /// <summary>
    /// Example with questionSprites [A, B]: tapping A removes it, disables that card's collider,
    /// hides question card 0 and highlights card 1; tapping B then empties the list and raises
    /// OnRightAnswer, while tapping any card not holding the head sprite ends the round as wrong.
    /// </summary>
    void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        MemoryGridElement _ge = Util.Ray2DFromMainCamera<MemoryGridElement>(inputPosition);
        if (_ge)
        {
            if (isTutorial)
            {
                TutorialHandController.Instance.ClickAction();
            }
            _ge.AnimateFlipFront();
            if (_ge.MyIcon == questionSprites[0])
            {
                questionSprites.RemoveAt(0);
                // With its collider off, a card already found cannot be tapped again.
                _ge.SetColliderState(false);
                questionElements[questionActiveFrameIndex].gameObject.SetActive(false);
                questionActiveFrameIndex++;
                questionElements[questionActiveFrameIndex].CardSelectedState(true);
                if (questionSprites.Count == 0)
                {
                    OnRightAnswer();
                    Success();
                }
            }
            else
            {
                WrongAnswer();
            }
        }
    }

    /// <summary>
    /// All colliders are turned off so no further tap is taken before the next puzzle.
    /// </summary>
    void Success()
    {
        print("success");
        GridElementsColliderState(false);
        StartCoroutine(CallNextPuzzleWithDelay(false));
    }

    void WrongAnswer()
    {
        print("wrong");
        GridElementsColliderState(false);
        OnWrongAnswer();
        StartCoroutine(CallNextPuzzleWithDelay(true));
    }

    /// <summary>
    /// Waiting one flip plus 0.1 s lets the last tapped card finish turning before the next puzzle
    /// is requested.
    /// </summary>
    IEnumerator CallNextPuzzleWithDelay(bool isLatestAnswerWrong)
    {
        yield return new WaitForSeconds(gridElements[0].flipAnimationDuration + 0.1f);
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }
    #endregion
  
    /// <summary>
    /// Handles to the running reveal coroutines, kept so ResetAnimationCoroutines can stop them.
    /// </summary>
    IEnumerator m_animateFlipFrontWithDelayCO;
    IEnumerator m_animateGridCardsFlipBackCO;

    void ResetAnimationCoroutines()
    {
        canClickToSkip = false;
        if (m_animateFlipFrontWithDelayCO != null)
        {
            StopCoroutine(m_animateFlipFrontWithDelayCO);
            m_animateFlipFrontWithDelayCO = null;
        }
        if (m_animateGridCardsFlipBackCO != null)
        {
            StopCoroutine(m_animateGridCardsFlipBackCO);
            m_animateGridCardsFlipBackCO = null;
        }
    }
    #region CreatelevelMethods
    /// <summary>
    /// Leaving the tutorial stops any reveal still running from the tutorial puzzle; a difficulty
    /// above the table is clamped to the last entry, so 15 becomes 9.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        if (isTutorial && !_isTutorial)
        {
            ResetAnimationCoroutines();
        }
        isTutorial = _isTutorial;
        if (gameDifficultyLevel > levelParams.Count - 1)
        {
            gameDifficultyLevel = levelParams.Count - 1;
        }

        // A changed column count makes the grid slide in again, since its layout and scale change.
        if (oldGridSize == 0 || levelParams[gameDifficultyLevel].numberOfColumn != oldGridSize)
        {
            gridEntersScene = true;
        }

        oldGridSize = levelParams[gameDifficultyLevel].numberOfColumn;
        GridElementsColliderState(false);
        //create the puzzle to show
        List<Sprite> tempSpriteList = new List<Sprite>(possibleSprites);
        questionSprites = new List<Sprite>();
        // Sprites are drawn without replacement from a copy, so question items are distinct and
        // possibleSprites must hold at least as many sprites as the level asks for.
        for (int _answerCounter = 0; _answerCounter < levelParams[gameDifficultyLevel].numberOfItemsInQuestion; _answerCounter++)
        {
            int _rndIndex = UnityEngine.Random.Range(0, tempSpriteList.Count);
            Sprite _sprite = tempSpriteList[_rndIndex];
            questionSprites.Add(_sprite);
            tempSpriteList.RemoveAt(_rndIndex);
        }
        // set the Icon sprites in the question grid
        for (int _i = 0; _i < questionSprites.Count; _i++)
        {
            // The question cards about to be used are cleared and hidden until ShowQuestionArea
            // brings them in.
            questionElements[_i].MyIcon = null;
            questionElements[_i].gameObject.SetActive(false);
        }
        for (int _i = 0; _i < questionSprites.Count; _i++)
        {
            questionElements[_i].MyIcon = questionSprites[_i];
        }
        //reset grid elements
        for (int _j = 0; _j < gridElements.Count; _j++)
        {
            // Every cell is cleared first, so only the chosen cells show an icon.
            gridElements[_j].MyIcon = null;
        }
        //set the icons in grid
        rightAnsForTutorial = new List<MemoryGridElement>();
        // The cell indices 0 to columns*rows-1 are reordered by Helpers.RandomizeList and the
        // first N get the answer sprites; for a 3x3 grid with 2 items, the cells at the first two
        // reordered indices get question sprites 0 and 1.
        List<int> tempNumbrList = new List<int>();
        int _totalElementsInTheGrid = levelParams[gameDifficultyLevel].numberOfColumn * levelParams[gameDifficultyLevel].numberOfRow;
        for (int _i = 0; _i < _totalElementsInTheGrid; _i++)
        {
            tempNumbrList.Add(_i);
        }
        Helpers.RandomizeList(ref tempNumbrList);
        for (int _j = 0; _j < questionSprites.Count; _j++)
        {
            gridElements[tempNumbrList[_j]].MyIcon = questionSprites[_j];
            rightAnsForTutorial.Add(gridElements[tempNumbrList[_j]]);
        }
        // To enter scene and show Pictures 
        cardsShowTime = levelParams[gameDifficultyLevel].showTime;
        numberOfItemInQuest = levelParams[gameDifficultyLevel].numberOfItemsInQuestion;
        // The question row stays hidden until the cards have been shown and flipped back.
        questionRoot.gameObject.SetActive(false);
        ShowGrids(levelParams[gameDifficultyLevel].numberOfColumn, levelParams[gameDifficultyLevel].numberOfRow);

        float _totalTimeForThisGridToAnimate = enterSceneTime + levelParams[gameDifficultyLevel].showTime + gridElements[0].flipAnimationDuration;
    }


    /// <summary>
    /// The scale and layout bounds are picked by cell count: up to 4 cells uses the 2-grid set, up
    /// to 9 the 3-grid set, up to 16 the 4-grid set; only the first columns*rows cards are
    /// activated and placed on the positions from Util.CreateGridList.
    /// </summary>
    void ShowGrids(int column, int row)
    {
        for (int _i = 0; _i < gridElements.Count; _i++)
        {
            gridElements[_i].gameObject.SetActive(false);
            gridElements[_i].ShowFront();
        }
        gridRoot.transform.localScale = Vector3.one;
        Vector2
           _cellScale2x2Grid = scalerFor2Grid,
           _cellScale3x3Grid = scalerFor3Grid,
           _cellScale4x4Grid = scalerFor4Grid,
           _selectedScaler = Vector2.zero,
           _selectedStartPoint = Vector2.zero,
           _selectedEndPoint = Vector2.zero;

        if (column * row <= 4)
        {
            _selectedScaler = _cellScale2x2Grid;
            _selectedStartPoint = startPtFor2Grid.position;
            _selectedEndPoint = endPtFor2Grid.position;
        }
        else if (column * row <= 9)
        {
            _selectedScaler = _cellScale3x3Grid;
            _selectedStartPoint = startPtFor3Grid.position;
            _selectedEndPoint = endPtFor3Grid.position;
        }
        else if (column * row <= 16)
        {
            _selectedScaler = _cellScale4x4Grid;
            _selectedStartPoint = startPtFor4Grid.position;
            _selectedEndPoint = endPtFor4Grid.position;
        }
        for (int _i = 0; _i < gridElements.Count; _i++)
        {
            gridElements[_i].transform.localScale = _selectedScaler;
        }
        List<Vector2>
          gridPositions = Util.CreateGridList(column, row, _selectedStartPoint, _selectedEndPoint);
        for (int _i = 0; _i < column * row; _i++)
        {
            gridElements[_i].gameObject.SetActive(true);
            gridElements[_i].transform.position = gridPositions[_i];
        }
        // Shrinks the grid to 0.9 of its size; the tutorial instead sets it to 0.7.
        gridRoot.transform.localScale *= 0.9f;

        //positions of grid
        Vector3 _originalPosition = gridRoot.transform.position;
        //set grid behind the screen at start
        if (isTutorial)
        {
            gridRoot.transform.localScale = Vector3.one * 0.7f;
        }
        // The grid is moved to the off-screen origin, then tweened back to where it was when
        // entering, or snapped back otherwise.
        gridRoot.transform.position = enterSceneOriginRef.position;
        //animate to original position
        if (gridEntersScene)
        {
            gridRoot.transform.DOMove(_originalPosition, enterSceneTime);
        }
        else
        {
            gridRoot.transform.position = _originalPosition;
        }
        // The handle is stored so ResetAnimationCoroutines can stop it.
        m_animateFlipFrontWithDelayCO = AnimateFlipFrontWithDelay();
        StartCoroutine(m_animateFlipFrontWithDelayCO);
    }

    /// <summary>
    /// Example with a grid entering, 1 s show time and 0.4 s flip: wait 0.2 s for the slide-in,
    /// flip all cards face up over 0.4 s, keep them up 1 s, then start the flip-back.
    /// </summary>
    IEnumerator AnimateFlipFrontWithDelay()
    {
        // The show time is captured at start, so a later CreatePuzzle changing cardsShowTime does
        // not alter this run.
        float showTime = cardsShowTime;
        for (var _i = 0; _i < gridElements.Count; _i++)
            gridElements[_i].ShowBack();

        // Clearing the flag here means the next puzzle of the same size waits only half the enter
        // time.
        if (gridEntersScene)
        {
            yield return new WaitForSeconds(enterSceneTime);
            gridEntersScene = false;
        }
        else
        {
            yield return new WaitForSeconds(enterSceneTime / 2);
        }

        for (var _i = 0; _i < gridElements.Count; _i++)
            gridElements[_i].AnimateFlipFront();

        yield return new WaitForSeconds(gridElements[0].flipAnimationDuration);

        // canClickToSkip is true only during a tutorial while the cards are face up.
        if (isTutorial)
        {
            canClickToSkip = true;
        }

        yield return new WaitForSeconds(showTime);

        if (isTutorial)
        {
            canClickToSkip = false;
        }
        m_animateGridCardsFlipBackCO = AnimateGridCardsFlipBack();
        StartCoroutine(m_animateGridCardsFlipBackCO);
    }

    /// <summary>
    /// Flips all cards back, brings in the question row and only after its slide-in enables the
    /// colliders, so taps count from that point on; in the tutorial the hand is queued to each
    /// answer cell in question order, 0.2 units below it.
    /// </summary>
    IEnumerator AnimateGridCardsFlipBack()
    {
        for (var _i = 0; _i < gridElements.Count; _i++)
            gridElements[_i].AnimateFlipBack();

        yield return new WaitForSeconds(gridElements[0].flipAnimationDuration);

        ShowQuestionArea(numberOfItemInQuest);

        yield return new WaitForSeconds(enterSceneTime);

        GridElementsColliderState(true);
      

        if (isTutorial)
        {
            Queue<TutorialHandClass> _classQueue = new Queue<TutorialHandClass>();
            for (int _i = 0; _i < questionSprites.Count; _i++)
            {
                TutorialHandClass _tutHandObj = new TutorialHandClass();
                _tutHandObj.postition = (Vector2)rightAnsForTutorial[_i].transform.position + Vector2.down * 0.2f;
                _tutHandObj.isRequireClickAnimation = true;
                _tutHandObj.isWaitingClickAction = true;
                _classQueue.Enqueue(_tutHandObj);
            }
            TutorialHandController.Instance.AnimateHandToPositions(_classQueue);
        }
    }

    /// <summary>
    /// All question cards are hidden and deselected, then the first n are shown; the row runs from
    /// the start point to its mirror across x = 0, so it is centred horizontally, and a single item
    /// starts at x = 0.
    /// </summary>
    void ShowQuestionArea(int numberOfElmntInQuestion)
    {
        questionRoot.gameObject.SetActive(true);
        for (var _i = 0; _i < questionElements.Count; _i++)
        {
            questionElements[_i].gameObject.SetActive(false);
            questionElements[_i].CardSelectedState(false);
        }
            
        for (var _i = 0; _i < numberOfElmntInQuestion; _i++)
            questionElements[_i].gameObject.SetActive(true);

        //showing answer
        Vector2 _selectedStartPoint = questionRefFor1.position;
        Vector2 _cellScale = Vector2.one;
        switch (numberOfElmntInQuestion)
        {
            case 1:
                _cellScale = Vector2.one * 0.5f;
                _selectedStartPoint = new Vector2(0, questionRefFor2.position.y);
                break;
            case 2:
                _selectedStartPoint = questionRefFor2.position;
                _cellScale = Vector2.one * 0.5f;
                break;
            case 3:
                _selectedStartPoint = questionRefFor3.position;
                _cellScale = Vector2.one * 0.4f;                
                break;
            case 4:
                _selectedStartPoint = questionRefFor4.position;
                _cellScale = Vector2.one * 0.4f;                
                break;            
        }
        // Each card slides from the off-screen origin to its slot, and the first card is
        // highlighted as the one to find.
        List<Vector2> _questionPositions = Util.CreateGridList(numberOfElmntInQuestion, 1, _selectedStartPoint, new Vector2(-_selectedStartPoint.x, _selectedStartPoint.y));
        for (var _i = 0; _i < numberOfElmntInQuestion; _i++)
        {
            questionElements[_i].transform.localScale = _cellScale;
            questionElements[_i].transform.position = enterSceneOriginRef.position;
            questionElements[_i].transform.DOMove(_questionPositions[_i], enterSceneTime);
        }
        questionActiveFrameIndex = 0;
        questionElements[questionActiveFrameIndex].CardSelectedState(true);
    }
    #endregion
    /// <summary>
    /// Turns tapping on or off for every card, including inactive ones.
    /// </summary>
    void GridElementsColliderState(bool state)
    {
        for (int _i = 0; _i < gridElements.Count; _i++)
            gridElements[_i].SetColliderState(state);
    }
}
