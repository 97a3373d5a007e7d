/*
 * Extension methods test whether a polyline or a single segment touches a rectangle. A segment
 * counts if either endpoint is inside, if it crosses the top or bottom edge between Left and
 * Right, or if it crosses the left or right edge between Top and Bottom. The file also holds an
 * axis zoom callback whose handlers do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    /// <summary>
    /// Common base for objects with bounds.
    /// </summary>
    internal static class BoundsHelper
    {
        /// <summary>
        /// Returns false for an empty list, and a one-point list is judged by containment alone.
        /// Otherwise each pair of consecutive points is tested, and the first segment that touches
        /// the rectangle ends the scan.
        /// </summary>
        public static bool IsAnyPartOfCurveInside(this Rect bounds, IList<Point> points)
        {
            if (!points.Any())
            {
                return false;
            }

            var previousPoint = points[0];
            if (bounds.Contains(previousPoint))
            {
                return true;
            }

            for (var i = 1; i < points.Count; i++)
            {
                var currentPoint = points[i];
                if (bounds.AnyPartOfLineInside(previousPoint, currentPoint))
                {
                    return true;
                }

                previousPoint = currentPoint;
            }

            return false;
        }

        /// <summary>
        /// NOTE: Might cause errors if line at 90 degrees and start and End Points are at the border... but won't casue errors in wider or narrower angles.
        /// </summary>
        public static bool AnyPartOfLineInside(this Rect bounds, Point start, Point end)
        {
            if (bounds.Contains(start) || bounds.Contains(end))
            {
                return true;
            }
            return CheckHorizontal(bounds, start, end) || CheckVertical(bounds, start, end);
        }

        private static bool CheckHorizontal(Rect bounds, Point start, Point end)
        {
            // The slope is dx per unit of y, so the crossing x at a horizontal edge is start.X
            // plus the y distance times this value; for start (0,0), end (10,20) and Top 10, x = 0
            // + 10 * 0.5 = 5.
            var slope = (end.X - start.X) / (end.Y - start.Y);
            return CheckHorizontalLevel(bounds.Top, bounds, start, end, slope) || CheckHorizontalLevel(bounds.Bottom, bounds, start, end, slope);
        }

        private static bool CheckHorizontalLevel(double level, Rect bounds, Point start, Point end, double slope)
        {
            // The endpoints must lie on opposite sides of the level, and only then is the
            // interpolated x checked against Left..Right, bounds included.
            return ((start.Y < level) != (end.Y < level)) && InsideRange(start.X + (level - start.Y) * slope, bounds.Left, bounds.Right);
        }

        private static bool CheckVertical(Rect bounds, Point start, Point end)
        {
            // Mirrors CheckHorizontal with x and y swapped, giving dy per unit of x for crossings
            // of the left and right edges.
            var slope = (end.Y - start.Y) / (end.X - start.X);
            return CheckVerticalLevel(bounds.Right, bounds, start, end, slope) || CheckVerticalLevel(bounds.Left, bounds, start, end, slope);
        }

        private static bool CheckVerticalLevel(double level, Rect bounds, Point start, Point end, double slope)
        {
            return ((start.X < level) != (end.X < level)) && InsideRange(start.Y + (level - start.X) * slope, bounds.Top, bounds.Bottom);
        }

        private static bool InsideRange(double value, double min, double max)
        {
            return (min <= value) && (value <= max);
        }
    }

    /// <summary>
    /// Implements the zoom callback with empty handlers, for callers that need a callback but no
    /// reaction.
    /// </summary>
    class NoAxisZoomedCallback : IAxisZoomedCallback
    {
        public void Zoomed() { }

        public void Translated() { }
    }
}
