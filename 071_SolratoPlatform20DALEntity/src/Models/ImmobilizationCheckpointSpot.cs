using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// One flow cell of an immobilization checkpoint, with its limits and the level reached.
    /// </summary>
    [Serializable]
    public class ImmobilizationCheckpointSpot
    {
        public Guid ImmobilizationCheckpointSpotId { get; set; }
        public short FlowChannel { get; set; }
        public short FlowCell { get; set; }
        public bool IsFlowChannelUsed { get; set; }
        public bool IsFlowCellUsed { get; set; }
        public double? LowLimit { get; set; }
        public double? HighLimit { get; set; }
        public double? ImmobilizationLevel { get; set; }
        public bool IsBlocking { get; set; }

        public virtual ImmobilizationCheckpoint ImmobilizationCheckpoint { get; set; }
    }
}
