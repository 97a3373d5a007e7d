/*
 * Builds a plate view model for a rack at a given position and lists the vial groups there.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IPlateViewModelFactory
    {
        GenericPlateViewModel Create(Rack rack, RackPosition rackPosition);

        IEnumerable<PlateVialGroup> GetVials(Rack rack, RackPosition position);
    }
}
