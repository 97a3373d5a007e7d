/*
 * Serializable sensor-chip record: id, version, lot number, dates, name, type, comments and
 * RowVersion, with collections of spots, instruments, runs, detector reads, activity histories and
 * action-history entries. The constructor creates every collection empty, so a new chip can be
 * filled without null checks. The two action-history collections sit on NonSerialized fields and
 * are left out of a serialized copy.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    [Serializable]
    public class Chip
	{
        /// <summary>
        /// Length limits for Name and LotNumber; nothing in this class clips values to them.
        /// </summary>
        public const int NameMaxLength = 50;
        public const int LotNumberMaxLength = 50; 
        /// <summary>
        /// Fixed texts for Comments, one for each way a chip record can be created.
        /// </summary>
        public const string ChipImportedComment = "Created from import";
        public const string ChipCreatedFromMethodComment = "Created from method";
        public const string ChipGeneretedFromInstrumentComment = "Generated from instrument data";

        /// <summary>
        /// The explicit backing fields exist so NonSerialized can mark them; binary deserialization
        /// does not run the constructor, so these two collections come back null, unlike the
        /// auto-property lists, which are part of the serialized state.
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

		public Guid ChipId { get; set; }
		public int ChipVersion { get; set; }
		public string LotNumber { get; set; }
		public DateTimeOffset FirstDockDate { get; set; }
		public DateTimeOffset? LastUseDate { get; set; }
		public DateTimeOffset LastModDate { get; set; }
		public string Name { get; set; }
		public string ChipType { get; set; }
		public string Comments { get; set; }
		public byte[] RowVersion { get; set; }

		public virtual ICollection<ChipSpot> ChipSpots { get; private set; }
		public virtual ICollection<Instrument> Instruments { get; private set; }
		public virtual ICollection<Run> Runs { get; private set; }
		public virtual ICollection<DetectorRead> DetectorReads { get; private set; }
	    /// <summary>
	    /// Two ActivityHistory collections exist because ActivityHistory refers to a chip in two
	    /// roles, Chip and NewChip; unlike the lists above, they have public setters.
	    /// </summary>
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
