/*
 * Builds and judges a puzzle that compares two values: CreatePuzzle picks a hidden number from the
 * current level's range and a nearby second number. It disguises each as an arithmetic expression
 * that still evaluates to it, and marks whichever of A, B or equal is correct. Level ranges are
 * reloaded from FirebaseController on every enable, replacing the built-in table. While enabled,
 * touches arrive through CrossInput; a hit option is outlined and scored, raising the static
 * result events and a next-puzzle request, and CreatePuzzle must be called again for each round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public class ChooseBiggerController : MonoBehaviour {

    public delegate void ChooseBiggerEventHandler();
    /// <summary>
    /// Each static event starts with an empty delegate, so raising it with no subscribers does
    /// nothing instead of throwing.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    public static event Action OnControllerDestroyed = delegate { };
    /// <summary>
    /// Raised after every answer, with false after a right answer and true after a wrong one.
    /// </summary>
    public static event Action<bool> OnNextPuzzleRequest = delegate { };

    bool isTutorial;

    // Puzzle
    [SerializeField] ChooseBiggerOption optionA, optionEqual, optionB;
    /// <summary>
    /// Counts right answers in a row outside the tutorial; WrongAnswer resets it to zero.
    /// </summary>
    int consecutiveRightAnsIndex = 0;
    string optionAString, optionBString;

	/// <summary>
	/// Built-in result ranges, indexed by difficulty level; OnEnable clears and refills this list
	/// from the server, so these values only hold until then.
	/// </summary>
	List<ChooseBiggerLevelParams> levelParams=new List<ChooseBiggerLevelParams>() {

        new ChooseBiggerLevelParams(8,15),
        new ChooseBiggerLevelParams(10,40),
        new ChooseBiggerLevelParams(25,50),
        new ChooseBiggerLevelParams(25,50),
        new ChooseBiggerLevelParams(30,60),
        new ChooseBiggerLevelParams(50,100),
        new ChooseBiggerLevelParams(100,150),
        new ChooseBiggerLevelParams(100,200),
        new ChooseBiggerLevelParams(150,250),
        new ChooseBiggerLevelParams(150,250)

};
    /// <summary>
    /// Lower bound is inclusive and upper bound exclusive, since CreatePuzzle passes both to the
    /// integer Random.Range.
    /// </summary>
    struct ChooseBiggerLevelParams
    {
        public int minResult;
        public int maxResult;
        public ChooseBiggerLevelParams(int minResult,int maxResult)
        {
            this.minResult = minResult;
            this.maxResult = maxResult;
        }
    }

	void OnEnable() {
		CrossInput.OnTouchStartDetected += OnTouchStartDetected;
        // Reloading on every enable means ranges set on the server take effect the next time the
        // object is switched on.
        UpdateLevelDifficultiesFromServer();
	}
    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= OnTouchStartDetected;
    }

    void OnDestroy() {
        OnControllerDestroyed();
    }

    void UpdateLevelDifficultiesFromServer()
    {
        // The list is cleared first, so afterwards it holds exactly one entry per gameParameters
        // item, with var1 as minimum and var2 as maximum.
        levelParams.Clear(); 
        FirebaseGameLevel gameLevel = FirebaseController.Instance.GetSelectedLevel(GameType.BIGGER);

        foreach (FirebaseGameParameters param in gameLevel.gameParameters)
        {
            levelParams.Add(new ChooseBiggerLevelParams(param.var1, param.var2));
        }
    }
    /// <summary>
    /// Resets all outlines and applies the tutorial layout if asked, then derives the two values
    /// and their expressions; the tutorial hand is queued last because it needs the answer's
    /// position.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel,bool _isTutorial=false) {

        optionA.DeactivateSelectionOutline();
        optionB.DeactivateSelectionOutline();
        optionEqual.DeactivateSelectionOutline();

        isTutorial = _isTutorial;
        if (isTutorial) {
            // Tutorial positions are fixed; when IsIphoneIsXSerie reports true, each option sits
            // 0.48 units higher, e.g. option A at 3.02 instead of 2.54.
            if (!IPhoneXControlers.IsIphoneIsXSerie())
            {
                optionA.transform.position = new Vector2(0, 2.54f);
                optionB.transform.position = new Vector2(0, -5.14f);
                optionEqual.transform.position = new Vector2(0, -1.3f);
            }
            else
            {
                optionA.transform.position = new Vector2(0, 3.02f);
                optionB.transform.position = new Vector2(0, -4.66f);
                optionEqual.transform.position = new Vector2(0, -0.82f);
            }
	    }
		// Levels past the table reuse the last entry; e.g. with ten entries, level 12 becomes 9.
		if (gameDifficultyLevel >= levelParams.Count)  gameDifficultyLevel = levelParams.Count - 1;
        int res = Random.Range(levelParams[gameDifficultyLevel].minResult, levelParams[gameDifficultyLevel].maxResult);
        // The integer Random.Range excludes its upper bound, so the second value lies between
        // res-2 and res+3; for res 40 it is 38 to 43.
        int otherRes = Random.Range(res - 2, res + 4);
        int puzzleTypeMixMatch = Random.Range(0, 2);
        int tamperChance = 3;
        // Draws of 0, 1 or 2 out of 0 to 9 copy otherRes into res, a 30% chance of forcing an
        // equal pair; otherwise the two can still match by chance.
        int tamperProb = Random.Range(0, 10);
        if (tamperProb < tamperChance) {
            res = otherRes;
        }



		// The branch follows the clamped level index, so a shorter server list also caps the most
		// complex reachable expression form; indices 9 and above use the final else, and
		// puzzleTypeMixMatch (0 or 1) picks between two layouts in the higher types.
		int puzzleType = gameDifficultyLevel;

        // Levels 0 and 1 show the plain numbers; each later branch wraps the same two values in
        // expressions with unchanged results, e.g. 20 may become 7+13 at level 2.
        if (puzzleType == 0)
        {
            optionAString = res.ToString();
            optionBString = otherRes.ToString();
           
        }
		else if (puzzleType==1)
        {
            optionAString = res.ToString();
            optionBString = otherRes.ToString();
        }
		else if (puzzleType == 2)
        {
            optionAString = CreateSumPuzzle(res.ToString());
            optionBString = CreateSumPuzzle(otherRes.ToString());
        }
		else if (puzzleType == 3)
        {

            if (puzzleTypeMixMatch == 0)
            {
                optionAString = CreateMultiplicationPuzzle(res.ToString());
                optionBString = CreateMultiplicationPuzzle(otherRes.ToString());
            }
            else
            {
                optionAString = CreateSumPuzzle(res.ToString());
                optionBString = CreateMultiplicationPuzzle(otherRes.ToString());
            }
        }
		else if (puzzleType == 4)
        {

            if (puzzleTypeMixMatch == 0)
            {
                // Nesting rewrites the leftmost operand: the inner call yields a sum such as 9+11,
                // and the outer call turns 9 into a new sum, giving e.g. 4+5+11.
                optionAString = CreateSumPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateSubstractionPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {
                optionAString = CreateSumPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateSubstractionPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
        }
		else if (puzzleType == 5)
        {

            if (puzzleTypeMixMatch == 0)
            {


                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {

                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateSubstractionPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }

        }
		else if (puzzleType == 6)
        {

            if (puzzleTypeMixMatch == 0)
            {
                optionAString = CreateDivisionPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateDivisionPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {

                optionAString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(res.ToString()));
                optionBString = CreateDivisionPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
        }
		else if (puzzleType == 7)
        {

            if (puzzleTypeMixMatch == 0)
            {
                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {

                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(otherRes.ToString()));
            }

        }
		else if (puzzleType == 8)
        {

            if (puzzleTypeMixMatch == 0)
            {
                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {

                optionAString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(otherRes.ToString()));
            }

        }
		else
        {
            if (puzzleTypeMixMatch == 0)
            {

                optionAString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSumPuzzle(otherRes.ToString()));
            }
            else
            {

                optionAString = CreateMultiplicationPuzzle(CreateSumPuzzle(res.ToString()));
                optionBString = CreateMultiplicationPuzzle(CreateSubstractionPuzzle(otherRes.ToString()));
            }


        }

        // The outcome is decided on the numbers, not the strings: A wins when res is larger, B
        // when otherRes is larger, otherwise the equal option; e.g. res 40 and otherRes 42 mark B.
        optionA.SetIsAnswer(false);
        optionB.SetIsAnswer(false);
        optionEqual.SetIsAnswer(false);
        Vector2 answerPosition = Vector2.zero;
        if (res > otherRes) {
            answerPosition = optionA.transform.position;
            optionA.SetIsAnswer(true);
        }
        else if (res < otherRes) {
            answerPosition = optionB.transform.position;
            optionB.SetIsAnswer(true);
        }
        else {
            answerPosition = optionEqual.transform.position;
            optionEqual.SetIsAnswer(true);
        }
        optionA.SetMyValue(optionAString);
        optionB.SetMyValue(optionBString);

        if (isTutorial) {
            Queue<TutorialHandClass> positionQueue = new Queue<TutorialHandClass>();

            TutorialHandClass first = new TutorialHandClass();
            first.postition = answerPosition + Vector2.down * 0.2f ; 
            first.isRequireClickAnimation = true;
            first.isWaitingClickAction = true;

            positionQueue.Enqueue(first);
            TutorialHandController.Instance.AnimateHandToPositions(positionQueue, true, false);
        }

    }

	/// <summary>
	/// A plain number becomes a random pair of positive addends; for 15, a is drawn from 1 to 14,
	/// e.g. 6, giving 6+9. For an expression, only the left operand is rewritten and the sign and
	/// right operand are kept as text.
	/// </summary>
	string CreateSumPuzzle(string val)
    {
        string[] equationValues = SplitEquation(val);
        if (equationValues == null)

        {
            int number = int.Parse(val);
            int a = Random.Range(1, number);
            int b = number - a;
            return a +"+"+  b;
        }
        return CreateSumPuzzle(equationValues[0]) + equationValues[1] + equationValues[2];
    }
    /// <summary>
    /// Returns left operand, sign and right operand, or null for a plain number; signs are tried in
    /// the order +, -, x, / and only the first two pieces of the split are kept, e.g. 12x3 gives
    /// 12, x, 3.
    /// </summary>
    string[] SplitEquation(string eq)
    {
        string sign = null;
        string[] eqArray = new string[2];
        if (eq.Contains("+"))
        {
            sign = "+";
            eqArray = eq.Split(char.Parse("+"));
        }
        else if (eq.Contains("-"))
        {
            sign = "-";
            eqArray = eq.Split(char.Parse("-"));
        }
        else if (eq.Contains("x"))
        {
            sign = "x";
            eqArray = eq.Split(char.Parse("x"));
        }
        else if (eq.Contains("/"))
        {
            sign = "/";
            eqArray = eq.Split(char.Parse("/"));
        }
        else
        {
            return null;
        }
        return new string[] { eqArray[0], sign, eqArray[1] };
    }
    string CreateSubstractionPuzzle(string val)
    {
        string[] equationValues = SplitEquation(val);
        if (equationValues == null)

        {
            int number = int.Parse(val);
            // The subtrahend is drawn from 1 to number-1 and added back into the minuend, so 15
            // can become 22-7.
            int subtrahend = Random.Range(1, number);
          int  minuend = number + subtrahend;
            return minuend +"-"+ subtrahend;
        }

        return CreateSubstractionPuzzle(equationValues[0]) + equationValues[1] + equationValues[2];

    }
    string CreateDivisionPuzzle(string val)
    {
        string[] equationValues = SplitEquation(val);
        if (equationValues == null)

        {
            int number = int.Parse(val);

            // The divisor is 1, 2 or 3 and the dividend is its exact multiple, so the quotient
            // stays whole; 14 can become 42/3.
            int divisor = Random.Range(1, 4);
          int  dividend = divisor * number;
            return dividend +"/"+ divisor;
        }

        return CreateDivisionPuzzle(equationValues[0]) + equationValues[1] + equationValues[2];

    }
    string CreateMultiplicationPuzzle(string val)
    {
        string[] equationValues = SplitEquation(val);
        if (equationValues == null)

        {
            int number = int.Parse(val);

            // A random prime factor becomes the left factor and the cofactor the right; 12 has
            // factors 2, 2, 3, so picking 3 gives 3x4, while a prime such as 13 gives 13x1.
            System.Collections.Generic.IEnumerable<int> factor = GetFactors(number);

            int a = factor.ToList()[Random.Range(0, factor.ToList().Count)];
            int b = number / a;

            return a+"x"+ b;
        }

        return CreateMultiplicationPuzzle(equationValues[0]) + equationValues[1] + equationValues[2];

    }
    /// <summary>
    /// Finds the smallest prime up to the square root of input that divides it and recurses on the
    /// quotient; when none divides, input itself is the last factor, e.g. 12 gives 2, 2, 3.
    /// </summary>
    IEnumerable<int> GetFactors(int input)
    {
        int prime = Primes().TakeWhile(x => x <= Math.Sqrt(input)).FirstOrDefault(x => input % x == 0);
        return (prime == 0) ? new[] { input } : new[] { prime }.Concat(GetFactors(input / prime));
    }

    /// <summary>
    /// Lazy, unbounded sequence of primes, keeping each candidate from 2 upward that no smaller
    /// integer divides; callers must bound it, as GetFactors does with TakeWhile.
    /// </summary>
    IEnumerable<int> Primes()
    {
        var nums = Enumerable.Range(2, int.MaxValue - 1);
        return nums.Where(x => !nums.TakeWhile(y => y < x).Any(y => x % y == 0));
    }


    /// <summary>
    /// Only a hit on a ChooseBiggerOption counts; the touched option is outlined whether it is
    /// right or wrong, before the result events fire.
    /// </summary>
    void OnTouchStartDetected(Vector2 clickPos) {
        ChooseBiggerOption touchedOption = Util.Ray2DFromMainCamera<ChooseBiggerOption>(clickPos);
        if (touchedOption) {
            touchedOption.ActivateSelectionOutline();
            if (touchedOption.GetIsAnswer()) {
                RightAnswer();
            }
            else {
                WrongAnswer();
            }
        }
    }

	void RightAnswer() {
        OnRightAnswer();
        OnNextPuzzleRequest(false);
        // Tutorial rounds raise the same events but leave the streak unchanged.
        if (!isTutorial){
		    consecutiveRightAnsIndex++;
		}
        else {
        }
	}
    void WrongAnswer() {
        OnWrongAnswer();
        OnNextPuzzleRequest(true);
		consecutiveRightAnsIndex = 0;
    }

    void OptionsInteractionState(bool state) {
        optionA.SetInteractionState(state);
        optionEqual.SetInteractionState(state);
        optionB.SetInteractionState(state);
    }

}
