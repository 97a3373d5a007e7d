using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Marker geometry for circle shaped markers.
    /// </summary>
    internal class CircleMarker : MarkerGeometry
    {
        /// <summary>
        /// Gets Visual with Style for given curve.
        /// </summary>
        /// <param name="pointsList">Points for which visual is prepared.</param>
        /// <param name="pointStyle">Marker Style for given curve.</param>
        /// <returns> DrawingVisual for given points.</returns>
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList,
            PointStyle pointStyle)
        {
            // All points across every segment are drawn into one visual, so the whole set is a
            // single child rather than one child per marker.
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            foreach (IList<Point> lst in pointsList)
            {
                foreach (Point pt in lst)
                {
                    dc.DrawDrawing(this.DefineGeometryDrawing(pt, pointStyle));
                }
            }

            // The context must be closed before the visual is returned; until then its drawing
            // content is not committed and Drawing.Bounds is not available to callers.
            dc.Close();

            return dv;
        }

        /// <summary>
        /// Gets Visual with Style for given curve.
        /// </summary>
        /// <param name="points">Points for which visual is prepared.</param>
        /// <param name="pointStyle">Marker Style for given curve.</param>
        /// <returns> DrawingVisual for given points.</returns>
        internal override DrawingVisual GetGeometryVisual(IList<Point> points,
            PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            foreach (Point pt in points)
            {
                dc.DrawDrawing(this.DefineGeometryDrawing(pt, pointStyle));
            }

            dc.Close();

            return dv;
        }

        /// <summary>
        /// Gets Visual with Style for given curve.
        /// </summary>
        /// <param name="pt">Point for which visual is prepared.</param>
        /// <param name="pointStyle">Marker Style for given curve.</param>
        /// <returns> DrawingVisual for given point.</returns>
        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            dc.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            dc.Close();

            return dv;
        }

        /// <summary>
        /// Defines GeometryDrawing for circle shape.
        /// </summary>
        /// <param name="center">Coordinates of the center of circle.</param>
        /// <param name="pointStyle">Marker Style for given center.</param>
        /// <returns>GeometryDrawing with circle shape.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private Drawing DefineGeometryDrawing(Point center, PointStyle pointStyle)
        {
            // Radius is half the style size on each axis, so a 6x6 style gives a circle of radius
            // 3 centred on the point; unequal width and height give an ellipse.
            EllipseGeometry circleGeometry = new EllipseGeometry()
            {
                Center = center,
                RadiusX = pointStyle.Size.Width / 2,
                RadiusY = pointStyle.Size.Height / 2
            };
            GeometryDrawing drawingCircle = new GeometryDrawing();
            // Freezing the geometry and the drawing makes them read-only and lets WPF skip change
            // tracking, which matters when thousands of markers are created.
            circleGeometry.Freeze();
            drawingCircle.Geometry = circleGeometry;
            drawingCircle.Pen = pointStyle.Pen;
            drawingCircle.Brush = pointStyle.Brush;
            // The pen and brush come from the style as they are, so a style's Pen or Brush changed
            // after this call does not reach an already drawn marker.
            drawingCircle.Freeze();

            return drawingCircle;
        }
    }
}
