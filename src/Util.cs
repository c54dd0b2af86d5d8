/*
 * Raycast and grid helpers. The two ray functions turn a screen position into a 3D or 2D physics
 * query from Camera.main. Each returns component T from the hit object, or default when there is
 * no hit or the object has no T. CreateGrid spreads evenly spaced points between two corners into
 * a [column, row] array, and CreateGridList flattens that array row by row.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Util
{
    /// <summary>
    /// The default maximum ray length shared by both ray functions.
    /// </summary>
    const int rayDistance = 100;

    #region Ray Functions

    /// <summary>
    /// First Start a RayCast from Given Radius.
    /// Then Try to finding a specific script with T input.
    /// And returns its getComponent.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="screenPosition"></param>
    /// <param name="layerMask"> Use -1 except you want to use some mask.</param>
    /// <param name="distance"> Limits the radius of the RayCast.</param>
    /// <returns></returns>
    public static T RayFromMainCamera<T>(Vector2 screenPosition, int layerMask = -1, float distance = rayDistance)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        if (Physics.Raycast(ray, out RaycastHit hit, distance, layerMask))
        {
            T component = hit.transform.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        // Reached both when nothing is hit and when the hit object has no T.
        return default;
    }
    public static T Ray2DFromMainCamera<T>(Vector2 screenPosition, int layerMask = -1, float distance = rayDistance)
    {
        // The screen point is turned into a world point first, because the 2D cast starts in world
        // space.
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(screenPosition);
        RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector3.forward, distance, layerMask);
        if (hit)
        {
            T component = hit.transform.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return default;
    }
    #endregion

    #region Create Grid Functions
    /// <summary>
    /// Spacing is (end - start) / (count - 1), so both corners are included: 3 columns from x 0 to
    /// x 4 give spacing 2 and x values 0, 2 and 4. When both corners share an x or y, that spacing
    /// stays 0 and every point gets the start coordinate on that axis. The first index is the
    /// column and the second is the row.
    /// </summary>
    public static Vector2[,] CreateGrid(int numberOfColumn, int numberOfRow, Vector2 startPoint, Vector2 endPoint)
    {
        Vector2[,] grid = new Vector2[numberOfColumn, numberOfRow];
        float columnSpace = 0;
        if (!startPoint.x.Equals(endPoint.x))
        {
            columnSpace = (endPoint.x - startPoint.x) / (numberOfColumn - 1);
        }
        float rowSpace = 0;
        if (!startPoint.y.Equals(endPoint.y))
        {
            rowSpace = (endPoint.y - startPoint.y) / (numberOfRow - 1);

        }
        for (int i = 0; i < numberOfRow; i++)
        {
            for (int j = 0; j < numberOfColumn; j++)
            {
                grid[j, i] = new Vector2(startPoint.x + columnSpace * j, startPoint.y + rowSpace * i);
            }
        }
        return grid;
    }
    /// <summary>
    /// Reads the grid row by row, so the list holds row 0's columns in order, then row 1's. For 2
    /// columns and 2 rows that is [0,0], [1,0], [0,1], [1,1].
    /// </summary>
    public static List<Vector2> CreateGridList(int numberOfColumn, int numberOfRow, Vector2 startPoint, Vector2 endPoint)
    {
        List<Vector2> list = new List<Vector2>();
        Vector2[,] grid = CreateGrid(numberOfColumn, numberOfRow, startPoint, endPoint);
        for (int i = 0; i < numberOfRow; i++)
        {
            for (int j = 0; j < numberOfColumn; j++)
            {
                list.Add(grid[j, i]);
            }
        }
        return list;
    }

    #endregion
}
