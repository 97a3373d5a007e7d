/*
 * Holds one record of an activity, with start time, optional stop time, run state, exit code, name
 * and optional external id, linked to a user, an instrument and a run type. Its only logic caps
 * the stored error description at 300 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class ActivityHistory
    {
        private string _errorDescription;

        /// <summary>
        /// Upper bound used by the ErrorDescription setter: a 450-character value is stored as its
        /// first 300 characters.
        /// </summary>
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
                // Null passes through unchanged. Shorter strings are kept whole because Math.Min
                // picks the string length, so Substring never runs past the end.
                if (value != null)
                    _errorDescription = value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
                else
                    _errorDescription = value;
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
