namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions;

    /// <summary>
    /// Positioning settings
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
        /// <value>
        /// The excluded positions for all trays and racks.
        /// </value>
        public List<HotelPosition> ExcludedPositions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [prevent split of concentration series].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [prevent split of concentration series]; otherwise, <c>false</c>.
        /// </value>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether positioning of series in different rows or columns is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [position series in different rows or columns]; otherwise, <c>false</c>.
        /// </value>
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }

        /// <summary>
        /// Gets or sets the defined number of trays.
        /// </summary>
        /// <value>
        /// The defined number of trays.
        /// </value>
        public int DefinedNumberOfTrays { get; set; }
    }
}
