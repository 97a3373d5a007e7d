using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
{
    /// <summary>
    /// Plate type and name as stored in the positioning settings.
    /// </summary>
    public class PlateDefinition
    {
        /// <summary>
        /// Gets or sets the type of the plate.
        /// </summary>
        /// <value>
        /// The type of the plate.
        /// </value>
        public string PlateType { get; set; }

        /// <summary>
        /// Gets or sets the name of the plate.
        /// </summary>
        /// <value>
        /// The name of the plate.
        /// </value>
        public string PlateName { get; set; }
    }

    /// <summary>
    /// Tray positioning settings. This class carries no data contract attributes, so its public
    /// properties are serialized by the default rules.
    /// </summary>
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public PositioningVialRowDirection VialRowDirection { get; set; }

        public PositioningMode PositioningMode { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        /// <summary>
        /// Hotel positions that vials must not be placed on.
        /// </summary>
        public List<HotelPosition> ExcludedPositions { get; set; }

        /// <summary>
        /// Prevents that a concentration series is split between two 
        /// different trays
        /// 
        /// /// If the series does not fit on a tray it will be automatically moved to the following tray
        /// 
        /// </summary>
        public bool PreventSplitOfConcentrationSeries { get; set; }

        /// <summary>
        /// Positions series in different rows or columns across different racks
        /// </summary>
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }
        /// <summary>
        /// Number of trays the user fixed for positioning.
        /// </summary>
        public int DefinedNumberOfTrays { get; set; }
    }
}
