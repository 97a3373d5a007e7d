/*
 * Turns point lists into WPF DrawingVisuals for line curves. Each segment becomes a StreamGeometry
 * polyline drawn with the LineStyle pen and brush. When a non-zero hit-area thickness is given, a
 * second copy of the same polyline, stroked with a transparent pen of that thickness, is added
 * before it. That copy sits beneath the visible line and widens the area that hit testing reports.
 * The drawings are grouped and handed to DrawingUtility to become one visual.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    internal static class LineCurveGeometry
    {
        /// <summary>
        /// Gets the line geometry with hit area.
        /// </summary>
        /// <param name="segments">The lines.</param>
        /// <param name="lineStyle">The line style.</param>
        /// <param name="hitAreaThickness">The hit area thickness.</param>
        /// <returns>A drawingvisual.</returns>
        public static DrawingVisual GetLineGeometryVisualWithCovering(IList<IList<Point>> segments, LineStyle lineStyle, double hitAreaThickness = 0)
        {
            // One group holds the drawings of every segment, so a single visual stands for the
            // whole curve. Two segments with a hit thickness of 4 give four children: cover, line,
            // cover, line.
            DrawingGroup group = new DrawingGroup();

            for (int index = 0; index < segments.Count; index++)
            {
                IList<Point> segment = segments[index];

                // The covering drawing goes in before the line so it renders underneath it. A
                // thickness of 0 leaves only the visible line.
                if (hitAreaThickness != 0)
                    group.Children.Add(LineCurveGeometry.GetCoveringGeometry(segment, lineStyle, hitAreaThickness));

                group.Children.Add(GetGeometryDrawing(segment, lineStyle));
            }
            
            // Freezing makes the group and its children read-only from here on.
            group.Freeze();
            return DrawingUtility.GetDrawingVisualFromDrawing(group);
        }

        private static Drawing GetCoveringGeometry(IList<Point> segment, LineStyle lineStyle, double hitAreaThickness)
        {
            StreamGeometry geometry = new StreamGeometry();
            GeometryDrawing coveringDrawing = new GeometryDrawing();

            using (StreamGeometryContext gc = geometry.Open())
            {
                // An empty segment leaves the geometry empty instead of failing on segment[0].
                if (segment.Count > 0)
                {
                    gc.BeginFigure(segment[0], lineStyle.IsFilled, lineStyle.IsClosed);
                    // The list passed to PolyLineTo still contains segment[0], so the figure opens
                    // with a zero-length step onto its own start point. Every step is stroked and
                    // joins are not smoothed.
                    gc.PolyLineTo(segment, true, false);
                }
            }

            geometry.Freeze();

            coveringDrawing.Geometry = geometry;
            // Unlike a null brush, a transparent brush still takes part in WPF hit testing. This
            // invisible stroke therefore widens the clickable band around the line to
            // hitAreaThickness.
            coveringDrawing.Pen = new Pen(Brushes.Transparent, hitAreaThickness);
            coveringDrawing.Freeze();

            return coveringDrawing;
        }

        /// <summary>
        /// Gets the line geometry.
        /// </summary>
        /// <param name="segment">The line.</param>
        /// <param name="lineStyle">The line style.</param>
        /// <param name="hitAreaThickness">The hit area thickness.</param>
        /// <returns>A drawingvisual.</returns>
        public static DrawingVisual GetLineGeometryVisual(IList<Point> segment, LineStyle lineStyle, double hitAreaThickness = 0)
        {
            // A null segment yields an empty visual instead of throwing.
            if (segment == null)
                return new DrawingVisual();

            DrawingGroup group = new DrawingGroup();

            if (!hitAreaThickness.Equals(0))
                group.Children.Add(LineCurveGeometry.GetCoveringGeometry(segment, lineStyle, hitAreaThickness));

            group.Children.Add(GetGeometryDrawing(segment, lineStyle));

            return DrawingUtility.GetDrawingVisualFromDrawing(group);
        }

        private static GeometryDrawing GetGeometryDrawing(IList<Point> segment, LineStyle lineStyle)
        {
            StreamGeometry geometry = new StreamGeometry();
            GeometryDrawing representationDrawing = new GeometryDrawing();

            using (StreamGeometryContext gc = geometry.Open())
            {
                if (segment.Count > 0)
                {
                    gc.BeginFigure(segment[0], lineStyle.IsFilled, lineStyle.IsClosed);
                    gc.PolyLineTo(segment, true, false);
                }
            }

            geometry.Freeze();

            representationDrawing.Geometry = geometry;
            // The same polyline shape as the covering drawing, but painted with the style's own
            // pen and fill brush.
            representationDrawing.Pen = lineStyle.Pen;
            representationDrawing.Brush = lineStyle.Brush;
            representationDrawing.Freeze();

            return representationDrawing;
        }
    }
}
