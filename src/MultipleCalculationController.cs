/*
 * Builds and checks tap-in-order arithmetic puzzles. A target number is shown, cards carry number
 * and operator tokens, and the player taps cards to spell an expression equal to the target.
 * CreatePuzzle draws a target from the level's range and calls one or two Create*Puzzle
 * generators, which fill possibleSolutions with the accepted token orders. It then puts the last
 * of those orders plus two decoys on the cards, and SpreadCards deals them onto a shuffled grid.
 * Each tap is appended to playersAnswer, and ControlAnswer prunes every candidate that no longer
 * matches, raising the static right or wrong events. OnEnable must run before CreatePuzzle,
 * because it collects the cards and reloads the level table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using Tween = DG.Tweening.Tween;

public class MultipleCalculationController : MonoBehaviour
{
    /// <summary>
    /// The static events start with an empty delegate, so invoking them with no subscribers does
    /// nothing instead of throwing; being static, they are shared by every instance.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    /// <summary>
    /// Raised with true after a wrong answer and false after a right one.
    /// </summary>
    public static event Action<bool> OnNextPuzzleRequest = delegate{};
    public static event Action OnControllerDestroyed = delegate { };

    /// <summary>
    /// One difficulty row: CreatePuzzle draws the target from minResult up to, but excluding,
    /// maxResult.
    /// </summary>
    private struct MultipleCalculationLevelParams
    {
        public int maxResult;
        public int minResult;

        /// <summary>
        /// The first argument becomes maxResult and the second becomes minResult, both in the
        /// built-in table and when rows are built from server data.
        /// </summary>
        public MultipleCalculationLevelParams(int _maxResult, int _minResult)
        {
            maxResult = _maxResult;
            minResult = _minResult;
        }
    }

    private bool isTutorial = false;

    [SerializeField] private TextMesh resultText;
    [SerializeField] private Transform optionsRoot;
    /// <summary>
    /// Cards in the child order of optionsRoot. CreatePuzzle fills index 0 onward with the correct
    /// tokens and the tutorial hand points at indices 0 to 2, so this order matters even though
    /// SpreadCards shuffles where the cards land.
    /// </summary>
    private List<MultipleCalcOption> options = new List<MultipleCalcOption>();
    private int checkAnswersIndex;
    private string[] equation = new string[3];
    /// <summary>
    /// Every token order still accepted for the current puzzle, each a list such as 12, +, 18 in
    /// tap order; the last entry is the one dealt onto the cards.
    /// </summary>
    private List<List<string>> possibleSolutions = new List<List<string>>();
    private List<string> playersAnswer = new List<string>();
    private int consecutiveRightAnsIndex = 0;

    [SerializeField] private Transform obj6StartRef;
    [SerializeField] private Transform obj6EndRef;
    [SerializeField] private Transform obj8StartRef;
    [SerializeField] private Transform obj8EndRef;
    /// <summary>
    /// Number of taps that completes an answer: 3 for single-operation levels and 5 for
    /// two-operation levels; the number of cards dealt is this plus two.
    /// </summary>
    private int numberOfOptsShuoldClick = 1;
    /// <summary>
    /// Seconds each card takes to tween into place; interaction is switched on 0.2 s after this.
    /// </summary>
    private float cardsLerpTime = 0.6f;

    [SerializeField] private List<Color> possibleColors = new List<Color>();

    /// <summary>
    /// Built-in table indexed by difficulty level; OnEnable clears it and refills it from server
    /// data before any puzzle is made.
    /// </summary>
    private List<MultipleCalculationLevelParams> levelParams = new List<MultipleCalculationLevelParams>
    {
        new MultipleCalculationLevelParams(10,20),
        new MultipleCalculationLevelParams(5,20),
        new MultipleCalculationLevelParams(20,50),
        new MultipleCalculationLevelParams(20,50),
        new MultipleCalculationLevelParams(50,80),
        new MultipleCalculationLevelParams(30,100),
        new MultipleCalculationLevelParams(50,120),
        new MultipleCalculationLevelParams(30,200),
        new MultipleCalculationLevelParams(50,250),
        new MultipleCalculationLevelParams(100,250),
    };
    

    private void OnEnable()
    {
        // The list is rebuilt on each enable so cards don't pile up across enable cycles; children
        // without a MultipleCalcOption are logged and left out.
        options.Clear();
        foreach (Transform childTransform in optionsRoot)
        {
            MultipleCalcOption multipleCalcOption = childTransform.GetComponent<MultipleCalcOption>();
            if (multipleCalcOption)
            {
                options.Add(multipleCalcOption);
            }
            else
            {
                Debug.LogError(childTransform.name + " doesn't have an Option component");
            }
        }
        
        UpdateLevelDifficultiesFromServer();
        
        // Subscribed here and removed in OnDisable, so a disabled controller stops reacting to
        // touches.
        CrossInput.OnTouchStartDetected += OnTouchStartDetected;
    }

    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= OnTouchStartDetected;
    }

    private void OnDestroy()
    {
        OnControllerDestroyed();
    }
    
    /// <summary>
    /// Replaces the whole table with the selected level's gameParameters, with var1 going to
    /// maxResult and var2 to minResult; CreatePuzzle clamps any higher difficulty to the last row.
    /// </summary>
    private void UpdateLevelDifficultiesFromServer()
    {
        levelParams.Clear();
        var minigame = FirebaseController.Instance.GetSelectedLevel(GameType.MULTIPLE);
        foreach (var gameLevel in minigame.gameParameters)
        {
           levelParams.Add(new MultipleCalculationLevelParams(gameLevel.var1, gameLevel.var2));
        }
    }

    private void Update()
    {
        // Space dumps the remaining candidate solutions to the console.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PrintPossibleSolution();
        }
    }

    private void OnTouchStartDetected(Vector2 inputPosition)
    {
        // When the ray returns a card, its value is appended, so each tap is judged by its
        // position in playersAnswer.
        var rayResult = Util.Ray2DFromMainCamera<MultipleCalcOption>(inputPosition);
        if (rayResult)
        {
            rayResult.ActivateSelectionOutline();
            var rayValue = rayResult.GetMyValue();
            playersAnswer.Add(rayValue);
            ControlAnswer();
        }
    }

    // Create Grids  tho Evenly Spread Cards
    private void SpreadCards(int numberOfOptions)
    {
        // Up to five cards use a 2x3 grid between the obj6 references (six slots); six to eight
        // cards use a 3x3 grid between the obj8 references (nine slots). CreatePuzzle passes 5 or
        // 7, so one or two slots stay empty.
        List<Vector3> randomPosList = new List<Vector3>();

        int xRes = 2;
        int yRes = 3;
        Vector2[,] gridArray = new Vector2[0, 0];

        if (numberOfOptions <= 5)
        {
            gridArray = Util.CreateGrid(xRes, yRes, obj6StartRef.position, obj6EndRef.position);
        }
        else if (numberOfOptions <= 8)
        {
            xRes = 3;
            yRes = 3;
            gridArray = Util.CreateGrid(xRes, yRes, obj8StartRef.position, obj8EndRef.position);
        }

        for (int x = 0; x < xRes; x++)
        {
            for (int y = 0; y < yRes; y++)
            {
                randomPosList.Add(gridArray[x, y]);
            }
        }

        // Shuffling the slot list gives each card a random slot, and shuffling possibleColors in
        // place gives each card index a new color every puzzle, so possibleColors needs at least
        // as many entries as cards placed.
        Helpers.RandomizeList(ref randomPosList);
        Helpers.RandomizeList(ref possibleColors);

        for (int i = 0; i < options.Count; i++)
        {
            // Cards beyond the number of slots are left where they are.
            if (i >= randomPosList.Count)
            {
                continue;
            }

            options[i].SetBackGroundColor(possibleColors[i]);
            // Each card starts at the origin and tweens to its slot.
            options[i].transform.position = Vector2.zero;
            options[i].transform.DOMove(randomPosList[i], cardsLerpTime);
        }

        // Interaction is switched on only after the tween has had time to finish.
        StartCoroutine(OptionsInteractionStateWithDelay(true));
    }

    private IEnumerator OptionsInteractionStateWithDelay(bool state)
    {
        // Waits cardsLerpTime + 0.2 s, which is 0.8 s with the default value.
        yield return new WaitForSeconds(cardsLerpTime + 0.2f);

        OptionsInteractionState(state);

        // In the tutorial the hand visits options 0, 1 and 2 in turn, which hold the first three
        // tokens of the dealt solution. This matches the three taps of levels 0 to 4, and each
        // step is flagged as waiting for a click.
        if (isTutorial)
        {
            var queue = new Queue<TutorialHandClass>();

            List<string> tempList = possibleSolutions[possibleSolutions.Count - 1];

            int tempMaxLen = 3;
            
            for (int i = 0; i < tempMaxLen; ++i)
            {
                var tutorialHandClass = new TutorialHandClass();
                // The hand is placed 0.2 units below the card's centre.
                tutorialHandClass.postition = options[i].transform.position + Vector3.down * 0.2f;
                tutorialHandClass.isRequireClickAnimation = true;
                tutorialHandClass.isWaitingClickAction = true;
                queue.Enqueue(tutorialHandClass);
            }
            
            TutorialHandController.Instance.AnimateHandToPositions(queue,true);   
        }
    }

    private void WrongAnswer()
    {
        OnWrongAnswer();
        print("fail");
        // A wrong answer resets the streak counter; a right answer leaves it unchanged.
        consecutiveRightAnsIndex = 0;
        OnNextPuzzleRequest(true);
    }

    private void RightAnswer()
    {
        OnRightAnswer();            
        OnNextPuzzleRequest(false);
    }

    private void PrintPossibleSolution()
    {
        // Prints each candidate as its index followed by its tokens joined with no separator, for
        // example 0 12+18.
        for (int i = 0; i < possibleSolutions.Count; i++)
        {
            string temp = string.Empty;
            for (int j = 0; j < possibleSolutions[i].Count; j++)
            {
                temp += possibleSolutions[i][j];
            }

            print(i + " " + temp);
        }
    }

    /// <summary>
    /// Sets up a new puzzle: clears the previous state, draws a target, generates the solutions,
    /// deals the solution and two decoys, and spreads the cards. gameDifficultyLevel selects a row
    /// in levelParams and the operation mix below.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial = false)
    {
        isTutorial = _isTutorial;
        if (isTutorial)
        {
            // Tutorial mode moves the board 1.5 units down and scales it to 0.7, or to 0.9 when
            // IPhoneXControlers reports an X-series device; outside the tutorial the transform is
            // left as it was.
            transform.position = Vector2.down * 1.5f;
            if (!IPhoneXControlers.IsIphoneIsXSerie())
            {
                transform.localScale = Vector2.one * 0.7f;
            }
            else
            {
                transform.localScale = Vector2.one * .9f;
            }
        }

        foreach (var option in options)
        {
            option.ResetSelectionOutlineColor();
        }

        checkAnswersIndex = 0;

        // Fresh lists keep candidates and taps from the previous puzzle out of this one.
        possibleSolutions = new List<List<string>>();
        playersAnswer = new List<string>();

        // Cards stay hidden and non-interactive until SpreadCards and its delayed coroutine turn
        // them back on.
        OptionsInteractionState(false);

        OptionsSetActive(false);

        // Levels past the table reuse the last row; for example, level 12 with ten rows uses row
        // 9.
        if (gameDifficultyLevel >= levelParams.Count)
        {
            gameDifficultyLevel = levelParams.Count - 1;
        }

        // Integer Random.Range excludes the upper bound, so with minResult 20 and maxResult 50 the
        // target is 20 to 49.
        var maxResult = Random.Range(levelParams[gameDifficultyLevel].minResult, levelParams[gameDifficultyLevel].maxResult);

        resultText.text = maxResult.ToString();

        // 0 or 1, choosing between the two operation mixes a level offers.
        int randomOpt = Random.Range(0, 2);

        if (gameDifficultyLevel == 0)
        {
            numberOfOptsShuoldClick = 3;
            CreateSumPuzzle(maxResult.ToString());
        }
        else if (gameDifficultyLevel == 1)
        {
            numberOfOptsShuoldClick = 3;
            CreateMultiplicationPuzzle(maxResult.ToString());
        }
        else if (gameDifficultyLevel == 2)
        {
            numberOfOptsShuoldClick = 3;
            if (randomOpt == 0) {CreateSumPuzzle(maxResult.ToString());}
            else {CreateSubstractionPuzzle(maxResult.ToString());}
        }
        else if (gameDifficultyLevel == 3)
        {
            numberOfOptsShuoldClick = 3;
            if (randomOpt == 0) {CreateSubstractionPuzzle(maxResult.ToString());}
            else {CreateDividePuzzle(maxResult.ToString());}
        }
        else if (gameDifficultyLevel == 4)
        {
            numberOfOptsShuoldClick = 3;
            if (randomOpt == 0) {CreateMultiplicationPuzzle(maxResult.ToString());}
            else {CreateSubstractionPuzzle(maxResult.ToString());}
        }
        else if (gameDifficultyLevel == 5)
        {
            // From level 5 on, puzzles chain two operations. The inner call turns the target into
            // a string such as 12+18, and the outer call rewrites its first term. Example: target
            // 30 becomes the sum 12+18, then divide picks 3 to turn 12 into 36/3, giving the five
            // tokens 36, /, 3, +, 18, which equal the target when read left to right.
            numberOfOptsShuoldClick = 5;
            if (randomOpt == 0) {CreateDividePuzzle(CreateSumPuzzle(maxResult.ToString()));}
            else {CreateMultiplicationPuzzle(CreateSumPuzzle(maxResult.ToString()));}
        }
        else if (gameDifficultyLevel == 6)
        {
            numberOfOptsShuoldClick = 5;
            if (randomOpt == 0) {CreateSumPuzzle(CreateMultiplicationPuzzle(maxResult.ToString()));}
            else {CreateDividePuzzle(CreateSumPuzzle(maxResult.ToString()));}
        }
        else if (gameDifficultyLevel == 7)
        {
            numberOfOptsShuoldClick = 5;
            if (randomOpt == 0) {CreateMultiplicationPuzzle(CreateSumPuzzle(maxResult.ToString()));}
            else {CreateMultiplicationPuzzle(CreateSubstractionPuzzle(maxResult.ToString()));}
        }
        else if (gameDifficultyLevel == 8) 
        {
            numberOfOptsShuoldClick = 5;
            if (randomOpt == 0) { CreateMultiplicationPuzzle(CreateSumPuzzle(maxResult.ToString())); }
            else {CreateDividePuzzle(CreateSubstractionPuzzle(maxResult.ToString()));}
        }
        else
        {
            numberOfOptsShuoldClick = 5;
            if (randomOpt == 0){CreateMultiplicationPuzzle(CreateSumPuzzle(maxResult.ToString()));}
            else{CreateMultiplicationPuzzle(CreateSubstractionPuzzle(maxResult.ToString()));}
        }
        
        
        // The last candidate added is the one dealt; for chained puzzles that is the outer
        // generator's five-token list.
        int correctOptsCount = possibleSolutions[possibleSolutions.Count - 1].Count;

        for (int i = 0; i < correctOptsCount; i++)
        {
            options[i].SetMyValue(possibleSolutions[possibleSolutions.Count - 1][i]);
            options[i].gameObject.SetActive(true);
        }

        // Decoy operator pool: + and - are removed when the dealt solution contains them, while x
        // removes / and / removes x. A / solution also raises the decoy number range from 30 to
        // the level's maxResult.
        int randomMaxNum = 30;
        List<string> tempOpts = new List<string> {"+", "-", "/", "x"};
        
        if (possibleSolutions[possibleSolutions.Count-1].Contains("+"))
        {
            tempOpts.Remove("+");
        }
        if (possibleSolutions[possibleSolutions.Count-1].Contains("-"))
        {
            tempOpts.Remove("-");
        }
        if (possibleSolutions[possibleSolutions.Count-1].Contains("x"))
        {
            tempOpts.Remove("/");
        }
        if (possibleSolutions[possibleSolutions.Count-1].Contains("/"))
        {
            tempOpts.Remove("x");
            randomMaxNum = levelParams[gameDifficultyLevel].maxResult;
        }
        
        // Fills slots from correctOptsCount up to numberOfOptsShuoldClick + 2 with numbers from 10
        // to randomMaxNum - 1; when the solution length equals the tap count, that is exactly two
        // decoys.
        for (int i = correctOptsCount; i < numberOfOptsShuoldClick + 2; i++)
        {
            options[i].SetMyValue(Random.Range(10, randomMaxNum).ToString());
            options[i].gameObject.SetActive(true);
        }

        // The first decoy slot is then overwritten with an operator, so the decoys are one
        // operator and one number. Example: for the solution 12, +, 18, slots 0-2 hold 12, + and
        // 18, slot 3 holds -, / or x, and slot 4 holds a number.
        options[correctOptsCount].SetMyValue(tempOpts[Random.Range(0, tempOpts.Count)]);

        SpreadCards(numberOfOptsShuoldClick + 2);
    }

    private void ControlAnswer()
    {
        // Narrows possibleSolutions after each tap and decides the outcome. Example: with
        // candidates 12,+,18 and 18,+,12, tapping 18 drops the first; then + and 12 leave one
        // candidate after three taps, a right answer. Tapping x second would leave none, a wrong
        // answer.
        List<List<string>> delete = new List<List<string>>();

        for (int i = 0; i < possibleSolutions.Count; i++)
        {
            // Candidates shorter than the required tap count are the intermediate three-token
            // lists left by chained puzzles, so they go on the first tap.
            if (possibleSolutions[i].Count < numberOfOptsShuoldClick) // miscalculation case
            {
                // Checking delete first queues a candidate only once, even when several positions
                // mismatch.
                if (!delete.Contains(possibleSolutions[i]))
                {
                    delete.Add(possibleSolutions[i]);
                }
            }
            else
            {
                for (int j = 0; j < playersAnswer.Count; j++)
                {
                    // Every tapped position must match; a candidate shorter than the taps so far
                    // also fails.
                    if (j >= possibleSolutions[i].Count || possibleSolutions[i][j] != playersAnswer[j])
                    {
                        if (!delete.Contains(possibleSolutions[i]))
                        {
                            delete.Add(possibleSolutions[i]);
                        }
                    }
                }
            }
        }

        // Removal happens after the scan so possibleSolutions isn't changed while it is being
        // indexed; List.Remove matches these inner lists by reference.
        foreach (var solution in delete)
        {
            possibleSolutions.Remove(solution);
        }

        // A sum with equal halves, such as 15+15, adds the same token order twice; two identical
        // survivors are merged so the single-candidate success test can pass.
        if (possibleSolutions.Count == 2 && CompareLists(possibleSolutions[0], possibleSolutions[1]))
        {
            print("duplicated");
            possibleSolutions.RemoveAt(1);
            PrintPossibleSolution();
        }

        // If candidates remain but taps are still missing, nothing is raised and the next tap
        // continues the check.
        if (possibleSolutions.Count == 0)
        {
            WrongAnswer();
        }
        else if (possibleSolutions.Count == 1 && numberOfOptsShuoldClick == playersAnswer.Count)
        {
            print("success");
            RightAnswer();
        }

        // The tutorial hand advances on every tap, right or wrong.
        if (isTutorial)
        {
            TutorialHandController.Instance.ClickAction();
        }
    }

    private string[] SplitEquation(string eq)
    {
        // Splits a single-operator string such as 36/3 into left term, sign and right term,
        // testing +, -, x and / in that order. A plain number has no sign and yields null, which
        // the generators use to detect their base case.
        string sign = null;
        string[] parts = new string[2];
        if (eq.Contains("+"))
        {
            sign = "+";
            parts = eq.Split('+');
        }
        else if (eq.Contains("-"))
        {
            sign = "-";
            parts = eq.Split('-');
        }
        else if (eq.Contains("x"))
        {
            sign = "x";
            parts = eq.Split('x');
        }
        else if (eq.Contains("/"))
        {
            sign = "/";
            parts = eq.Split('/');
        }
        else
        {
            return null;
        }

        return new string[3] {parts[0], sign, parts[1]};
    }

    // start recursive call with only val integer, for double card puzzle
    private string CreateSumPuzzle(string val)
    {
        string[] tempEquation;

        // Base case: a plain number is split into two addends, each at least 1 because rand is
        // drawn from 1 to total - 1. Example: 30 with rand 12 gives 12+18, and both orders are
        // accepted.
        var split = SplitEquation(val);
        if (split == null)
        {
            var total = int.Parse(val);
            int rand = Random.Range(1, total);
            int rest = total - rand;
            
            List<string> tempList = new List<string> { rand.ToString(), "+", rest.ToString()}; 
            possibleSolutions.Add(tempList);
            
            List<string> tempList2 = new List<string> { rest.ToString(), "+", rand.ToString()};
            possibleSolutions.Add(tempList2);

            return (rand + "+" + rest);
        }
        else
        {
            // Recursive case: only the first term is expanded into a sum; the sign and second term
            // are kept and the rebuilt orders are added. This path returns null, so a chain stops
            // at two operations.
            string firstTermEquation = CreateSumPuzzle(split[0]);

            tempEquation = SplitEquation(firstTermEquation);
            
            if (split[1] == "x")
            {
                // For a x q where a became s+t, the player may start with either addend: s+t x q
                // or t+s x q, read left to right.
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] }; 
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
            }else if (split[1] == "-")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
                // Subtraction also accepts moving the - q step ahead of the second addend, giving
                // four orders.
                List<string> tempList3 = new List<string> { tempEquation[0], split[1], split[2], tempEquation[1], tempEquation[2] };
                possibleSolutions.Add(tempList3);
                List<string> tempList4 = new List<string> { tempEquation[2], split[1], split[2], tempEquation[1], tempEquation[0] };
                possibleSolutions.Add(tempList4);
            }
            if (split[1] == "/")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
            }
        }

        return null;
    }

    private string CreateSubstractionPuzzle(string val)
    {
        string[] tempEquation;

        var split = SplitEquation(val);
        if (split == null)
        {
            // Base case: a random rand is added to the target and subtracted again. Example: 25
            // with rand 7 gives 32-7, and only this order is accepted.
            var difference = int.Parse(val);
            int rand = Random.Range(1, difference);
            int minuend = difference + rand;
            
            List<string> tempList = new List<string> { minuend.ToString(), "-", rand.ToString()}; 
            possibleSolutions.Add(tempList);
            
            return (minuend + "-" + rand);
        }
        else
        {
            // Recursive case: the first term is rebuilt as a subtraction and the orders allowed
            // for the outer sign are added; the three-token list in the + branch is pruned on the
            // first tap of a five-tap level.
            string firstTermEquation = CreateSubstractionPuzzle(split[0]);
            tempEquation = SplitEquation(firstTermEquation);

            if (split[1] == "+")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2]}; 
                possibleSolutions.Add(tempList);
                
                List<string> tempList2 = new List<string> { tempEquation[0], split[1], split[2], tempEquation[1], tempEquation[2]};
                possibleSolutions.Add(tempList2);
                
                List<string> tempList3 = new List<string> { split[2], split[1], tempEquation[0], tempEquation[1], tempEquation[2]};
                possibleSolutions.Add(tempList3);
            } else if (split[1] == "x")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                
                List<string> tempList2 = new List<string> { split[2], split[1], tempEquation[2], tempEquation[0], tempEquation[1], tempEquation[2] };
                possibleSolutions.Add(tempList2);
            }
            if (split[1] == "/")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
            }
        }

        return null;
    }

    private string CreateMultiplicationPuzzle(string val)
    {
        string[] tempEquation;

        var split = SplitEquation(val);
        if (split == null)
        {
            // Base case: one prime factor is picked at random from the factorization, repeats
            // included, and the cofactor completes the product. Example: 30 has factors 2, 3 and
            // 5; picking 3 gives 3x10 and 10x3. A prime target such as 13 gives 13x1.
            var product = int.Parse(val);

            var factors = GetFactors(product).ToList();
            int rand = factors[Random.Range(0, factors.Count)];
            var third = product / rand;

            List<string> tempList = new List<string> { rand.ToString(), "x", third.ToString() };
            possibleSolutions.Add(tempList);
            
            List<string> tempList2 = new List<string> { third.ToString(), "x", rand.ToString() };
            possibleSolutions.Add(tempList2);

            return (rand + "x" + third);
        }
        else
        {
            // Recursive case: the first term becomes a product. With + or - both factor orders are
            // accepted, and with / dividing before multiplying is also accepted.
            string firstTermEquation = CreateMultiplicationPuzzle(split[0]);
            tempEquation = SplitEquation(firstTermEquation);

            if (split[1] == "+")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
            }else if (split[1] == "-")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
            }else if (split[1] == "/")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
                List<string> tempList2 = new List<string> { tempEquation[2], tempEquation[1], tempEquation[0], split[1], split[2] };
                possibleSolutions.Add(tempList2);
                List<string> tempList3 = new List<string> { tempEquation[0], split[1], split[2], tempEquation[1], tempEquation[2] };
                possibleSolutions.Add(tempList3);                
                List<string> tempList4 = new List<string> { tempEquation[2], split[1], split[2], tempEquation[1], tempEquation[0] };
                possibleSolutions.Add(tempList4);
            }
        }

        return null;
    }

    private string CreateDividePuzzle(string val)
    {
        string[] tempEquation;

        var split = SplitEquation(val);

        if (split == null)
        {
            // Base case: the target is multiplied by 2 or 3 (integer Random.Range excludes 4) and
            // divided by it again. Example: 12 gives 36/3, and only that order is accepted.
            var quotient = int.Parse(val);
            int rand = Random.Range(2, 4);
            int multi = quotient * rand;
            int anotherRand = rand;
            
            List<string> tempList = new List<string> { multi.ToString(), "/", anotherRand.ToString()}; 
            possibleSolutions.Add(tempList);
            
            return (multi + "/" + anotherRand);
        }
        else
        {
            // Recursive case: the first term becomes a division. + and - accept only the straight
            // order, while x adds further orders.
            string firstTermEquation = CreateDividePuzzle(split[0]);
            tempEquation = SplitEquation(firstTermEquation);
            if (split[1] == "x")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] }; 
                possibleSolutions.Add(tempList);
                
                List<string> tempList2 = new List<string> { split[2], split[1], tempEquation[0], tempEquation[1], tempEquation[2] };
                possibleSolutions.Add(tempList2);
                
                List<string> tempList3 = new List<string> { tempEquation[0], split[1], split[0], tempEquation[1], tempEquation[2] };
                possibleSolutions.Add(tempList3);
            }
            else if (split[1] == "-")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
            } else if (split[1] == "+")
            {
                List<string> tempList = new List<string> { tempEquation[0], tempEquation[1], tempEquation[2], split[1], split[2] };
                possibleSolutions.Add(tempList);
            }
        }

        return null;
    }

    private IEnumerable<int> GetFactors(int input)
    {
        // Returns the prime factorization with repeats: it takes the smallest prime up to the
        // square root that divides input and factors the quotient recursively; if no such prime
        // exists, input itself is returned. Example: 60 gives 2, 2, 3, 5, and 1 gives just 1.
        var first = Primes().TakeWhile(x => x <= System.Math.Sqrt(input)).FirstOrDefault(x => input % x == 0);
        return first == 0
            ? new[] {input}
            : new[] {first}.Concat(GetFactors(input / first));
    }

    IEnumerable<int> Primes()
    {
        // Lazy sequence of primes found by trial division against every smaller integer from 2;
        // GetFactors only ever enumerates its leading part, up to the square root.
        var ints = Enumerable.Range(2, int.MaxValue - 1);
        return ints.Where(x =>
            !ints.TakeWhile(y => y < x).Any(y => x % y == 0));
    }

    #region Multipleoptions Funcs

    private void OptionsInteractionState(bool state)
    {
        foreach (var option in options)
        {
            option.SetInteractionState(state);
        }
    }

    private void OptionsSetActive(bool state, int amount = -1)
    {
        // An amount of -1 means every card; otherwise only the first amount cards change.
        if (amount == -1)
        {
            amount = options.Count;
        }

        for (int i = 0; i < amount; i++)
        {
            options[i].gameObject.SetActive(state);
        }
    }

    #endregion
    
    private bool CompareLists(List<string> list1, List<string> list2) {
        // True when both lists have the same length and the same token at each position.
        if (list1.Count != list2.Count) {
            return false;
        }
        for (int i = 0; i < list1.Count; i++) {
            if (list1[i] != list2[i]) {
                return false;
            }

        }
        return true;
    }
    
}
