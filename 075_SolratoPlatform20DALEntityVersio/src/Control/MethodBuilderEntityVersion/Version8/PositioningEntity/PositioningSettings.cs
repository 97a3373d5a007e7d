using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    /// <summary>
    /// Settings for how groups should be created, which placeholders should be realize and other positioning settings
    /// </summary>
    public class PositioningSettings
    {
        /// <summary>
        /// Defines how full plates of vials shoud be handled
        /// </summary>
        public FullPlateStrategy FullPlateStrategy { get; set; }
        /// <summary>
        /// Groups within the assaystep
        /// </summary>
        public List<PositioningGroup> Groups { get; set; }

        /// <summary>
        /// A list which keeps track of the defined plates within the workflow
        /// </summary>
        public List<PlateDefinition> PlateDefinitions { get; set; }

        /// <summary>
        /// A flag which defines that we should keep the items together and make sure that a split on two plates are not allowed.
        /// This is most commonly used for Serial dilution in an Analyte command.
        /// </summary>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// If the method uses trays, this property is the number of trays used.
        /// </summary>
        public int DefinedNumberOfTrays { get; set; }
    }
}
