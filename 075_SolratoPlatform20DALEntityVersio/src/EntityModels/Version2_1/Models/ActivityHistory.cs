/*
 * Serializable record of one run activity: start and optional stop time, state, exit code, error
 * text and name, linked to a user, instrument, run type and two chips (Chip and NewChip). Its run
 * events collect in ActionHistoryRuns, created empty by the constructor and replaceable only
 * inside the class.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	[Serializable]
	public class ActivityHistory
	{
		/// <summary>
		/// Upper bound applied by the ErrorDescription setter; the stored text is never longer than
		/// this.
		/// </summary>
		public const int ErrorDescriptionMaxLength = 300;

		private string _errorDescription;

		public ActivityHistory()
		{
			ActionHistoryRuns = new List<ActionHistoryRun>();
		}

		public int ActivityHistoryId { get; set; }
		public DateTimeOffset StartDate { get; set; }
		public DateTimeOffset? StopDate { get; set; }
		public RunState State { get; set; }
		public string ExitCode { get; set; }
		public string ErrorDescription
		{
			get { return _errorDescription; }
			set
			{
				// A 450-character message keeps its first 300 characters, a 120-character one is
				// kept whole, and null is stored as null rather than reaching Substring.
				if (value != null)
					_errorDescription = value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
				else
					_errorDescription = null;
			}
		}
		public string Name { get; set; }
		public Guid? ExternalId { get; set; }
		public byte[] RowVersion { get; set; }

		public bool IsImported { get; set; }

		public virtual SolratoUser SolratoUser { get; set; }
		public virtual Instrument Instrument { get; set; }
		public virtual RunType RunType { get; set; }
		public virtual Chip Chip { get; set; }
		public virtual Chip NewChip { get; set; }

		public ICollection<ActionHistoryRun> ActionHistoryRuns { get; private set; }
	}
}
