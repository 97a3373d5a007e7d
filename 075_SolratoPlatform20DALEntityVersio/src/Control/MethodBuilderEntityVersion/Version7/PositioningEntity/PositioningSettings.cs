/*
 * Gathers the plate-wide positioning options: the full-plate strategy, the positioning groups,
 * plate definitions given by type and name, and the PreventSplitOfConcentrationSeries flag.
 * Neither class here carries DataContract attributes.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity
{
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        public bool PreventSplitOfConcentrationSeries { get; set; }
    }

    public class PlateDefinition
    {
        public string PlateType { get; set; }

        public string PlateName { get; set; }
    }
}
