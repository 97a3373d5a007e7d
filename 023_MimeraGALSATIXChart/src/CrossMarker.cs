/*
 * Draws X-shaped markers at chart points, sized and coloured by a PointStyle. Each of the three
 * GetGeometryVisual overloads opens one DrawingVisual, adds one frozen drawing per point from
 * GetGeometryDrawing, then closes it. The overloads differ only in whether they take one point,
 * one list or a list of lists.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Cross marker geometry
    /// </summary>
    class CrossMarker : MarkerGeometry
    {
        /// <summary>
        /// Points are drawn series by series in list order into the same visual; an empty outer or
        /// inner list adds nothing.
        /// </summary>
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            foreach (IList<Point> Points in pointsList)
            {
                foreach (Point pt in Points)
                {
                    dc.DrawDrawing(GetGeometryDrawing(pt, pointStyle));
                }
            }
            dc.Close();
            return dv;
        }

        internal override DrawingVisual GetGeometryVisual(IList<Point> points, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            foreach (Point pt in points)
            {
                dc.DrawDrawing(GetGeometryDrawing(pt, pointStyle));
            }
            dc.Close();
            return dv;
        }

        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            dc.DrawDrawing(GetGeometryDrawing(pt, pointStyle));
            dc.Close();
            return dv;
        }

        /// <summary>
        /// Builds the two diagonals as separate frozen GeometryDrawings inside one frozen
        /// DrawingGroup, each spanning the style's full width and height around pt. For Size 8 by 6
        /// at (100, 50) the first runs from (96, 47) to (104, 53) and the second from (96, 53) to
        /// (104, 47).
        /// </summary>
        private static Drawing GetGeometryDrawing(Point pt, PointStyle pointStyle)
        {
            double width = pointStyle.Size.Width;
            double height = pointStyle.Size.Height;

            StreamGeometry geometry = new StreamGeometry();
            GeometryDrawing geometryDrawing = new GeometryDrawing();

            DrawingGroup group = new DrawingGroup();
            List<Point> pointList = new List<Point>
                    {
                       new Point(pt.X - width / 2, pt.Y - height / 2),
                       new Point(pt.X + width / 2, pt.Y + height / 2)
                    };

            using (StreamGeometryContext stream = geometry.Open())
            {
                if (pointList.Count > 0)
                {
                    // The figure starts at the first point and PolyLineTo repeats it, so the
                    // visible stroke is the single segment to the second point; an open line has
                    // no area, so only the pen shows it.
                    stream.BeginFigure(pointList[0], true /* is filled */, false /* is closed */);
                    stream.PolyLineTo(pointList, true, false);
                }
            }

            // Freezing makes the geometry read-only before it is handed to the drawing.
            geometry.Freeze();

            geometryDrawing.Geometry = geometry;
            geometryDrawing.Pen = pointStyle.Pen;
            geometryDrawing.Brush = pointStyle.Brush;
            geometryDrawing.Freeze();

            group.Children.Add(geometryDrawing);

            // The list is reused for the second diagonal, so it must be cleared first or the
            // second stroke would also pass through the first diagonal's points.
            pointList.Clear();
            pointList.Add(new Point(pt.X - width / 2, pt.Y + height / 2));
            pointList.Add(new Point(pt.X + width / 2, pt.Y - height / 2));

            geometry = new StreamGeometry();
            geometryDrawing = new GeometryDrawing();

            using (StreamGeometryContext stream = geometry.Open())
            {
                if (pointList.Count > 0)
                {
                    stream.BeginFigure(pointList[0], true /* is filled */, false /* is closed */);
                    stream.PolyLineTo(pointList, true, false);
                }
            }

            geometry.Freeze();

            geometryDrawing.Geometry = geometry;
            geometryDrawing.Pen = pointStyle.Pen;
            geometryDrawing.Brush = pointStyle.Brush;
            geometryDrawing.Freeze();

            group.Children.Add(geometryDrawing);
            group.Freeze();

            return group;
        }
    }
}
