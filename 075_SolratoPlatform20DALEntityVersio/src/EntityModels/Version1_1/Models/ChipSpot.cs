/*
 * Describes what is immobilized on one spot of a chip: ligand name, optional immobilization level,
 * date, method and contact time, molecular weight, state and comments, tied to its chip, its spot
 * and optionally a run.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class ChipSpot
    {
        public Guid ChipSpotId { get; set; }

        public string LigandName { get; set; }

        public double? ImmobilizationLevel { get; set; }

        public DateTimeOffset? ImmobilizationDate { get; set; }

        /// <summary>
        /// Nullable, so a chip spot need not refer to any run.
        /// </summary>
        public Guid? RunId { get; set; }

// ReSharper disable once InconsistentNaming
        internal Guid SpotId { get; set; }

        public string Comments { get; set; }

        public ChipSpotState State { get; set; }

        public string ImmobilizationMethod { get; set; }

        public double? ContactTime { get; set; }

        public byte[] RowVersion { get; set; }

        /// <summary>
        /// Null means no molecular weight is recorded.
        /// </summary>
        public int? MolecularWeight { get; set; }

        public virtual Chip Chip { get; set; }

        public virtual Spot Spot { get; set; }
    }
}
