/*
 * Chooses the shape drawn inside a selection marker from the style's marker type, building it
 * through a per-type subclass of the abstract geometry class, which turns the style into a Shape.
 */
using System.Windows.Shapes;

namespace Mimera.GALSATIX.Chart
{
    internal abstract class SelectionMarkerGeometry
    {
        internal abstract Shape GetGeometryVisual(SelectionMarkerStyle style);
    }

    internal static class SelectionMarkerGeometryCreator
    {
        public static Shape GetGeometry(SelectionMarkerStyle style)
        {
            // Stays null when MarkerType is neither Box nor Ellipse, and SelectionMarker then sets
            // that null as its Content.
            Shape geometryVisual = null;
            switch (style.MarkerType)
            {
                case SelectionMarkerType.Box:
                    {
                        geometryVisual = new BoxSelectionMarker().GetGeometryVisual(style);
                        break;
                    }
                case SelectionMarkerType.Ellipse:
                    {
                        geometryVisual = new EllipseSelectionMarker().GetGeometryVisual(style);
                        break;
                    }
            }
            return geometryVisual;
        }
    }
}
