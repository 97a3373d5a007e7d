/*
 * Draws downward-pointing filled triangles at chart points, sized, stroked and filled by a
 * PointStyle. The three GetGeometryVisual overloads each open one DrawingVisual, add one frozen
 * drawing per point from DefineGeometryDrawing, and close it. They differ only in taking one
 * point, a list, or a list of lists.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///     TriangleType Marker
    /// </summary>
    class TriangleDownMarker : MarkerGeometry
    {
        #region MarkerGeometry methods

        /// <summary>
        /// Every inner list is drawn in order into the same visual; empty lists add nothing.
        /// </summary>
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            foreach (IList<Point> Points in pointsList)
            {
                foreach (Point pt in Points)
                {
                    dc.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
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
                dc.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            }

            dc.Close();

            return dv;
        }

        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            dc.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));

            dc.Close();

            return dv;
        }

        #endregion

        /// <summary>
        /// Builds the triangle with its base along the top edge of the style's Size box and its
        /// apex at the bottom centre, since WPF's y grows downward. For Size 10 by 8 at (50, 50)
        /// the corners are (45, 46), (55, 46) and (50, 54).
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private Drawing DefineGeometryDrawing(Point center, PointStyle style)
        {
            StreamGeometry geometry = new StreamGeometry();
            GeometryDrawing geometryDrawing = new GeometryDrawing();

            double centerX = center.X;
            double centerY = center.Y;
            List<Point> pointList = new List<Point>
                    {
                        new Point(centerX - style.Size.Width / 2, centerY - style.Size.Height / 2),
                   new Point(centerX + style.Size.Width / 2, centerY - style.Size.Height / 2),
                   new Point(centerX, centerY + style.Size.Height / 2)
                    };

            using (StreamGeometryContext stream = geometry.Open())
            {
                if (pointList.Count > 0)
                {
                    // The closed flag joins the last corner back to the first, giving the third
                    // edge; PolyLineTo lists the start corner again, which only adds a zero-length
                    // segment.
                    stream.BeginFigure(pointList[0], true /* is filled */, true /* is closed */); // define style, secon close line
                    stream.PolyLineTo(pointList, true, false);
                }
            }

            // The geometry and then the drawing are frozen, so the returned Drawing is read-only.
            geometry.Freeze();

            geometryDrawing.Geometry = geometry;
            geometryDrawing.Pen = style.Pen;
            geometryDrawing.Brush = style.Brush;
            geometryDrawing.Freeze();

            return geometryDrawing;
        }
    }
}
