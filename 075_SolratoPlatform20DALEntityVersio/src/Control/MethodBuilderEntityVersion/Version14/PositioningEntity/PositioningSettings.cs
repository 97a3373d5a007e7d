/*
 * Holds plate positioning options: a full-plate strategy, the groups and plate definitions,
 * whether concentration series may be split, and a defined number of trays.
 */
using System.Collections.Generic;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity
{
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        public bool PreventSplitOfConcentrationSeries { get; set; }

        public int DefinedNumberOfTrays { get; set; }
    }
}
