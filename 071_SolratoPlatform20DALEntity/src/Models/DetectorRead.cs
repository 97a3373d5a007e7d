/*
 * Holds one detector read as an entity: its name, creation date, run location, cycle number and
 * cycle time, linked to a run and a chip. The constructor starts its list of dips empty.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class DetectorRead
    {
        public DetectorRead()
        {
            Dips = new List<Dip>();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public DateTimeOffset CreateDate { get; set; }

        public RunLocation RunLocation { get; set; }

        /// <summary>
        /// Cycle here is a plain int, not the Cycle entity type.
        /// </summary>
        public int Cycle { get; set; }

        public float CycleTime { get; set; }

// ReSharper disable once InconsistentNaming
        internal Guid? ChipId { get; set; }
// ReSharper disable once InconsistentNaming
        internal int ChipVersion { get; set; }

        public virtual ICollection<Dip> Dips { get; private set; }

        public virtual Run Run { get; set; }

        public virtual Chip Chip { get; set; }
    }
}
