/*
 * Computes the midpoint of two points by averaging their coordinates.
 */
using System.Windows;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Helpers
{
    static class PointMath
    {
        public static Point Mean(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2.0, (a.Y + b.Y) / 2.0);
        }
    }
}
