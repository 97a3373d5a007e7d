/*
 * Bundles a full plate strategy with lists of positioning groups and plate definitions; it carries
 * no data contract attributes.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }
    }
}
