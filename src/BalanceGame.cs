using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balance puzzles of one difficulty, read from a level file with one puzzle a line:
/// "answer | left items SIGN right items | ..." where SIGN is &lt;, = or &gt; and items are 1-based ids,
/// e.g. "2 | 1 1 = 2 | 3 &lt; 1". Lines without '|' (blank, # comments) are skipped.
/// </summary>
public class BalanceGame
{
    public List<BalancePuzzleData> balance_puzzle_datas = new List<BalancePuzzleData>();

    public BalanceGame(TextAsset level_file)
    {
        foreach (string line in level_file.text.Split('\n'))
        {
            string[] parts = line.Split('|');
            if (parts.Length < 2)
            {
                continue;
            }

            BalancePuzzleData puzzle = new BalancePuzzleData();
            puzzle.answer = int.Parse(parts[0]);
            puzzle.balance_count = parts.Length - 1;
            puzzle.balances = new Balance[puzzle.balance_count];
            for (int i = 0; i < puzzle.balance_count; i++)
            {
                string scale = parts[i + 1];
                int sign = scale.IndexOfAny(new char[] { '=', '>', '<' });
                Balance balance = new Balance();
                balance.status = "=><".IndexOf(scale[sign]);
                balance.left_sack = ParseItems(scale.Substring(0, sign));
                balance.right_sack = ParseItems(scale.Substring(sign + 1));
                balance.left_sack_count = balance.left_sack.Length;
                balance.right_sack_count = balance.right_sack.Length;
                puzzle.balances[i] = balance;
            }
            balance_puzzle_datas.Add(puzzle);
        }
    }

    public BalancePuzzleData GetBalancePuzzle(int index)
    {
        return balance_puzzle_datas[index];
    }

    private static int[] ParseItems(string items)
    {
        string[] ids = items.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        int[] result = new int[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            result[i] = int.Parse(ids[i]);
        }
        return result;
    }
}
