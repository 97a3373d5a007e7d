/*
 * Declares the one positioning operation, which returns a list of error entries.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Positioning {
    public interface IPositioner {
        List<ErrorInfo> Position(List<PositioningCycle> cycles, Hotel hotel, PositioningSettings settings);
    }
}
