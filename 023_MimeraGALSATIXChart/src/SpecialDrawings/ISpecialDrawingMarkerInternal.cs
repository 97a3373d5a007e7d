using System.Collections.Generic;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart.SpecialDrawings
{
    /// <summary>
    /// Internal interface for special drawing marker.
    /// </summary>
    internal interface ISpecialDrawingMarkerInternal : ISpecialDrawingMarker
    {
        List<DrawingVisual> GetDrawing();
    }
}
