using System.Collections.Generic;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Builds frozen drawings for discrete curves: one line from StartPoint to EndPoint for each
    /// point holder.
    /// </summary>
    internal static class DiscreteCurveGeometry
    {
        public static DrawingVisual GetDiscreteGeometryVisual(IList<PointHolder> specs, LineStyle lineStyle)
        {
            var group = new DrawingGroup();
            foreach (PointHolder spec in specs)
            {
                var line = new LineGeometry(spec.StartPoint, spec.EndPoint);
                line.Freeze();
                group.Children.Add(new GeometryDrawing(null, lineStyle.Pen, line));
            }

            group.Freeze();
            return DrawingUtility.GetDrawingVisualFromDrawing(group);
        }
    }
}
