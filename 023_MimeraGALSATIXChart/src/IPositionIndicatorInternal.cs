using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Internal interface for position indicator.
    /// </summary>
    internal interface IPositionIndicatorInternal : IPositionIndicator, IChartElement, IDrawingElement, IDrawingAxisElement, IDragableElement, IDisposable
    {
    }
}
