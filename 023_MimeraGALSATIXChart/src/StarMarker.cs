/*
 * Draws star-shaped markers: each overload opens one DrawingVisual, adds one frozen star drawing
 * per input point and closes it, so a whole series becomes a single visual. DefineGeometryDrawing
 * builds each star as a filled, closed twelve-point polygon sized by PointStyle.Size and painted
 * with the style's Pen and Brush.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    internal class StarMarker : MarkerGeometry
    {
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList, PointStyle pointStyle)
        {
            var geometryVisual = new DrawingVisual();
            DrawingContext drawingContext = geometryVisual.RenderOpen();

            // Each inner list, of any IList type, is flattened into one sequence of points.
            foreach (Point point in pointsList.SelectMany(points => points, (points, pt) => pt))
            {
                drawingContext.DrawDrawing(DefineGeometryDrawing(point, pointStyle));
            }
            // The visual's content is only committed when the context closes, so Close must follow
            // every DrawDrawing call; empty input still yields a valid, empty visual.
            drawingContext.Close();

            return geometryVisual;
        }

        internal override DrawingVisual GetGeometryVisual(IList<Point> points, PointStyle pointStyle)
        {
            var geometryVisual = new DrawingVisual();
            DrawingContext drawingContext = geometryVisual.RenderOpen();

            foreach (Point pt in points)
            {
                drawingContext.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            }
            drawingContext.Close();

            return geometryVisual;
        }

        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            var geometryVisual = new DrawingVisual();
            DrawingContext drawingContext = geometryVisual.RenderOpen();
            drawingContext.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            drawingContext.Close();

            return geometryVisual;
        }

        private static Drawing DefineGeometryDrawing(Point center, PointStyle style)
        {
            var geom = new StreamGeometry();
            var circleGeometryDrawing = new GeometryDrawing();

            double width = style.Size.Width;
            double height = style.Size.Height;

            double cx = center.X;
            double cy = center.Y;

            // Points run around the center, alternating between half and quarter extents; for Size
            // 8×8 at (10,10) the tips are (10,6), (14,8) and (10,14), and the inner corners
            // include (12,10) and (8,10), so the star spans exactly Size.
            var starPointsList = new List<Point>
                                     {
                new Point(cx - (width / 2), cy - (height / 4)),
                new Point(cx - (width / 4), cy - (height / 4)),
                new Point(cx, cy - (height / 2)),
                new Point(cx + (width / 4),cy - (height / 4)),
                new Point(cx + (width / 2), cy - (height / 4)),
                new Point(cx + (width / 4), cy),
                new Point(cx + (width / 2), cy + (height / 4)),
                new Point(cx + (width / 4), cy + (height / 4)),
                new Point(cx, cy + (height / 2)),
                new Point(cx - (width / 4), cy + (height / 4)),
                new Point(cx - (width / 2), cy + (height / 4)),
                new Point(cx - (width / 4), cy),
            };

            using (StreamGeometryContext ctx = geom.Open())
            {
                if (starPointsList.Count > 0)
                {
                    // The figure starts at the first point and is filled and closed, so the Brush
                    // paints the interior and the outline returns to the start after PolyLineTo
                    // strokes through the list.
                    ctx.BeginFigure(starPointsList[0], true, true);
                    ctx.PolyLineTo(starPointsList, true, false);
                }
            }

            geom.Freeze();

            circleGeometryDrawing.Geometry = geom;
            circleGeometryDrawing.Pen = style.Pen;
            circleGeometryDrawing.Brush = style.Brush;
            // Freezing makes the drawing read-only; Freeze throws if the style's Pen or Brush
            // cannot be frozen.
            circleGeometryDrawing.Freeze();

            return circleGeometryDrawing;
        }
    }
}
