/*
 * Plain settings object for positioning: a full-plate strategy, the groups and plate definitions
 * in use, a flag that prevents splitting concentration series, and a defined tray count. Neither
 * list is initialized here, so both start as null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    using System.Collections.Generic;

    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }
        public List<PositioningGroup> Groups { get; set; }
        public List<PlateDefinition> PlateDefinitions { get; set; }
        public bool PreventSplitOfConcentrationSeries { get; set; }
        public int DefinedNumberOfTrays { get; set; }
    }
}
