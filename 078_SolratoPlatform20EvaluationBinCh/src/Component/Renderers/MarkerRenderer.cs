/*
 * Draws four small filled corner pieces at a ring segment, two on each radius at both end angles,
 * around a centre given by the x and y position. Each piece is bounded by the circle arc, a radial
 * step and a curve bowed toward the corner. The pieces on the first radius step outward by the
 * marker radius, and those on the second step the opposite way. All pieces are flattened and
 * filled with one brush, with no outline.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Renderers
{
    internal static class MarkerRenderer
    {
        public static void DrawMarker(this DrawingVisual drawingVisual, double xPosition, double yPosition, double innerRadius, double outerRadius, double startAngle, double stopAngle)
        {
            var innerRadiusSize = new Size(innerRadius, innerRadius);
            var outerRadiusSize = new Size(outerRadius, outerRadius);

            // Ensure the circle will not overlap
            if (stopAngle - startAngle >= 360)
            {
                // Spans of 360 or more become 0 to 359.99, dropping any start offset. For example,
                // 30–390 becomes 0–359.99, and both end corners then sit almost together at angle
                // 0.
                startAngle = 0;
                stopAngle = 359.99;
            }

            // The marker size is one eighteenth of outerRadius; for example, 180 gives 10.
            var markerGeometries = CreateMarkerGeometry(outerRadius / 18.0, innerRadius, outerRadius, startAngle, stopAngle, innerRadiusSize, outerRadiusSize);
            using (var dc = drawingVisual.RenderOpen())
            {
                foreach (var geometry in markerGeometries)
                {
                    dc.DrawGeometry(MarkerBrush, null, geometry.GetFlattenedPathGeometry());
                }
                drawingVisual.Transform = new TranslateTransform(xPosition, yPosition);
            }
        }

        private static IEnumerable<StreamGeometry> CreateMarkerGeometry(double markerRadius, double radiusA, double radiusB, double angle1, double angle2, Size circleA, Size circleB)
        {
            // rounded corners for segment
            foreach (var geometry in DrawCornersForRadius(radiusA, angle1, angle2, circleA, markerRadius))
            {
                yield return geometry;
            }
            // The negated marker radius reverses the radial step for corners on the second radius.
            foreach (var geometry in DrawCornersForRadius(radiusB, angle1, angle2, circleB, -markerRadius))
            {
                yield return geometry;
            }
        }

        private static IEnumerable<StreamGeometry> DrawCornersForRadius(double radius, double angle1, double angle2, Size circle, double directedMarkerRadius)
        {
            // This is the arc angle, in degrees, whose length on this circle is 1.05 × the marker
            // radius, capped at the segment span. For example, radius 100 and marker 10 give 180 ×
            // 10.5 / (π × 100) ≈ 6.02°. The large-arc flag is set only beyond 180°.
            var markerAngle = System.Math.Min((180.0 * 1.05 * System.Math.Abs(directedMarkerRadius)) / (System.Math.PI * radius), angle2 - angle1);
            var isLargeArc = markerAngle > 180;
            
            yield return DrawCorner(radius, angle1, circle, isLargeArc, directedMarkerRadius, markerAngle);

            // the other side of arc
            yield return DrawCorner(radius, angle2, circle, isLargeArc, directedMarkerRadius, -markerAngle);
        }

        private static StreamGeometry DrawCorner(double radius, double angle, Size circle, bool isLargeArc, double directedMarkerRadius, double directedMarkerAngle)
        {
            var start = PolarConverter.GetPoint(radius, angle);
            var arc = PolarConverter.GetPoint(radius, angle + directedMarkerAngle);
            // The radial step from the corner is the signed marker radius, so it goes outward or
            // inward depending on the sign.
            var end = PolarConverter.GetPoint(radius + directedMarkerRadius, angle);
            // Both Bézier controls sit at this point, weighted half on the corner and a quarter
            // each on the arc and end points. That pulls the closing curve toward the corner.
            var control = PointMath.Mean(start, PointMath.Mean(arc, end));
            // The sweep follows the sign of the angle, so the arc retraces the marker angle back
            // to the corner.
            var sweep = directedMarkerAngle > 0 ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;
            var geometry = new StreamGeometry();
            using (var sgc = geometry.Open())
            {
                // The figure is filled but left open, and its arc, line and curve are all
                // unstroked. The fill closes the shape.
                sgc.BeginFigure(arc, true, false);
                sgc.ArcTo(start, circle, 0.0, isLargeArc, sweep, false, true);
                sgc.LineTo(end, false, true);
                sgc.BezierTo(control, control, arc, false, true);
            }
            return geometry;
        }

        /// <summary>
        /// One shared brush serves every marker piece; static initialisation sets it before first
        /// use.
        /// </summary>
        static readonly Brush MarkerBrush = ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.N06);
    }
}
