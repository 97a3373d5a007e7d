using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Builds frozen drawings for area curves: each segment is one figure, outlined with the line
    /// pen and filled with the line brush.
    /// </summary>
    internal static class AreaCurveGeometry
    {
        public static DrawingVisual GetAreaCurveGeometryVisual(IList<IList<Point>> segments, LineStyle lineStyle)
        {
            var group = new DrawingGroup();
            foreach (IList<Point> segment in segments)
            {
                group.Children.Add(GetGeometryDrawing(segment, lineStyle));
            }

            group.Freeze();
            return DrawingUtility.GetDrawingVisualFromDrawing(group);
        }

        public static DrawingVisual GetAreaCurveGeometryVisual(IList<Point> points, LineStyle lineStyle)
        {
            return GetAreaCurveGeometryVisual(new List<IList<Point>> { points }, lineStyle);
        }

        private static GeometryDrawing GetGeometryDrawing(IList<Point> segment, LineStyle lineStyle)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                if (segment.Count > 0)
                {
                    // The figure is always filled, so the area under the points takes the brush.
                    gc.BeginFigure(segment[0], true, lineStyle.IsClosed);
                    gc.PolyLineTo(segment, true, false);
                }
            }

            geometry.Freeze();
            var drawing = new GeometryDrawing(lineStyle.Brush, lineStyle.Pen, geometry);
            drawing.Freeze();
            return drawing;
        }
    }
}
