/*
 * Draws chart curve geometries with WPF pens picked by a ChartCurveShape value. The bool overload
 * turns selection into a thickness of 1 or 2 and forwards to the double overload, which switches
 * on the shape. Marker variants stroke the same geometry twice: first the line, then a dotted
 * round-capped pass 4 units wider. Every pen is frozen before it is returned.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Shapes
{
    using System.Windows.Media;
    using Solrato.Platform20.Common.JalviRo.Api;

    internal static class CurveShapes
    {
        internal static void DrawLine(DrawingContext context, ChartCurveShape shape,
            Brush color, Geometry geometry, bool isSelected)
        {
            // Selected curves are drawn 2 units thick and unselected ones 1 unit.
            DrawLine(context, shape, color, geometry, PenWidth(isSelected));
        }

        internal static void DrawLine(DrawingContext context, ChartCurveShape shape,
            Brush color, Geometry geometry, double thickness)
        {
            switch (shape)
            {
                case ChartCurveShape.LineExcluded:
                    context.DrawGeometry(null, DashedPen(color, thickness), geometry);
                    break;

                case ChartCurveShape.LineWithMarker:
                    context.DrawGeometry(null, SolidPen(color, thickness), geometry);
                    // The marker pass runs after the line so its dots paint over it. WPF scales
                    // dash values by pen thickness, and the marker pattern {0, 3} with round caps
                    // draws dots as wide as the pen. At base thickness 1 the marker pen is 5 wide,
                    // so dots 5 wide repeat every 15 units along the curve.
                    context.DrawGeometry(null, MarkerPen(color, thickness + 4), geometry);
                    break;

                case ChartCurveShape.LineExcludedWithMarker:
                    context.DrawGeometry(null, DashedPen(color, thickness), geometry);
                    context.DrawGeometry(null, ExcludedMarkerPen(color, thickness + 4), geometry);
                    break;

                case ChartCurveShape.MediumDistanceDashed:
                    context.DrawGeometry(null, MediumDistanceDashedPen(color, thickness), geometry);
                    break;

                case ChartCurveShape.LargeDistanceDashed:
                    context.DrawGeometry(null, LargeDistanceDashedPen(color, thickness), geometry);
                    break;

                // Solid lines and any shape value not listed above end up here.
                default:
                    context.DrawGeometry(null, SolidPen(color, thickness), geometry);
                    break;
            }
        }

        /// <summary>
        /// Builds the same pen as MarkerPen, a {0, 3} pattern with round dash caps, but this one is
        /// reachable outside the class.
        /// </summary>
        internal static Pen ExcludedMarkerPen(Brush color, double thickness)
        {
            var pen = new Pen(color, thickness)
            {
                DashStyle = new DashStyle {Dashes =  new DoubleCollection { 0, 3}},
                DashCap = PenLineCap.Round
            };
            // A frozen pen cannot change afterwards, so WPF can share it and skip change tracking.
            pen.Freeze();
            return pen;
        }

        private static Pen MarkerPen(Brush color, double thickness)
        {
            var pen = new Pen(color, thickness)
            {
                DashStyle = new DashStyle { Dashes = new DoubleCollection { 0, 3 } },
                DashCap = PenLineCap.Round
            };
            pen.Freeze();
            return pen;
        }

        internal static Pen DashedPen(Brush color, double thickness)
        {
            // Uses the same {0, 3} pattern as the marker pens but keeps the default dash cap
            // instead of a round one.
            var pen = new Pen(color, thickness) { DashStyle = new DashStyle { Dashes = new DoubleCollection {0, 3} } };
            pen.Freeze();
            return pen;
        }

        internal static Pen LargeDistanceDashedPen(Brush color, double thickness)
        {
            // Gives 8 units on and 12 off, times thickness; at thickness 2 that is 16 on and 24
            // off.
            var pen = new Pen(color, thickness) { DashStyle = new DashStyle { Dashes = new DoubleCollection { 8, 12 } } };
            pen.Freeze();
            return pen;
        }

        internal static Pen MediumDistanceDashedPen(Brush color, double thickness)
        {
            // Gives 2 units on and 6 off, times thickness, so the dashes are shorter and closer
            // than the large-distance pen.
            var pen = new Pen(color, thickness) { DashStyle = new DashStyle { Dashes = new DoubleCollection { 2, 6 } } };
            pen.Freeze();
            return pen;
        }

        internal static Pen SolidPen(Brush color, bool selected)
        {
            return SolidPen(color, PenWidth(selected));
        }

        internal static Pen SolidPen(Brush color, double thickness)
        {
            var pen = new Pen(color, thickness) { DashStyle = DashStyles.Solid };
            pen.Freeze();
            return pen;
        }

        private static double PenWidth(bool isSelected)
        {
            return isSelected ? 2 : 1;
        }
    }
}
