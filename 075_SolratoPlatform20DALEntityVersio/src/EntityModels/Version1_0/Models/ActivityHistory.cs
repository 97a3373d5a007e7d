/*
 * Entity record of one activity on an instrument: a start time, an optional stop time, the run
 * state, an exit code and an error text capped at ErrorDescriptionMaxLength characters. Each
 * record links to a user, an instrument and a run type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class ActivityHistory
    {
        private string _errorDescription;
        public const int ErrorDescriptionMaxLength = 300;
        public int ActivityHistoryId { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? StopDate { get; set; }
        public RunState State { get; set; }
        public string ExitCode { get; set; }

        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                if (value != null)
                {
                    // Keeps at most the first 300 characters. A 450-character message is stored as
                    // its first 300, a 120-character one is kept unchanged, and an empty string
                    // stays empty.
                    _errorDescription = value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
                }
                else
                {
                    _errorDescription = null;
                }

            }
        }

        public string Name { get; set; }
        public Guid? ExternalId { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser SolratoUser { get; set; }
        public virtual Instrument Instrument { get; set; }
        public virtual RunType RunType { get; set; }
    }
}
