/*
 * Exposes 8-series positioning as an IPositioner by handing each call to a new driver, so no
 * driver state carries over between calls.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Positioning
{
    public sealed class Solrato8SeriesPositioner : IPositioner
    {
        public List<ErrorInfo> Position(List<PositioningCycle> cycles, Hotel hotel, PositioningSettings settings)
        {
            return new Solrato8SeriesPositioningDriver().Position(cycles, hotel, settings);
        }
    }
}
