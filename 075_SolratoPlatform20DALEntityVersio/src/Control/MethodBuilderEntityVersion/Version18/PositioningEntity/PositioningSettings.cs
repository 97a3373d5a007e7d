namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Collections.Generic;
    using Positions;

    /// <summary>
    /// Represents the positioning settings.
    /// </summary>
    public class PositioningSettings
    {
        /// <summary>
        /// Gets or sets the full plate strategy.
        /// </summary>
        /// <value>The full plate strategy.</value>
        public FullPlateStrategy FullPlateStrategy { get; set; }

        /// <summary>
        /// Gets or sets the vial row direction.
        /// </summary>
        /// <value>The vial row direction.</value>
        public PositioningVialRowDirection VialRowDirection { get; set; }

        /// <summary>
        /// Gets or sets the positioning mode.
        /// </summary>
        /// <value>The positioning mode.</value>
        public PositioningMode PositioningMode { get; set; }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>The groups.</value>
        public List<PositioningGroup> Groups { get; set; }

        /// <summary>
        /// Gets or sets the plate definitions.
        /// </summary>
        /// <value>The plate definitions.</value>
        public List<PlateDefinition> PlateDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the excluded positions.
        /// </summary>
        /// <value>The excluded positions.</value>
        public List<HotelPosition> ExcludedPositions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether split of concentration series is prevented.
        /// </summary>
        /// <value>
        ///     <c>true</c> if split of concentration series is prevented; otherwise, <c>false</c>.
        /// </value>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether concentration series must be positioned in different rows/columns.
        /// </summary>
        /// <value>
        ///     <c>true</c> if concentration series are positioned in different rows/columns; otherwise, <c>false</c>.
        /// </value>
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }

        /// <summary>
        /// Gets or sets the defined number of trays.
        /// </summary>
        /// <value>The defined number of trays.</value>
        public int DefinedNumberOfTrays { get; set; }
    }
}
