/*
 * Maps each ChartPointShape to a prebuilt IShape from a static table and hands drawing and bounds
 * to that object. WithMarker entries are CombinedShapes: an unfilled circle of radius 6 drawn
 * first, then the base symbol on top at the same origin. Their bounds are the union of both parts.
 * The shape objects are built once and shared by every call.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Shapes
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Solrato.Platform20.Common.JalviRo.Api;
    using Rectangle = System.Drawing.Rectangle;

    internal static class PointShapes
    {
        /// <summary>
        /// Both DrawPoint and PointBounds use the indexer, so a ChartPointShape missing from this
        /// table throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ChartPointShape, IShape> Shapes = new Dictionary<ChartPointShape, IShape>
        {
            {ChartPointShape.PlotPoint, new Circle(3, 3, true)},
            {ChartPointShape.PlotPointControl, new Circle(3, 3, false)},
            {ChartPointShape.PlotPointSecondary, new UpTriangle(5, 5, true)},
            {ChartPointShape.PlotPointControlSecondary, new UpTriangle(5, 5, false)},
            {ChartPointShape.PlotPointExcluded, new Cross(5, 5)},
            {
                ChartPointShape.PlotPointExcludedWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new Cross(5, 5)})
            },
            {
                ChartPointShape.PlotPointWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new Circle(3, 3, true)})
            },
            {ChartPointShape.PlotPointAccepted, new Star(4, 5, true)},
            {ChartPointShape.InjectionMarker, new DownTriangle(5, 15, true)},
            {ChartPointShape.AffinityPoint, new Cross(5, 5)},
            {
                ChartPointShape.AffinityPointWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new Cross(5, 5)})
            },
            {
                ChartPointShape.PlotPointSecondaryWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new UpTriangle(5, 5, true)})
            },
            {
                ChartPointShape.PlotPointControlSecondaryWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new UpTriangle(5, 5, false)})
            },
            {
                ChartPointShape.PlotPointAcceptedWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new Star(4, 5, true)})
            },
            {
                ChartPointShape.PlotPointControlWithMarker,
                new CombinedShape(new List<IShape> {new Circle(6, 6, false), new Circle(3, 3, false)})
            }
        };

        internal static void DrawPoint(DrawingContext context, ChartPointShape shape,
            Brush color, bool isSelected)
        {
            // The symbol is drawn centred on (0, 0) of the context; this method does no
            // positioning of its own.
            Shapes[shape].Draw(context, color, isSelected);
        }

        internal static Rectangle PointBounds(ChartPointShape shape)
        {
            // Bounds come from the shape's unselected size, whatever the selection state.
            return Shapes[shape].Bounds();
        }
    }
}
