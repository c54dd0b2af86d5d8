using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Images to remember, each the index of one of button_count answer buttons, in the order they are shown.
/// </summary>
public class MemoryGame
{
    public int image_count;
    public int[] image_array;
    public int button_count;
    public bool entrance_finished = false;

    public MemoryGame(int _image_count, int _button_count)
    {
        image_count = _image_count;
        button_count = _button_count;
        image_array = new int[image_count];

        // No image repeats until every button has been used once.
        List<int> unused = new List<int>();
        for (int i = 0; i < image_count; i++)
        {
            if (unused.Count == 0)
            {
                for (int j = 0; j < button_count; j++)
                {
                    unused.Add(j);
                }
            }
            int pick = Random.Range(0, unused.Count);
            image_array[i] = unused[pick];
            unused.RemoveAt(pick);
        }
    }
}
