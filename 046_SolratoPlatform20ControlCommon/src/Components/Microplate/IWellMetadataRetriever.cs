/*
 * Looks up per-vial display data: tooltip text, a well color that also depends on rack position,
 * and GxP-lock, mix and return-position flags.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IWellMetadataRetriever
    {
        string GetTooltip(Vial vial);
        WellColor GetColor(Vial vial, RackPosition rackPosition);
        bool IsGxpLocked(Vial vial);
        bool IsMix(Vial vial);
        bool IsReturnPosition(Vial vial);
    }
}
