/*
 * Thins a polyline by keeping only the points where it bends sharply enough. Reduce keeps the
 * first point, then scans forward and keeps an input point when its angle with the last kept point
 * and the next input point is below the critical angle. When no further point qualifies, it
 * appends the last input point and stops.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class CurveReducer
    {
        private readonly double _criticalAngleCos;

        public CurveReducer(double criticalAngleDegrees)
        {
            // Stored as a cosine so each test compares cosines without calling Acos; a larger
            // angle has a smaller cosine.
            _criticalAngleCos = Math.Cos(criticalAngleDegrees * Math.PI / 180.0);
        }

        public IList<Point> Reduce(IList<Point> points)
        {
            int n = points.Count;
            if (n == 0)
            {
                return points;
            }

            var output = new List<Point> { points[0] };

            int scanFrom = 1;
            while (scanFrom < n)
            {
                bool pointAdded = false;
                // The angle is measured from the last kept point, not the previous input point, so
                // a slow bend eventually crosses the threshold.
                for (int i = scanFrom; !pointAdded && i < n - 1; i++)
                {
                    Point x1 = output[output.Count - 1];
                    Point x2 = points[i];
                    Point x3 = points[i + 1];
                    if (KeepPoint(x1, x2, x3))
                    {
                        output.Add(x2);
                        pointAdded = true;
                        scanFrom = i + 1;
                    }
                }
                if (!pointAdded)
                {
                    output.Add(points[n - 1]);
                    break;
                }
            }

            return output;
        }

        private bool KeepPoint(Point x1, Point x2, Point x3)
        {
            // A NaN Y always keeps the point, so gaps in the data survive the reduction.
            if (double.IsNaN(x1.Y) || double.IsNaN(x2.Y) || double.IsNaN(x3.Y))
            {
                return true;
            }

            double a = (x1 - x2).Length;
            double b = (x2 - x3).Length;
            double c = (x1 - x3).LengthSquared;

            // Calculate cos of the angle between vectors
            var cos = (a * a + b * b - c) / (2 * a * b);

            // The law of cosines gives the angle at x2. Collinear (0,0),(1,0),(2,0) give cos −1
            // (180°) and are dropped. (0,0),(1,0),(1,1) give cos 0 (90°) and are kept when the
            // critical angle exceeds 90°. Coincident points give NaN, which fails this test.
            return cos > _criticalAngleCos;
        }
    }
}
