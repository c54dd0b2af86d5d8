using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balloons to pop from the smallest value to the largest.
/// type: 0 numbers, 1 numbers some written as words, 2 signed numbers, 3 signed numbers and words, 4 letters.
/// </summary>
public class OrderGame
{
    public int count;
    public int[] order_array; // values in the order the player must tap them
    public int type;

    public OrderGame(int _count, int _type, int max_value)
    {
        count = _count;
        type = _type;

        // Words are shown for 0..12 only, so the word types keep to small numbers.
        int max = type == 4 ? 26 : (type == 1 || type == 3) ? 13 : max_value;
        int min = type == 2 || type == 3 ? 1 - max : 0;

        List<int> values = new List<int>();
        while (values.Count < count)
        {
            int value = Random.Range(min, max);
            if (!values.Contains(value))
            {
                values.Add(value);
            }
        }
        values.Sort();
        order_array = values.ToArray();
    }
}
