// Stands in for the PathEditor plug-in (a 2D cubic Bézier path: the PathCreator component and its Path).
// Only what src/ calls (FishingController): CreatePath, path.AutoSetControlPoints, path.AddSegment and
// path.CalculateEvenlySpacedPoints. The curve is computed for real: anchors at 0, 3, 6, ... with two
// control points between each pair; auto control points follow the neighbouring anchors.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathEditor
{
    public class PathCreator : MonoBehaviour
    {
        public Path path;

        public void CreatePath(Vector3 start)
        {
            path = new Path(start);
        }
    }

    public class Path
    {
        readonly List<Vector2> points = new List<Vector2>();
        bool autoSetControlPoints;

        public Path(Vector2 start)
        {
            points.Add(start);
        }

        public bool AutoSetControlPoints
        {
            get { return autoSetControlPoints; }
            set
            {
                autoSetControlPoints = value;
                if (value) AutoSetAllControlPoints();
            }
        }

        public void AddSegment(Vector2 anchor)
        {
            Vector2 last = points[points.Count - 1];
            points.Add(At(last, anchor, 1f / 3f));
            points.Add(At(last, anchor, 2f / 3f));
            points.Add(anchor);
            if (autoSetControlPoints) AutoSetAllControlPoints();
        }

        public Vector2[] CalculateEvenlySpacedPoints(float spacing, float resolution = 1)
        {
            var result = new List<Vector2> { points[0] };
            Vector2 previous = points[0];
            float sinceLast = 0;
            for (int s = 0; s + 3 < points.Count; s += 3)
            {
                Vector2 p0 = points[s], p1 = points[s + 1], p2 = points[s + 2], p3 = points[s + 3];
                float estimatedLength = Dist(p0, p3) + (Dist(p0, p1) + Dist(p1, p2) + Dist(p2, p3)) / 2;
                int divisions = (int)MathF.Ceiling(estimatedLength * resolution * 10);
                for (int d = 1; d <= divisions; d++)
                {
                    Vector2 p = Cubic(p0, p1, p2, p3, d / (float)divisions);
                    sinceLast += Dist(previous, p);
                    while (sinceLast >= spacing)
                    {
                        float overshoot = sinceLast - spacing;
                        previous = At(p, previous, overshoot / Dist(previous, p));
                        result.Add(previous);
                        sinceLast = overshoot;
                    }
                    previous = p;
                }
            }
            return result.ToArray();
        }

        void AutoSetAllControlPoints()
        {
            int n = points.Count;
            if (n < 4) return;
            for (int i = 0; i < n; i += 3)
            {
                Vector2 a = points[i];
                float dx = 0, dy = 0, before = 0, after = 0;
                if (i > 0)
                {
                    before = Dist(a, points[i - 3]);
                    if (before > 0) { dx += (points[i - 3].x - a.x) / before; dy += (points[i - 3].y - a.y) / before; }
                }
                if (i + 3 < n)
                {
                    after = Dist(a, points[i + 3]);
                    if (after > 0) { dx -= (points[i + 3].x - a.x) / after; dy -= (points[i + 3].y - a.y) / after; }
                }
                float len = MathF.Sqrt(dx * dx + dy * dy);
                if (len > 0) { dx /= len; dy /= len; }
                if (i > 0) points[i - 1] = new Vector2(a.x + dx * before / 2, a.y + dy * before / 2);
                if (i + 3 < n) points[i + 1] = new Vector2(a.x - dx * after / 2, a.y - dy * after / 2);
            }
            // the open ends: the end control points lie halfway to their neighbouring control points
            points[1] = At(points[0], points[2], 0.5f);
            points[n - 2] = At(points[n - 1], points[n - 3], 0.5f);
        }

        static Vector2 At(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        static float Dist(Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            return MathF.Sqrt(dx * dx + dy * dy);
        }

        static Vector2 Cubic(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
        {
            float u = 1 - t, a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
            return new Vector2(a * p0.x + b * p1.x + c * p2.x + d * p3.x, a * p0.y + b * p1.y + c * p2.y + d * p3.y);
        }
    }
}
