/*
 * Runs one puzzle round: a row of question cells shows icons, and the player must drag across grid
 * cells holding those icons in the same order. CreatePuzzle takes an item count and an open row
 * count from levelParams, lays out the question cells, and then PrepareGrids hides the answer as a
 * random path of adjacent cells and fills the remaining cells with other icons and decoys. The
 * touch callbacks compare each hit cell with question[answerIndex]. A mismatch or a completed path
 * disables every cell collider, raises a static event and, half a second later, raises
 * OnNextPuzzleRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BeeController : MonoBehaviour {

    /// <summary>
    /// Each event starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public static event Action OnRightAnswer = () => { }, OnWrongAnswer = () => { };
    /// <summary>
    /// The flag is true when the round ended on a wrong answer. It is raised 0.5 s after the answer
    /// by CreatePuzzleWithDelay.
    /// </summary>
    public static event Action<bool> OnNextPuzzleRequest = (isWrongAnswer) => { };
    public static event Action OnControllerDestroyed = () => { };
    
    /// <summary>
    /// One difficulty entry: how many icons the question shows and how many grid rows are
    /// activated.
    /// </summary>
    private struct LevelParams {
        public int numberOfItemInQuestion;
        public int numberOfOpenRow;

        public LevelParams(int numberOfItemInQuestion, int numberOfOpenRow) {
            this.numberOfItemInQuestion = numberOfItemInQuestion;
            this.numberOfOpenRow = numberOfOpenRow;
        }
    }
    
    /// <summary>
    /// Set by CreatePuzzle. When true, the question row is raised and the hand animation traces the
    /// answer path.
    /// </summary>
    private bool isTutorial;

    /// <summary>
    /// Every grid cell. Touch end unselects all of them, and an answer disables all of their
    /// colliders.
    /// </summary>
    [SerializeField]
    private List<BeeHexaCell> hexaCells = new List<BeeHexaCell>();

    /// <summary>
    /// Question cells in child order under questionCellsRoot, rebuilt in OnEnable. Only the first
    /// numberOfItemQuestion entries are used in a round.
    /// </summary>
    private List<BeeHexaCell> question = new List<BeeHexaCell>();

    [SerializeField]
    private Transform cellsRoot;

    [SerializeField]
    private Transform questionCellsRoot;

    [SerializeField]
    private List<Sprite> possibleCellIcons;

    /// <summary>
    /// Grid rows in order. The first numberOfOpenRow rows are shown and their child cells make up
    /// the playable grid.
    /// </summary>
    [SerializeField]
    private List<GameObject> rows;

    /// <summary>
    /// One anchor per question length (3 to 7). Its position is the left end of the question row,
    /// its x mirrored gives the right end, and its localScale is applied to every question cell.
    /// </summary>
    [SerializeField]
    private Transform startPt3obj;

    [SerializeField]
    private Transform startPt4obj;

    [SerializeField]
    private Transform startPt5obj;

    [SerializeField]
    private Transform startPt6obj;

    [SerializeField]
    private Transform startPt7obj;

    /// <summary>
    /// The y positions that cellsRoot snaps to for 2, 3 or 4 open rows. Any other row count leaves
    /// the root at y = 0.
    /// </summary>
    [SerializeField]
    private Transform grid2LineRef;

    [SerializeField]
    private Transform grid3LineRef;

    [SerializeField]
    private Transform grid4LineRef;

    public GameObject cellToDuplicate;

    /// <summary>
    /// Index in question of the next icon the player must hit. It also equals the number of cells
    /// correctly selected in the current touch.
    /// </summary>
    private int answerIndex;
    /// <summary>
    /// Cleared by CreatePuzzle, so drag input is ignored until a new touch starts or ends after a
    /// puzzle is built.
    /// </summary>
    private bool canGetInputOnMove = true;
    /// <summary>
    /// Copy of the current question length. The coroutines and tutorial code read it instead of
    /// taking it as a parameter.
    /// </summary>
    private int numberOfItemQuestion;

    private int consecutiveRightAnsIndex;
    
    private bool canClearOnInputEnd;
    
    private bool halfRightAns;

    /** Controller state = number of object in qnA(3,4,5,6,7) * number of open grid(2,3,4,5) */
    private List<LevelParams> levelParams = new List<LevelParams>() {
        new LevelParams(3, 2), new LevelParams(4, 2), new LevelParams(5, 2), new LevelParams(6, 2),
        new LevelParams(3, 3), new LevelParams(4, 3), new LevelParams(5, 3), new LevelParams(6, 3),
        new LevelParams(3, 4), new LevelParams(4, 4), new LevelParams(5, 4), new LevelParams(6, 4), new LevelParams(7, 4),
        new LevelParams(4, 4), new LevelParams(5, 4), new LevelParams(6, 4), new LevelParams(7, 4),
        new LevelParams(4, 5), new LevelParams(5, 5), new LevelParams(6, 5), new LevelParams(7, 5)
    };

    /// <summary>
    /// The question list must be filled before any touch arrives, because the touch handlers index
    /// it.
    /// </summary>
    private void OnEnable() {
        question.Clear();
        foreach (Transform questionCell in questionCellsRoot) {
            question.Add(questionCell.GetComponent<BeeHexaCell>());
        }

        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        CrossInput.OnTouchEndDetected += CrossInput_OnTouchEndDetected;
        CrossInput.OnTouchMoveDetected += CrossInput_OnTouchMoveDetected;
        
        
        // Replaces the built-in defaults entirely, so CreatePuzzle uses only the received
        // parameters from then on.
        UpdateLevelDifficultiesFromServer();
    }
    
    

    /// <summary>
    /// Unsubscribes the same handlers from the static input events so a disabled controller gets no
    /// touches.
    /// </summary>
    private void OnDisable() {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
        CrossInput.OnTouchEndDetected -= CrossInput_OnTouchEndDetected;
        CrossInput.OnTouchMoveDetected -= CrossInput_OnTouchMoveDetected;
    }

    private void OnDestroy() {
        OnControllerDestroyed();
    }

    /// <summary>
    /// Rebuilds levelParams from the selected level for GameType.BEE, with var1 as the question
    /// length and var2 as the open row count. The list index becomes the difficulty number passed
    /// to CreatePuzzle.
    /// </summary>
    private void UpdateLevelDifficultiesFromServer() {
        levelParams.Clear();
        FirebaseGameLevel gameLevel = FirebaseController.Instance.GetSelectedLevel(GameType.BEE);
        foreach (FirebaseGameParameters gameParameter in gameLevel.gameParameters) {
            levelParams.Add(new LevelParams(gameParameter.var1, gameParameter.var2));
        }
    }

    /// <summary>
    /// A lifted finger abandons any partial path: answerIndex returns to 0 and every cell is
    /// unselected. Cells selected during a still-valid partial answer get a punch animation first.
    /// </summary>
    private void CrossInput_OnTouchEndDetected(Vector2 inputPosition) {
        canGetInputOnMove = true;
        print("end unselect");
        answerIndex = 0;
        for (int i = 0; i < hexaCells.Count; i++) {
            // Read before UnSelect, because UnSelect clears isSelected.
            if (halfRightAns && hexaCells[i].isSelected){
                hexaCells[i].PuncScale();
            }
            hexaCells[i].UnSelect();
        }
    }

    /// <summary>
    /// The first cell touched must match question[0]. A hit resets nothing on success, and
    /// completion is only checked in the move handler.
    /// </summary>
    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition) {
        canGetInputOnMove = true;
        var pointedCell =
            Util.Ray2DFromMainCamera<BeeHexaCell>(inputPosition, -1, 100f);
        if (pointedCell) {
            // answerIndex is 0 here after any touch end, so this compares against the first
            // question icon.
            if (pointedCell.MyIcon == question[answerIndex].MyIcon) {
                pointedCell.Select();
                halfRightAns = true;
                answerIndex++;
            } else {
                pointedCell.Wrong();
                WrongAnswer();
            }
        }
    }

    /// <summary>
    /// Drag extends the path. Cells that are already selected are skipped, so hovering back over
    /// the path neither advances nor fails the answer.
    /// </summary>
    private void CrossInput_OnTouchMoveDetected(Vector2 inputPosition, Vector2 swipeAmount) {
        if (!canGetInputOnMove) {
            return;
        }

        var pointedCell =
            Util.Ray2DFromMainCamera<BeeHexaCell>(inputPosition, -1, 100f);
        
        if (pointedCell && !pointedCell.isSelected) {
            
            if (pointedCell.MyIcon == question[answerIndex].MyIcon) {
                pointedCell.Select();
                halfRightAns = true;
                answerIndex++;
                // Example: with a 5-icon question, the fifth matching cell brings answerIndex to 5
                // and ends the round as correct.
                if (numberOfItemQuestion == answerIndex) {
                    RightAnswer();
                }
            } else {
                pointedCell.Wrong();
                WrongAnswer();
            }
        }
    }

    /// <summary>
    /// Clears the partial-answer flag so the following touch end does not punch-scale cells, and
    /// turns off every collider so no further hits register before the next puzzle re-enables them.
    /// </summary>
    private void WrongAnswer() {
        halfRightAns = false;
        print("fail");
        canClearOnInputEnd = false;

        foreach (BeeHexaCell beeHexaCell in hexaCells) {
            beeHexaCell.Collider2DState(false);
        }

        OnWrongAnswer();

        // A wrong answer breaks the streak counter.
        consecutiveRightAnsIndex = 0;
        StartCoroutine(CreatePuzzleWithDelay(true));
    }

    /// <summary>
    /// Mirrors WrongAnswer: colliders are disabled so the completed path cannot be extended or
    /// failed during the 0.5 s delay.
    /// </summary>
    private void RightAnswer() {
        print("right ans");
        canClearOnInputEnd = false;
        
        halfRightAns = false;

        foreach (BeeHexaCell beeHexaCell in hexaCells) {
            beeHexaCell.Collider2DState(false);
        }

        OnRightAnswer();
        StartCoroutine(CreatePuzzleWithDelay(false));
    }

    /// <summary>
    /// The half-second pause lets the select or wrong feedback show before the next puzzle is
    /// requested.
    /// </summary>
    private IEnumerator CreatePuzzleWithDelay(bool isLatestAnswerWrong) {
        yield return new WaitForSeconds(.5f);
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }

    /// <summary>
    /// Builds a 4 by 5 grid of copies of cellToDuplicate. Every odd column is shifted up by half a
    /// row step, which gives the hexagonal stagger.
    /// </summary>
    private void CreateCells() {
        Vector2 firstCellPosition = new Vector2(-1.6f, -2.5f);
        Vector2 positionOffset = new Vector2(0.82f, 0.95f);

        int row = 4;
        int column = 5;
        for (int i = 0; i < row; i++) {
            for (int j = 0; j < column; j++) {
                GameObject newCell = Instantiate(cellToDuplicate,
                    new Vector2(firstCellPosition.x + positionOffset.x * i, firstCellPosition.y + j * positionOffset.y) +
                    Vector2.up * positionOffset.y / 2 * (i % 2),
                    Quaternion.identity);
                newCell.name = "Cell " + i + " " + j;
                newCell.SetActive(true);
                newCell.transform.parent = cellsRoot;
            }
        }
    }

    /**
     * Default gameDifficultyLevel number is:
     *  0 - 3 Question items, 2 row open
     *  1 - 4 Question items, 2 row open
     *  2 - 5 Question items, 2 row open
     *  3 - 6 Question items, 2 row open
     *  4 - 3 Question items, 3 row open
     *  5 - 4 Question items, 3 row open
     *  6 - 5 Question items, 3 row open
     *  7 - 6 Question items, 3 row open
     *  8 - 3 Question items, 4 row open
     *  9 - 4 Question items, 4 row open
     * 10 - 5 Question items, 4 row open
     * 11 - 6 Question items, 4 row open
     * 12 - 7 Question items, 4 row open
     * 13 - 4 Question items, 4 row open
     * 14 - 5 Question items, 4 row open
     * 15 - 6 Question items, 4 row open
     * 16 - 7 Question items, 4 row open
     * 17 - 4 Question items, 5 row open
     * 18 - 5 Question items, 5 row open
     * 19 - 6 Question items, 5 row open
     * 20 - 7 Question items, 5 row open
     */
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial) {
        
        // Blocks drag input until the player starts a fresh touch, so a finger still down from the
        // last round cannot act on the new grid.
        isTutorial = _isTutorial;
        canGetInputOnMove = false;
        
        // Out-of-range difficulties use the last entry. For example, 30 with 21 entries becomes
        // 20.
        if (gameDifficultyLevel >= levelParams.Count) {
            gameDifficultyLevel = levelParams.Count - 1;
        }
        
        // A shuffled copy of possibleCellIcons. Its first N icons become the question, so question
        // icons differ from each other as long as possibleCellIcons holds no duplicates.
        List<Sprite> sprites = new List<Sprite>(possibleCellIcons);

        Helpers.RandomizeList(ref sprites);
        int questionItemNumber = levelParams[gameDifficultyLevel].numberOfItemInQuestion;
        
        // Must be set before PrepareQuestionArea and PrepareGrids, which read this field.
        numberOfItemQuestion = levelParams[gameDifficultyLevel].numberOfItemInQuestion;

        answerIndex = 0;

        for (int i = 0; i < questionItemNumber; i++) {
            question[i].MyIcon = sprites[i];
        }

        // Collects the child cells of each active row. Only these cells take part in generation.
        List<BeeHexaCell> cellsToBeOpen = new List<BeeHexaCell>();

        int openRow = levelParams[gameDifficultyLevel].numberOfOpenRow;
        int k = 0;
        while (k < openRow) {
            rows[k].gameObject.SetActive(true);

            foreach (Transform item in rows[k].transform) {
                cellsToBeOpen.Add(item.GetComponent<BeeHexaCell>());
            }

            k++;
        }

        // Hides the rows past the open count left over from a bigger earlier level.
        for (int i = levelParams[gameDifficultyLevel].numberOfOpenRow; i < rows.Count; i++) {
            rows[i].gameObject.SetActive(false);
        }
        
        PrepareQuestionArea(questionItemNumber);
        PrepareGrids(cellsToBeOpen, levelParams[gameDifficultyLevel].numberOfOpenRow);
    }

    /// <summary>
    /// Lays the question cells evenly along a horizontal line whose ends are mirror images across x
    /// = 0. For a length outside 3 to 7, both ends and the scale stay at their zero and one
    /// defaults.
    /// </summary>
    private void PrepareQuestionArea(int numberOfItemInQuestion) {
        
        Vector2 pt1 = Vector2.zero;
        Vector2 pt2 = Vector2.zero;

        Vector3 scaleOfQuestionField = Vector3.one;
        
        if (numberOfItemInQuestion ==3) {
            pt1 = startPt3obj.position;
            pt2 = new Vector2(-startPt3obj.position.x, startPt3obj.position.y);
            scaleOfQuestionField = startPt3obj.localScale;
        }else if (numberOfItemInQuestion ==4) {
            pt1 = startPt4obj.position;
            pt2 = new Vector2(-startPt4obj.position.x, startPt4obj.position.y);
            scaleOfQuestionField = startPt4obj.localScale;
        }else if (numberOfItemInQuestion ==5) {
            pt1 = startPt5obj.position;
            pt2 = new Vector2(-startPt5obj.position.x, startPt5obj.position.y);
            scaleOfQuestionField = startPt5obj.localScale;
        }else if (numberOfItemInQuestion ==6) {
            pt1 = startPt6obj.position;
            pt2 = new Vector2(-startPt6obj.position.x, startPt6obj.position.y);
            scaleOfQuestionField = startPt6obj.localScale;
        }else if (numberOfItemInQuestion ==7) {
            pt1 = startPt7obj.position;
            pt2 = new Vector2(-startPt7obj.position.x, startPt7obj.position.y);
            scaleOfQuestionField = startPt7obj.localScale;
        }

        // The result is indexed [i, 0], with one position per question cell.
        Vector2[,] questionFieldPos = Util.CreateGrid(numberOfItemInQuestion, 1, pt1, pt2);
        
        foreach (BeeHexaCell beeHexaCell in question) {
            beeHexaCell.transform.localScale = scaleOfQuestionField;
        }

        // In tutorial mode the question row is raised 2 units, except on devices where
        // IsIphoneIsXSerie returns true.
        if (isTutorial && !IPhoneXControlers.IsIphoneIsXSerie()) {
            for (int i = 0; i < numberOfItemQuestion; i++) {
                questionFieldPos[i, 0] = questionFieldPos[i, 0] + Vector2.up*2;
            }
        }

        StartCoroutine(ShowQuestionAreaRoutine(questionFieldPos));

        // Hides question cells left active by a longer earlier question.
        for (int i = numberOfItemInQuestion; i < question.Count; i++) {
            question[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places all cells while hidden, then reveals them one every 0.2 s. DOScale with From tweens
    /// from 0.1 larger back to the current scale, so 5 items take about 1 s to appear.
    /// </summary>
    private IEnumerator ShowQuestionAreaRoutine(Vector2[,] questionPos) {
        for (int i = 0; i < numberOfItemQuestion; i++) {
            question[i].gameObject.SetActive(false);
            question[i].transform.position = questionPos[i, 0];
        }

        for (int i = 0; i < numberOfItemQuestion; i++) {
            question[i].gameObject.SetActive(true);
            question[i].transform.DOScale(question[i].transform.localScale + Vector3.one * .1f, .1f).From();
            yield return new WaitForSeconds(.2f);
        }
    }

    /// <summary>
    /// Builds the answer path and fills the grid. It restarts itself from scratch whenever the
    /// random walk runs into a dead end.
    /// </summary>
    private void PrepareGrids(List<BeeHexaCell> cellsInLevel, int rowNumber) {
        cellsRoot.transform.position = new Vector2(cellsRoot.transform.position.x, 0);
        if (rowNumber == 2) {
            cellsRoot.transform.position = new Vector2(cellsRoot.transform.position.x, grid2LineRef.position.y);
        } else if (rowNumber == 3) {
            cellsRoot.transform.position = new Vector2(cellsRoot.transform.position.x, grid3LineRef.position.y);
        } else if (rowNumber == 4) {
            cellsRoot.transform.position = new Vector2(cellsRoot.transform.position.x, grid4LineRef.position.y);
        }

        List<BeeHexaCell> allEmptyCells = new List<BeeHexaCell>(cellsInLevel);

        List<BeeHexaCell> cellsToFill = new List<BeeHexaCell>();

        List<BeeHexaCell> cellsFilled = new List<BeeHexaCell>();

        for (int i = 0; i < numberOfItemQuestion; i++) {
            cellsToFill.Add(question[i]);
        }

        // Reset clears icons, so a restart after a dead end begins from an empty grid. Colliders
        // stay full size while neighbours are found by overlap.
        foreach (BeeHexaCell beeHexaCell in cellsInLevel) {
            beeHexaCell.Reset();
            beeHexaCell.Collider2DState(true);
            beeHexaCell.ResizeCollider(Vector2.one);
        }

        // The starting cell itself gets no icon; the path begins at one of its empty neighbours.
        BeeHexaCell startingCell = allEmptyCells[UnityEngine.Random.Range(0, allEmptyCells.Count)];
        // Random walk: each step moves to a random empty neighbour of the previous cell and gives
        // it the next question icon. cellsFilled therefore holds the answer path in order.
        while (cellsToFill.Count > 0) {
            //find empty neighbour
            List<BeeHexaCell> emptyNeighbours = startingCell.GetEmptyNeighbours();
            if (emptyNeighbours.Count > 0) {
                int emptyCellIndex = UnityEngine.Random.Range(0, emptyNeighbours.Count);
                emptyNeighbours[emptyCellIndex].MyIcon = cellsToFill[0].MyIcon;

                cellsFilled.Add(emptyNeighbours[emptyCellIndex]);
                cellsToFill.RemoveAt(0);
                allEmptyCells.Remove(emptyNeighbours[emptyCellIndex]);

                startingCell = emptyNeighbours[emptyCellIndex];
            } else {
                PrepareGrids(cellsInLevel, rowNumber);
                return;
            }
        }

        // Filler icons exclude question[0] and one of question[1] or question[2], since
        // Random.Range with ints excludes the upper bound 3. Later question icons can still appear
        // as filler.
        List<Sprite> possibleCellUnusedCellIcons = new List<Sprite>(possibleCellIcons);

        possibleCellUnusedCellIcons.Remove(question[0].MyIcon);
        possibleCellUnusedCellIcons.Remove(question[UnityEngine.Random.Range(1, 3)].MyIcon);

        List<BeeHexaCell> cellsToAddCorrectAnswer = new List<BeeHexaCell>();

        for (int i = 0; i < cellsInLevel.Count; i++) {
            // Cells with no icon after the walk are the ones off the answer path. They become the
            // candidates for decoys.
            if (cellsInLevel[i].MyIcon == null) {
                cellsToAddCorrectAnswer.Add(cellsInLevel[i]);
                cellsInLevel[i].MyIcon = possibleCellUnusedCellIcons[
                    UnityEngine.Random.Range(0, possibleCellUnusedCellIcons.Count)];
            }
        }

        // Decoy count of the first question icon: 1 for 2 or 3 rows, 2 for 4 rows, 3 for 5 or
        // more. For example, 4 rows gives 2 first-icon decoys plus one second-icon decoy.
        int numberOfSameCellsWithAnswer = 1;


        if (rowNumber == 4) {
            numberOfSameCellsWithAnswer = 2;
        } else if (rowNumber > 4) {
            numberOfSameCellsWithAnswer = 3;
        }

        // With 3 or more rows, a first-icon decoy is placed only where no neighbour already shows
        // the first icon. This keeps decoys away from the real path start and from each other, and
        // picks are retried until enough are placed.
        if (rowNumber >= 3) {
            while (numberOfSameCellsWithAnswer > 0) {
                int cellIndex = UnityEngine.Random.Range(0, cellsToAddCorrectAnswer.Count);
                List<BeeHexaCell>
                    neigbhours = cellsToAddCorrectAnswer[cellIndex].GetNeighbours();

                bool containsCorrectAns = false;
                foreach (BeeHexaCell beeHexaCell in neigbhours) {
                    if (beeHexaCell.MyIcon == question[0].MyIcon) {
                        containsCorrectAns = true;
                    }
                }

                if (!containsCorrectAns) {
                    cellsToAddCorrectAnswer[cellIndex].MyIcon = question[0].MyIcon;
                    numberOfSameCellsWithAnswer--;
                }
            }

            // One filler cell also gets the second question icon.
            cellsToAddCorrectAnswer[UnityEngine.Random.Range(0, cellsToAddCorrectAnswer.Count)].MyIcon =
                question[1].MyIcon;
        } else {
            // With 2 rows, decoys are placed at random without a neighbour check, so a later pick
            // may overwrite an earlier one.
            for (int i = 0; i < numberOfSameCellsWithAnswer; i++) {
                cellsToAddCorrectAnswer[UnityEngine.Random.Range(0, cellsToAddCorrectAnswer.Count)].MyIcon =
                    question[0].MyIcon;
            }
        }

        // The smaller colliders from here on are the ones that touch and drag hits test against.
        foreach (var beeHexaCell in cellsInLevel) {
            beeHexaCell.ResizeCollider(Vector2.one * 0.6f);
        }
        
        // The tutorial hand follows the answer path in order, pointing 0.2 units below each cell
        // and starting at the first path cell.
        if (isTutorial) {
            Queue<TutorialHandClass> lines = new Queue<TutorialHandClass>();
            for (int i = 0; i < numberOfItemQuestion; i++) {
                TutorialHandClass currentLine = new TutorialHandClass();

                currentLine.postition = (Vector2) cellsFilled[i].transform.position + Vector2.down * 0.2f;
                currentLine.isRequireClickAnimation = false;
                currentLine.isWaitingClickAction = false;

                lines.Enqueue(currentLine);
            }
            
            TutorialHandController.Instance.AnimateHandToPositions(lines, cellsFilled[0].transform.position, true);
        }
    }

    private IEnumerator FakeTutorialClick() {
        for (int i = 0; i < numberOfItemQuestion - 1; i++) {
            TutorialHandController.Instance.ClickAction();
            yield return new WaitForSeconds(.001f);
        }
    }

    private IEnumerator OpenGridAnimation(List<BeeHexaCell> cellsInLevel) {
        for (int i = 0; i < cellsInLevel.Count; i++) {
            cellsInLevel[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < cellsInLevel.Count; i++) {
            cellsInLevel[i].gameObject.SetActive(true);
            cellsInLevel[i].transform.DOPunchScale(
                cellsInLevel[i].transform.localScale + Vector3.one * .01f, .2f);
            yield return new WaitForSeconds(.05f);
        }
    }
}
