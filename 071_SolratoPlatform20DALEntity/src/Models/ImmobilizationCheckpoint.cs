using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Result of an immobilization checkpoint: the immobilization levels reached on each flow
    /// cell, checked against their limits.
    /// </summary>
    [Serializable]
    public class ImmobilizationCheckpoint
    {
        public ImmobilizationCheckpoint()
        {
            Spots = new List<ImmobilizationCheckpointSpot>();
        }

        public Guid ImmobilizationCheckpointId { get; set; }

        /// <summary>
        /// True when at least one used flow cell is outside its limits.
        /// </summary>
        public bool IsBlocking { get; set; }

        public ImmobilizationCheckpointResult Result { get; set; }

        /// <summary>
        /// Key of the chip docked when the checkpoint ran; null when no chip was docked.
        /// </summary>
        public Guid? ExternalChipId { get; set; }
        public int? ExternalChipVersion { get; set; }

        public virtual Chip Chip { get; set; }

        public virtual ICollection<ImmobilizationCheckpointSpot> Spots { get; set; }
    }
}
