/*
 * Snapshots both axes' current ranges into offsets and scales, so each point maps to screen with
 * one subtraction and one multiplication per coordinate. The mapping is linear and reproduces
 * Axis.ToScreen's linear case. A new instance is needed after either range changes.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class LinearPointTransformer : IPointTransformer
    {
        private readonly double xMin;
        private readonly double xFactor;
        private readonly double xScreen;
        private readonly double yMin;
        private readonly double yFactor;
        private readonly double yScreen;

        public LinearPointTransformer(Axis xAxis, Axis yAxis, double width, double height)
        {
            GetFactors(xAxis, width, out xMin, out xFactor, out xScreen);
            GetFactors(yAxis, height, out yMin, out yFactor, out yScreen);
        }

        /// <summary>
        /// When the axis is not inverted, screenResult is 0 and the factor is negated, so the
        /// transform becomes (value - min) * screen / (max - min). When it is inverted, the result
        /// is measured back from screen, for example range 0..10, height 100 and Y = 2 give 80.
        /// </summary>
        private static void GetFactors(Axis axis, double screen, out double min, out double factor, out double screenResult)
        {
            var minMax = axis.CurrentMinMax;
            min = minMax.Min;
            var max = minMax.Max;
            factor = screen / (max - min);
            if (axis.IsInverted)
            {
                screenResult = screen;
                return;
            }
            screenResult = 0;
            factor = -factor;
        }

        public Point Transform(Point point)
        {
            var x = xScreen - (point.X - xMin) * xFactor;
            var y = yScreen - (point.Y - yMin) * yFactor;
            return new Point(x, y);
        }
    }
}
