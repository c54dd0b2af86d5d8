/*
 * Draws three parallel jagged lines from random points, then joins matching points with
 * three-point cross lines. This runs once on Start.
 */
using System.Collections.Generic;
using UnityEngine;
using PathEditor;

public class KeylockController : MonoBehaviour
{
    public LineRenderer lineRenderer1, lineRenderer2, lineRenderer3;
    public List<LineRenderer> midLinesRenderers = new List<LineRenderer>();

    void Start()
    {
        TestLineCreate();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void TestLineCreate()
    {
        Vector3 start = Vector3.zero + Vector3.left * 5;
        Vector3 end = Vector3.right;

        int numberOfPoints = 10;
        var points1 = new Vector3[numberOfPoints];
        var points2 = new Vector3[numberOfPoints];
        var points3 = new Vector3[numberOfPoints];

        Vector3 lastPos = start;
        for (int i = 0; i < numberOfPoints; i++)
        {
            points1[i] = new Vector3(lastPos.x + UnityEngine.Random.value * 1.5f, UnityEngine.Random.value);
            lastPos = points1[i];
        }

        lineRenderer1.positionCount = numberOfPoints;
        lineRenderer1.SetPositions(points1);

        for (int i = 0; i < numberOfPoints; i++)
        {
            points2[i] = points1[i];
            points2[i].y -= 1;
        }

        lineRenderer2.positionCount = numberOfPoints;
        lineRenderer2.SetPositions(points2);

        for (int i = 0; i < numberOfPoints; i++)
        {
            points3[i] = points1[i];
            points3[i].y += 2;
            points3[i].x += 1;
        }

        lineRenderer3.positionCount = numberOfPoints;
        lineRenderer3.SetPositions(points3);

        for (int i = 0; i < numberOfPoints; i++)
        {
            //create midline
            midLinesRenderers[i].positionCount = 3;
            var matchingLine = new Vector3[3];
            matchingLine[0] = points3[i];
            matchingLine[1] = points1[i];
            matchingLine[2] = points2[i];

            midLinesRenderers[i].SetPositions(matchingLine);
        }

        //also creating last line matching
        midLinesRenderers[midLinesRenderers.Count-1].positionCount = 3;
        var lastArr = new Vector3[3];
        lastArr[0] = points3[points3.Length-1];
        lastArr[2] = points2[points2.Length-1];
        Vector3 pos = new Vector3(points3[points3.Length - 1].x, points3[points3.Length-1].y - (points1[points1.Length - 1].y - points2[points2.Length - 1].y));
        lastArr[1] = pos;
        midLinesRenderers[midLinesRenderers.Count - 1].SetPositions(lastArr);
    }
}
