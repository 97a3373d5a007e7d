/*
 * Converts polar to Cartesian with 0 degrees at the top and angles growing clockwise on screen,
 * because y points down.
 */
using System;
using System.Windows;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Helpers
{
    static class PolarConverter
    {
        public static Point GetPoint(double radius, double angleInDegrees)
        {
            var angleInRadians = Math.PI * angleInDegrees / 180;

            var x = radius * Math.Sin(angleInRadians);
            var y = -radius * Math.Cos(angleInRadians);
            
            return new Point(x, y);
        }
    }
}
