using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cube levels of one difficulty, read from a level file: each level is a block of lines of digits
/// (the stack height of each cell, row 0 at the front), levels are parted by blank lines.
/// </summary>
public class CubeGame
{
    public List<CubeLevel> cube_datas = new List<CubeLevel>();

    public CubeGame(TextAsset level_file)
    {
        List<string> rows = new List<string>();
        foreach (string line in (level_file.text + "\n").Split('\n'))
        {
            string row = line.Trim();
            if (row.Length > 0)
            {
                rows.Add(row);
            }
            else if (rows.Count > 0)
            {
                cube_datas.Add(new CubeLevel(rows));
                rows = new List<string>();
            }
        }
    }

    public CubeLevel GetCubeLevel(int index)
    {
        return cube_datas[index];
    }
}
