/*
 * Serializable entity for one spot on a chip. It holds the ligand and immobilization details
 * (level, date, method, contact time and molecular weight), a state, comments and an optional run
 * id, and links to its Chip and Spot. Nullable members let each measured value be absent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class ChipSpot
    {
        #region Public properties

        public Guid ChipSpotId { get; set; }

        public string LigandName { get; set; }
        public double? ImmobilizationLevel { get; set; }
        public DateTimeOffset? ImmobilizationDate { get; set; }
        public Guid? RunId { get; set; }
        /// <summary>
        /// SpotId is internal, so code outside this assembly can't see it, while the Spot
        /// navigation stays public.
        /// </summary>
        internal Guid SpotId { get; set; }
        public string Comments { get; set; }
        public ChipSpotState State { get; set; }
        public string ImmobilizationMethod { get; set; }
        public double? ContactTime { get; set; }
        public byte[] RowVersion { get; set; }
        public int? MolecularWeight { get; set; }

        #region navigation properties
        public virtual Chip Chip { get; set; }
        public virtual Spot Spot { get; set; }
        #endregion
        #endregion
    }
}
