using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    /// <summary>
    /// The settings for a positioning strategy.
    /// </summary>
    public class PositioningSettings
    {
        /// <summary>
        /// Gets or sets the full plate strategy.
        /// </summary>
        /// <value>
        /// The full plate strategy.
        /// </value>
        public FullPlateStrategy FullPlateStrategy { get; set; }

        /// <summary>
        /// Gets or sets the positioning groups.
        /// </summary>
        /// <value>
        /// The positioning groups.
        /// </value>
        public List<PositioningGroup> Groups { get; set; }

        /// <summary>
        /// Gets or sets the plate definitions.
        /// </summary>
        /// <value>
        /// The plate definitions.
        /// </value>
        public List<PlateDefinition> PlateDefinitions { get; set; } = null;

        /// <summary>
        /// Gets or sets a value indicating whether to prevent split of concentration series.
        /// </summary>
        /// <value>
        ///   <c>true</c> if to prevent split of concentration series; otherwise, <c>false</c>.
        /// </value>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// Gets or sets the defined number of trays for the TwoDefinedByUserStrategy.
        /// </summary>
        /// <value>
        /// The defined number of trays.
        /// </value>
        public int DefinedNumberOfTrays { get; set; }
    }
}
