/*
 * Draws random numbers and operators until the equation gives a whole, non-negative result that
 * exactly one of the four operators in the last slot reproduces, then builds both strings.
 * Evaluate folds x and / into the current term as they appear and keeps + and - for a final
 * left-to-right sum. Any division with a remainder fails the draw. The loop ends only on a
 * successful draw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An equation such as "12 + 3 x 4 = 24" whose last operator the player picks; x and / go before + and -.
/// Only the right operator of the four makes the equation true.
/// </summary>
public class MathEquationGame
{
    public string equation_string; // the equation with its last operator blank

    private string equation_with_answer;

    private static readonly char[] all_operators = { '+', '-', 'x', '/' };

    /// <param name="extra_operations">operators before the blank one</param>
    /// <param name="operator_kinds">how many of + - x / may appear (1..4)</param>
    public MathEquationGame(int extra_operations, int operator_kinds, int max_number, int min_number)
    {
        // Operators are drawn from the first kinds entries, so 2 allows + and -, 3 adds x and 4
        // adds /.
        int kinds = Mathf.Clamp(operator_kinds, 1, 4);
        // n extra operations give n+2 numbers and n+1 operators; the last operator is the blank
        // one.
        int[] numbers = new int[extra_operations + 2];
        char[] operators = new char[extra_operations + 1];

        while (true)
        {
            for (int i = 0; i < numbers.Length; i++)
            {
                // max_number + 1 because the int form of Random.Range excludes its upper bound.
                numbers[i] = Random.Range(min_number, max_number + 1);
            }
            for (int i = 0; i < operators.Length; i++)
            {
                operators[i] = all_operators[Random.Range(0, kinds)];
            }

            int result;
            if (Evaluate(numbers, operators, out result) && result >= 0 && CountRightOperators(numbers, operators, result) == 1)
            {
                Build(numbers, operators, result);
                return;
            }
        }
    }

    public string GetEquationWithAnswer()
    {
        return equation_with_answer;
    }

    private void Build(int[] numbers, char[] operators, int result)
    {
        string left = numbers[0].ToString();
        for (int i = 0; i < operators.Length - 1; i++)
        {
            left += " " + operators[i] + " " + numbers[i + 1];
        }
        // Example: numbers 12, 3, 4 with operators + and x and result 24 give "12 + 3 x 4 = 24"
        // and "12 + 3 _ 4 = 24".
        string right = " " + numbers[numbers.Length - 1] + " = " + result;

        equation_with_answer = left + " " + operators[operators.Length - 1] + right;
        equation_string = left + " _" + right;
    }

    private static int CountRightOperators(int[] numbers, char[] operators, int result)
    {
        // A copy, so trying each operator in the last slot leaves the drawn operators untouched.
        char[] tried = (char[])operators.Clone();
        int count = 0;
        foreach (char op in all_operators)
        {
            tried[tried.Length - 1] = op;
            int value;
            if (Evaluate(numbers, tried, out value) && value == result)
            {
                count++;
            }
        }
        return count;
    }

    private static bool Evaluate(int[] numbers, char[] operators, out int result)
    {
        List<int> terms = new List<int> { numbers[0] };
        List<char> signs = new List<char>();
        for (int i = 0; i < operators.Length; i++)
        {
            int last = terms.Count - 1;
            int number = numbers[i + 1];
            // Example: 12 + 3 x 4 gives terms [12, 12] and signs [+], and the final sum is 24.
            if (operators[i] == 'x')
            {
                terms[last] *= number;
            }
            else if (operators[i] == '/')
            {
                if (terms[last] % number != 0)
                {
                    result = 0;
                    return false;
                }
                terms[last] /= number;
            }
            else
            {
                signs.Add(operators[i]);
                terms.Add(number);
            }
        }

        result = terms[0];
        for (int i = 0; i < signs.Count; i++)
        {
            // Minus adds the term negated, so 10 - 2 + 3 is read left to right as 11.
            result += signs[i] == '+' ? terms[i + 1] : -terms[i + 1];
        }
        return true;
    }
}
