/*
 * Holds one chip as an entity: its identity, version, lot number, dates, name, type and comments,
 * plus collections that link it to spots, instruments, runs, detector reads and several histories.
 * The constructor fills every collection with an empty list, so code can add to a newly built chip
 * without null checks. The two action history collections keep their values in fields marked
 * NonSerialized, so serializing a chip leaves them out.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Chip
    {
        /// <summary>
        /// Backing fields are used instead of auto-properties so that NonSerialized can apply to
        /// them. After deserialization these fields are null, because the constructor that fills
        /// them does not run on that path.
        /// </summary>
        [NonSerialized]
        private ICollection<ActionHistoryIgnoredReminder> _actionHistoryIgnoredReminders;
        [NonSerialized]
        private ICollection<ActionHistoryUserDefined> _actionHistoryUserDefines;

        public Chip()
        {
            ChipSpots = new List<ChipSpot>();
            Instruments = new List<Instrument>();
            Runs = new List<Run>();
            DetectorReads = new List<DetectorRead>();
            ActivityHistories = new List<ActivityHistory>();
            NewChipActivityHistories = new List<ActivityHistory>();
            ActionHistoryIgnoredReminders = new List<ActionHistoryIgnoredReminder>();
            ActionHistoryUserDefines = new List<ActionHistoryUserDefined>();
        }

        /// <summary>
        /// Chip primary identification.
        /// </summary>
        public Guid ChipId { get; set; }

        /// <summary>
        /// Chip version number. Updated every time a ChipSpot is changed for this chip.
        /// </summary>
        public int ChipVersion { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset FirstDockDate { get; set; }
        public DateTimeOffset? LastUseDate { get; set; }
        public DateTimeOffset LastModDate { get; set; }
        public string Name { get; set; }
        public string ChipType { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// Row version property used by corresponding DbContext (Concurrency handling).
        /// </summary>
        public byte[] RowVersion { get; set; }
        /// <summary>
        /// With private setters, outside code can change what these four collections contain but
        /// cannot swap in another collection object. The two activity history collections below
        /// have public setters.
        /// </summary>
        public virtual ICollection<ChipSpot> ChipSpots { get; private set; }
        public virtual ICollection<Instrument> Instruments { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<DetectorRead> DetectorReads { get; private set; }
        public virtual ICollection<ActivityHistory> ActivityHistories { get; set; }
        public virtual ICollection<ActivityHistory> NewChipActivityHistories { get; set; }
        public virtual ICollection<ActionHistoryIgnoredReminder> ActionHistoryIgnoredReminders
        {
            get { return _actionHistoryIgnoredReminders; }
            set { _actionHistoryIgnoredReminders = value; }
        }
        public virtual ICollection<ActionHistoryUserDefined> ActionHistoryUserDefines
        {
            get { return _actionHistoryUserDefines; }
            set { _actionHistoryUserDefines = value; }
        }
    }
}
