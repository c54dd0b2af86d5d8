using UnityEngine;

/// <summary>
/// A ladder of rails: trains start on top of some rails and follow every rung they meet on the way down.
/// </summary>
public class PathGame
{
    public int width;
    public int height;
    public int train_count;
    public bool[,] path_data;   // [row, rail]: a rung between rail and rail + 1
    public bool[] current_trains;
    public int[] results;       // the rail each start rail ends on

    public PathGame(int _width, int _train_count, int _height)
    {
        width = _width;
        height = _height;
        train_count = Mathf.Min(_train_count, width);

        // Each row has at least one rung; rungs never touch, so a train's way is never in doubt.
        path_data = new bool[height, width - 1];
        for (int y = 0; y < height; y++)
        {
            int forced = Random.Range(0, width - 1);
            for (int x = 0; x < width - 1; x++)
            {
                path_data[y, x] = (x == forced || Random.value < 0.3f) && (x == 0 || !path_data[y, x - 1]);
            }
        }

        current_trains = new bool[width];
        for (int placed = 0; placed < train_count;)
        {
            int rail = Random.Range(0, width);
            if (!current_trains[rail])
            {
                current_trains[rail] = true;
                placed++;
            }
        }

        // The same walk as TrainController.CreatePath.
        results = new int[width];
        for (int start = 0; start < width; start++)
        {
            int x = start;
            for (int y = 0; y < height; y++)
            {
                if (x > 0 && path_data[y, x - 1])
                {
                    x--;
                }
                else if (x < width - 1 && path_data[y, x])
                {
                    x++;
                }
            }
            results[start] = x;
        }
    }
}
