/*
 * Plain containers for positioning settings: a full-plate strategy, PositioningGroup entries and
 * plate type and name pairs. They carry no DataContract attributes, and both lists stay null until
 * assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }

        public string PlateName { get; set; }
    }

    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }
    }
}
