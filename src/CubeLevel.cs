/*
 * Builds a cube level from rows of digit characters: each digit is the stack height of one cell,
 * and answer is the sum of all of them.
 */
using System.Collections.Generic;

public class CubeLevel
{
    public int width;
    public int height;
    public int[,] cube_data; // [row, column]: stack height of each cell
    public int answer;       // number of cubes

    public CubeLevel(List<string> rows)
    {
        height = rows.Count;
        // Width comes from the first row; every row is read to that width.
        width = rows[0].Length;
        cube_data = new int[height, width];
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                // Subtracting '0' turns a digit character into its value, e.g. '3' - '0' is 3.
                cube_data[j, i] = rows[j][i] - '0';
                answer += cube_data[j, i];
            }
        }
    }
}
