/*
 * Describes one spot on a chip as an entity: ligand, immobilization level, date and method,
 * contact time, state, molecular weight and comments, with links to its chip and spot. Most
 * measured values are nullable, so they can stay unset.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class ChipSpot
    {
        /// <summary>
        /// ChipSpot primary identification.
        /// </summary>
        public Guid ChipSpotId { get; set; }
        public string LigandName { get; set; }
        
        public double? ImmobilizationLevel { get; set; }
        public DateTimeOffset? ImmobilizationDate { get; set; }         
        public Guid? RunId { get; set; }
        /// <summary>
        /// This key is internal, so only this assembly can see it. It pairs with the public Spot
        /// navigation property below.
        /// </summary>
        internal Guid SpotId { get; set; }
        public string Comments { get; set; }         
        public ChipSpotState State { get; set; }        
        public string ImmobilizationMethod { get; set; }       
        public double? ContactTime { get; set; }

        /// <summary>
        /// Row version property used by corresponding DbContext (Concurrency handling).
        /// </summary>
        public byte[] RowVersion { get; set; } 
        public int? MolecularWeight { get; set; }
        public virtual Chip Chip { get; set; }
        public virtual Spot Spot { get; set; }
    }
}
