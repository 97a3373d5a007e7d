using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Internal interface for rectangular cartesian axes.
    /// </summary>
    internal interface IRectangularCartesianAxesInternal : IRectangularCartesianAxes, IChartElement, IDrawingElement, IDrawingAxisElement, IDisposable
    {
    }
}
