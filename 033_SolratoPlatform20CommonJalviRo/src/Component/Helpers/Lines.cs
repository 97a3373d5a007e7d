/*
 * Builds straight lines through two screen points as ILine objects. Each gives X for a Y, Y for an
 * X, an angle, and a geometry limited to a given size. Create returns a vertical line when the X
 * difference is under 1, otherwise a horizontal line when the Y difference is under 1, and
 * otherwise a sloped line y = kx + m.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal static class Lines
    {
        internal static ILine Create(double x0, double y0, double x1, double y1)
        {
            double deltaX = x1 - x0;
            // This test runs before the horizontal one, so two coincident points give a vertical
            // line. It also keeps k from dividing by a tiny deltaX.
            if (Math.Abs(deltaX) < 1)
            {
                return Vertical(x0);
            }

            double deltaY = y1 - y0;
            if (Math.Abs(deltaY) < 1)
            {
                return Horizontal(y0);
            }

            // For (2, 14) and (6, 34): k = 20 / 4 = 5 and m = 14 − 5·2 = 4.
            double k = deltaY / deltaX;
            double m = y0 - k * x0;
            return new Line(k, m);
        }

        internal static ILine Vertical(double x)
        {
            return new VerticalLine(x);
        }

        internal static ILine Horizontal(double y)
        {
            return new HorizontalLine(y);
        }

        private class VerticalLine : ILine
        {
            private readonly double _x;

            public VerticalLine(double x)
            {
                _x = x;
            }

            public Geometry LineGeometry(Size size)
            {
                // Only a line inside the area spans its full height; otherwise the geometry is
                // empty.
                if (_x >= 0 && _x <= size.Width)
                {
                    return new LineGeometry(new Point(_x, 0), new Point(_x, size.Height));
                }
                return Geometry.Empty;
            }

            public double XValue(double y)
            {
                return _x;
            }

            public double YValue(double x)
            {
                return double.NaN;
            }

            public double AngleInDegrees()
            {
                return 0;
            }
        }

        private class HorizontalLine : ILine
        {
            private readonly double _y;

            public HorizontalLine(double y)
            {
                _y = y;
            }

            public Geometry LineGeometry(Size size)
            {
                if (_y >= 0 && _y <= size.Height)
                {
                    return new LineGeometry(new Point(0, _y), new Point(size.Width, _y));
                }
                return Geometry.Empty;
            }

            public double XValue(double y)
            {
                return double.NaN;
            }

            public double YValue(double x)
            {
                return _y;
            }

            public double AngleInDegrees()
            {
                return 90;
            }
        }

        private class Line : ILine
        {
            private readonly double _k;
            private readonly double _m;

            public Line(double k, double m)
            {
                _k = k;
                _m = m;
            }

            public Geometry LineGeometry(Size size)
            {
                var clipper = new CohenSutherlandLineClipper(size.Width, size.Height);
                // Clips the segment from x = 0 to x = width against the area. With k = 5 and m =
                // 4, it starts as (0, 4) to (width, 5·width + 4).
                var (p1, p2, visible) = clipper.Clip(new LineClipper.ScreenPoint(0, YValue(0)),
                    new LineClipper.ScreenPoint(size.Width, YValue(size.Width)));

                if (!visible)
                {
                    return Geometry.Empty;
                }

                return new LineGeometry(p1.ToPoint(), p2.ToPoint());
            }

            public double XValue(double y)
            {
                // Create builds this type only when both differences are at least 1, so k is
                // non-zero for finite input.
                return (y - _m) / _k;
            }

            public double YValue(double x)
            {
                return _k * x + _m;
            }

            public double AngleInDegrees()
            {
                // Atan keeps the result within (−90°, 90°); k = 1 gives 45°.
                return AsDegrees(Math.Atan(_k));
            }

            private static double AsDegrees(double radians)
            {
                const double degreesOfOneRadian = 180.0 / Math.PI;
                return degreesOfOneRadian * radians;
            }
        }
    }
}
