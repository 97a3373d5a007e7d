/*
 * Draws square-cornered rectangle markers for chart points. Each GetGeometryVisual overload opens
 * one DrawingVisual, draws one frozen rectangle per point built by DefineGeometryDrawing, then
 * closes the context so the content is committed to the visual. The overloads differ only in input
 * shape: nested point lists, a flat list, or a single point.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    internal class RectangleMarker : MarkerGeometry
    {
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList,PointStyle pointStyle)
        {
            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen(); 

            // Points from every inner list go into the same visual. An empty outer or inner list
            // adds nothing, which can leave an empty visual.
            foreach (var pointList in pointsList)
            {
                foreach (var t in pointList)
                {
                    drawingContext.DrawDrawing(DefineGeometryDrawing(t, pointStyle));
                }
            }
            drawingContext.Close();
            return drawingVisual;
        }
        internal override DrawingVisual GetGeometryVisual(IList<Point> points,PointStyle pointStyle)
        {
            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();

            foreach (var pt in points)
            {
                drawingContext.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            }
            drawingContext.Close();
            return drawingVisual;
        }

        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();

            drawingContext.DrawDrawing(DefineGeometryDrawing(pt, pointStyle));
            drawingContext.Close();
            return drawingVisual;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private Drawing DefineGeometryDrawing(Point pt, PointStyle pointStyle)
        {
            // The rectangle is centred on the point. With pt (10, 20) and Size 4 x 6, the top-left
            // corner is (8, 17), so it spans 8 to 12 horizontally and 17 to 23 vertically.
            var drawingGeometry = new RectangleGeometry
            {
                Rect = new Rect(new Point(pt.X - (pointStyle.Size.Width) / 2, pt.Y - (pointStyle.Size.Height) / 2), pointStyle.Size),
                RadiusX = 0,
                RadiusY = 0
            };
            var geometryDrawing = new GeometryDrawing();

            drawingGeometry.Freeze();
            geometryDrawing.Geometry = drawingGeometry;
            geometryDrawing.Pen = pointStyle.Pen;
            geometryDrawing.Brush = pointStyle.Brush;
            geometryDrawing.Freeze();

            return geometryDrawing;
        }
    }
}
