/*
 * Describes one kind of run: its application name stored as text, an enum view over that text, and
 * the runs, activity histories and ignored reminders linked to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class RunType
    {
        public RunType()
        {
            Runs = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
            ActionHistoryIgnoredReminders = new List<ActionHistoryIgnoredReminder>();
        }

        public Guid RunTypeId { get; set; }
        public string Application { get; set; }

        [NotMapped]
        public RunTypeEnumeration ApplicationType
        {
            get
            {
                RunTypeEnumeration runType;
                // Case-insensitive; unknown or null text yields NotDefined instead of throwing,
                // and a numeric string also parses to that enum value.
                if (Enum.TryParse(Application, true, out runType))
                {
                    return runType;
                }

                return RunTypeEnumeration.NotDefined;
            }
            set
            {
                // Stores the member name; a value that is not a defined member gives a null name,
                // so Application becomes null.
                Application = Enum.GetName(typeof(RunTypeEnumeration), value);
            }
        }

        public string TypeOfRun { get; set; }
        public bool ServiceModeRequired { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Run> Runs { get; private set; }
        public ICollection<ActivityHistory> ActivityHistories { get; private set; }

        /// <summary>
        /// NonSerialized, so binary serialization does not write these reminders.
        /// </summary>
        [NonSerialized]
        private ICollection<ActionHistoryIgnoredReminder> _actionHistoryIgnoredReminders;

        public ICollection<ActionHistoryIgnoredReminder> ActionHistoryIgnoredReminders
        {
            get { return _actionHistoryIgnoredReminders; }
            set { _actionHistoryIgnoredReminders = value; }
        }
    }
}
