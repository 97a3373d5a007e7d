/*
 * Holds placement settings: strategy, row direction and mode, the groups and plate definitions to
 * use, excluded hotel positions, series-layout flags and a tray count.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }

    /// <summary>
    /// Neither class has DataContract attributes, and no list is initialized, so Groups,
    /// PlateDefinitions and ExcludedPositions are null until assigned.
    /// </summary>
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }
        public PositioningVialRowDirection VialRowDirection { get; set; }
        public PositioningMode PositioningMode { get; set; }
        public List<PositioningGroup> Groups { get; set; }
        public List<PlateDefinition> PlateDefinitions { get; set; }
        public List<HotelPosition> ExcludedPositions { get; set; }
        public bool PreventSplitOfConcentrationSeries { get; set; }
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }
        public int DefinedNumberOfTrays { get; set; }
    }
}
