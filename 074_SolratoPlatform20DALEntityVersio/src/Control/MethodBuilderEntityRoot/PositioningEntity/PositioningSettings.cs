/*
 * Plain settings classes with no data contract attributes: a plate definition pairs a type string
 * with a name, and positioning settings gather a full-plate strategy, groups, plate definitions, a
 * split-prevention flag and a tray count.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }

    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        /// <summary>
        /// Neither list has an initializer, so both are null until a caller assigns them.
        /// </summary>
        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        public bool PreventSplitOfConcentrationSeries { get; set; }

         public int DefinedNumberOfTrays { get; set; }
    }
}
