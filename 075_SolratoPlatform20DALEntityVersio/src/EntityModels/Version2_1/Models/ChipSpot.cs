/*
 * Serializable spot on a chip: ligand name, immobilization level, date, method and contact time,
 * state, comments, molecular weight, optional run id and RowVersion, linked to its Chip and Spot.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    [Serializable]
	public class ChipSpot
	{
        public Guid ChipSpotId { get; set; }
		public string LigandName { get; set; }
		public double? ImmobilizationLevel { get; set; }
		public DateTimeOffset? ImmobilizationDate { get; set; }
		public Guid? RunId { get; set; }
		/// <summary>
		/// Internal, so code outside this assembly reaches the spot only through the Spot
		/// navigation property.
		/// </summary>
		internal Guid SpotId { get; set; }
        public string Comments { get; set; }
        public ChipSpotState State { get; set; }
        public string ImmobilizationMethod { get; set; }
        public double? ContactTime { get; set; }
        public byte[] RowVersion { get; set; }
        public int? MolecularWeight { get; set; }
        public virtual Chip Chip { get; set; }
        public virtual Spot Spot { get; set; }
	}
}
