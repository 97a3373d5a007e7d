using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Helpers for turning drawings into visuals.
    /// </summary>
    internal static class DrawingUtility
    {
        /// <summary>
        /// Renders the drawing into a new visual.
        /// </summary>
        public static DrawingVisual GetDrawingVisualFromDrawing(Drawing drawing)
        {
            var drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawDrawing(drawing);
            }

            return drawingVisual;
        }
    }
}
