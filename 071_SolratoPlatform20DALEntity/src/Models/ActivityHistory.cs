using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Class for storing run data associated with run usage 
    /// </summary>
    [Serializable]
    public class ActivityHistory
    {
        /// <summary>
        /// Stored error text is cut to this many characters by the ErrorDescription setter.
        /// </summary>
        public const int ErrorDescriptionMaxLength = 300;
        private string _errorDescription;

        public ActivityHistory()
        {
            // The list is created here so a new record can take run entries before it is first
            // saved.
            ActionHistoryRuns = new List<ActionHistoryRun>();
        }

        public int ActivityHistoryId { get; set; }
        public DateTimeOffset StartDate { get; set; }
        /// <summary>
        /// Null while the run has not stopped.
        /// </summary>
        public DateTimeOffset? StopDate { get; set; }
        public RunState State { get; set; }
        public string ExitCode { get; set; }

        public string ErrorDescription
        {
            get => _errorDescription;
            // Null is kept as null. Longer text is cut down, not rejected: a 450-character message
            // is stored as its first 300 characters.
            set => _errorDescription = value == null ?
                null : value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
        }

        public string Name { get; set; }
        public Guid? ExternalId { get; set; }
        public byte[] RowVersion { get; set; }
        public bool IsImported { get; set; }

        /// <summary>
        /// SolratoUser that initiates the run.
        /// </summary>
        public virtual SolratoUser SolratoUser { get; set; }

        /// <summary>
        /// Instrument that is used for the run.
        /// </summary>
        public virtual Instrument Instrument { get; set; }
        public virtual RunType RunType { get; set; }
        public virtual Chip Chip { get; set; }

        /// <summary>
        /// NewChip that is used for the run.
        /// </summary>
        public virtual Chip NewChip { get; set; }
        public virtual ImmobilizationCheckpoint ImmobilizationCheckpoint { get; set; }
        public ICollection<ActionHistoryRun> ActionHistoryRuns { get; private set; }
    }
}
