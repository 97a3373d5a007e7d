/*
 * Collects positioning options: full-plate strategy, row direction, mode, groups, plate
 * definitions, excluded hotel positions, two series placement flags and a defined tray count. The
 * class has no [DataContract], so DataContractSerializer would treat it as a plain type and
 * serialize every public read/write property. The three lists are null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity
{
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
