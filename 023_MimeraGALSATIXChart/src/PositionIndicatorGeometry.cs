using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Position Indicator geometry class
    /// </summary>
    abstract class PositionIndicatorGeometry
    {
        /// <summary>
        /// Will returns the geometry drawing visual 
        /// </summary>
        internal abstract DrawingVisual GetGeometryDrawingVisual(Point pt,
            Pen pen,
            double hitAreThickness = 0);
    }
}
