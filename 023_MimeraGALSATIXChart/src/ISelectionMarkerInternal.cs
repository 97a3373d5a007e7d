/*
 * Adds events for when the marker is removed and when it moves to the public selection marker.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Internal interface for selection marker.
    /// </summary>
    internal interface ISelectionMarkerInternal : ISelectionMarker, IChartElement, IDrawingElement, IDrawingAxisElement, IDragableElement, IDisposable
    {
        event EventHandler ElementRemoved;

        event SelectionMarkerPositionChanged PositionChanged;
    }
}
