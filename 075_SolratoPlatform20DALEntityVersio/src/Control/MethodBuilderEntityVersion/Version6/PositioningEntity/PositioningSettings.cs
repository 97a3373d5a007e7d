using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity
{
    /// <summary>
    /// Positioning options for a method. This type carries no DataContract attributes.
    /// </summary>
    public class PositioningSettings
    {
        /// <summary>
        /// The strategy when a vial has not enough volume in case of a full plate.
        /// </summary>
        public FullPlateStrategy FullPlateStrategy { get; set; }


        /// <summary>
        /// May be null when no groups are set; nothing here creates the list.
        /// </summary>
        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        /// <summary>
        /// If true, the vials of a concentration series are kept together during position allocation.
        /// </summary>
        public bool PreventSplitOfConcentrationSeries { get; set; }
  }
}
