/*
 * Gathers the version 16 positioning options: plate strategy, vial row direction and mode, lists
 * of groups and plate definitions, two series-placement flags and a defined tray count. Both lists
 * are null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }

        public PositioningVialRowDirection VialRowDirection { get; set; }

        public PositioningMode PositioningMode { get; set; }

        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        public bool PreventSplitOfConcentrationSeries { get; set; }

        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }

        public int DefinedNumberOfTrays { get; set; }
    }
}
