using System.Collections.Generic;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    /// <summary>
    /// Represents the positioning settings.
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
        /// Gets or sets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public List<PositioningGroup> Groups { get; set; }

        /// <summary>
        /// Gets or sets the list of plate definitions.
        /// </summary>
        /// <value>
        /// The plate definitions.
        /// </value>
        public List<PlateDefinition> PlateDefinitions { get; set; }
    }
}
