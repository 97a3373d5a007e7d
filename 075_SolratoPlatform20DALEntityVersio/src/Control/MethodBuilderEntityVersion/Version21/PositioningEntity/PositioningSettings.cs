#region using

using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
    /// <summary>
    /// A definition of the positioning settings.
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
        /// Gets or sets the definitions of the available plates.
        /// </summary>
        /// <value>The plate definitions.</value>
        public List<PlateDefinition> PlateDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the excluded positions.
        /// </summary>
        /// <value>The excluded positions.</value>
        public List<HotelPosition> ExcludedPositions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [prevent split of concentration series].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [prevent split of concentration series]; otherwise, <c>false</c>.
        /// </value>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [position series in different rows or columns].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [position series in different rows or columns]; otherwise, <c>false</c>.
        /// </value>
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }

        /// <summary>
        /// The number of trays to be used by the method.
        /// </summary>
        /// <value>The number of trays.</value>
        public int DefinedNumberOfTrays { get; set; }
    }

    /// <summary>
    /// Pairs a plate type with a display name for the PlateDefinitions list. Unlike the other
    /// positioning types it carries no data contract attributes, so its members are read by public
    /// property name; renaming a property here changes what older files map onto.
    /// </summary>
    public class PlateDefinition
    {
        /// <summary>
        /// Kept as a string rather than an enum, so a plate type read from a file is never rejected
        /// for being unknown.
        /// </summary>
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }
}
