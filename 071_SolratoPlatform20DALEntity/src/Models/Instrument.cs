/*
 * Entity for one instrument: its identity, type, state bytes, status text, its Chip and Ifc
 * entries, and its runs and history collections. A second constructor also sets the name, the
 * description and an address that is not part of the database mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Instrument
    {
        public Instrument()
        {
            Runs = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
            ActionHistoryIgnoredReminders = new List<ActionHistoryIgnoredReminder>();
            ActionHistoryUserDefines = new List<ActionHistoryUserDefined>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so all four collections exist before the
        /// names are set.
        /// </summary>
        public Instrument(string name, string description, string address)
            : this()
        {
            Name = name;
            Description = description;
            Address = address;
        }

        public int InstrumentId { get; set; }
        public short Version { get; set; }
        public string Name { get; set; }
        public string ProcessingUnit { get; set; }
        public InstrumentType Type { get; set; }
        public byte Active { get; set; }
        public byte Hotel { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Chip Chip { get; set; }
        public virtual Ifc Ifc { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<ActivityHistory> ActivityHistories { get; private set; }
        public virtual ICollection<ActionHistoryIgnoredReminder> ActionHistoryIgnoredReminders { get; private set; }
        public virtual ICollection<ActionHistoryUserDefined> ActionHistoryUserDefines { get; private set; }

        /// <summary>
        /// Excluded from the database mapping; its setter is private, so it is only set through the
        /// three-argument constructor and is null otherwise.
        /// </summary>
        [NotMapped]
        public string Address { get; private set; }
    }
}
