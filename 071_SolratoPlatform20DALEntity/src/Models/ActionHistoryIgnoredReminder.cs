using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Reminder dialog was ignored by the user and counted in Action History.
    /// </summary>
    public class ActionHistoryIgnoredReminder
    {
        /// <summary>
        /// Primary identification of this ActionHistoryIgnoredReminder.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// UserId of the user who confirmed Reminder dialog.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Username of the user who confirmed Reminder dialog.
        /// </summary>
        public string IdentityName { get; set; }

        /// <summary>
        /// Instrument associated with this Activity.
        /// </summary>
        public virtual Instrument Instrument { get; set; }

        /// <summary>
        /// Chip associated with this Activity.
        /// </summary>
        public virtual Chip Chip { get; set; }

        /// <summary>
        /// RunType of the Instrument associated with this Activity.
        /// </summary>
        public virtual RunType RunType { get; set; }

        /// <summary>
        /// The time and date of the operation.
        /// </summary>
        public DateTimeOffset Time { get; set; }
    }
}
