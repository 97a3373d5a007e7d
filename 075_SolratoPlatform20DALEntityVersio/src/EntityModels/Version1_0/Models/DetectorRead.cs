/*
 * Serializable entity for one detector read: id, name, creation time, run location, cycle number
 * and cycle time. It holds its dips and links to a Run and a Chip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class DetectorRead
    {
        /// <summary>
        /// Starting Dips as an empty list lets callers add dips to a new read; the setter is
        /// private, so the list can't be swapped.
        /// </summary>
        public DetectorRead()
        {
            Dips = new List<Dip>();
        }

        #region Public properties

        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public RunLocation RunLocation { get; set; }
        public int Cycle { get; set; }
        public float CycleTime { get; set; }
        /// <summary>
        /// ChipId and ChipVersion are internal, so they are hidden from code outside this assembly.
        /// </summary>
        internal Guid? ChipId { get; set; }
        internal int ChipVersion { get; set; }       

        #region navigation properties
        public virtual ICollection<Dip> Dips { get; private set; }
        public virtual Run Run { get; set; }
        public virtual Chip Chip { get; set; }
        #endregion
        #endregion
    }
}
