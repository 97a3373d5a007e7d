/*
 * Plain classes for positioning settings: a full-plate strategy, a list of positioning groups and
 * a list of plate definitions, each definition being a plate type and name pair. None of them
 * carries serialization attributes.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity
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
