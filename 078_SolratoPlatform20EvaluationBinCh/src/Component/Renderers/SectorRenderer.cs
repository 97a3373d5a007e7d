/*
 * Draws ring sectors into a DrawingVisual. CreateGeometry builds each wedge around the origin from
 * PolarConverter angles. The DrawSector overloads fill one or several such geometries with one
 * brush, then move the whole visual to the given center with a transform rather than offsetting
 * the geometry. Each DrawSector call reopens the visual, replacing what it drew before.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Renderers
{
    static class SectorRenderer
    {
        public static void DrawSector(
            this DrawingVisual drawingVisual,
            double xPosition,
            double yPosition,
            double innerRadius,
            double outerRadius,
            double startAngle,
            double stopAngle,
            Brush brush)
        {
            var sectorGeometry = CreateGeometry(innerRadius, outerRadius, startAngle, stopAngle);
            DrawSector(drawingVisual, new[] { sectorGeometry }, xPosition, yPosition, brush);
        }

        public static void DrawSector(
            this DrawingVisual drawingVisual,
            IEnumerable<StreamGeometry> sectorGeometries,
            double xPosition,
            double yPosition,
            Brush brush)
        {
            using (var dc = drawingVisual.RenderOpen())
            {
                foreach (var sectorGeometry in sectorGeometries)
                {
                    // Flattened into line segments before drawing; the pen is null, so only the
                    // fill is painted.
                    dc.DrawGeometry(brush, null, sectorGeometry.GetFlattenedPathGeometry());
                }

                drawingVisual.Transform = new TranslateTransform(xPosition, yPosition);
            }
        }

        public static StreamGeometry CreateGeometry(
            double innerRadius,
            double outerRadius,
            double startAngle,
            double stopAngle)
        {
            // A full circle cannot be one arc because its start and end points coincide, so the
            // span is clamped to 0..359.99 to draw a nearly closed ring.
            if (stopAngle - startAngle >= 360)
            {
                startAngle = 0;
                stopAngle = 359.99;
            }

            var innerSize = new Size(innerRadius, innerRadius);
            var outerSize = new Size(outerRadius, outerRadius);

            var geometry = new StreamGeometry();
            // Spans over 180 degrees need the large-arc flag, or ArcTo takes the shorter arc
            // between the same endpoints.
            var isLargeArc = stopAngle - startAngle > 180;

            using (var ctx = geometry.Open())
            {
                // The path runs from the inner start to the outer start, clockwise along the outer
                // edge, inward, then counterclockwise back along the inner edge.
                ctx.BeginFigure(PolarConverter.GetPoint(innerRadius, startAngle), true /* is filled */, isClosed: false);
                ctx.LineTo(PolarConverter.GetPoint(outerRadius, startAngle), false, true);
                ctx.ArcTo(PolarConverter.GetPoint(outerRadius, stopAngle), outerSize, 0, isLargeArc,
                    SweepDirection.Clockwise, isStroked: false, isSmoothJoin: true);
                ctx.LineTo(PolarConverter.GetPoint(innerRadius, stopAngle), false, true);
                ctx.ArcTo(PolarConverter.GetPoint(innerRadius, startAngle), innerSize, 0, isLargeArc,
                    SweepDirection.Counterclockwise, isStroked: false, isSmoothJoin: true);
            }

            return geometry;
        }
    }
}
