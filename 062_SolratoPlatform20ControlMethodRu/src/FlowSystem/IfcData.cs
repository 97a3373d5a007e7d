namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Keeps info and description of an Ifc.
    /// </summary>
    public class IfcData
    {
        /// <summary>
        /// Ifc Type, e.g., 4CH.
        /// </summary>
        public string IfcType { get; set; }

        /// <summary>
        /// Manufacture code associated with Ifc.
        /// </summary>
        public string ManufactureCode { get; set; }

        /// <summary>
        /// Number of channels.
        /// </summary>
        public int ChannelCount { get; set; }

        /// <summary>
        /// Count of flow cells.
        /// </summary>
        public int FlowCellCount { get; set; }

        /// <summary>
        /// Count of spots.
        /// </summary>
        public int SpotCount { get; set; }

        /// <summary>
        /// List of <see cref="DetectionSpot"/>s.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<DetectionSpot> Spots { get; set; } = new List<DetectionSpot>();

        /// <summary>
        /// List of dead volumes.
        /// </summary>
        public List<string> DeadVolumes { get; } = new List<string>();
    }
}
