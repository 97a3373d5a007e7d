/*
 * One ignored-reminder entry: user id, identity name and time, with references to the Instrument,
 * Chip and RunType it concerns.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryIgnoredReminder
	{
		public int Id { get; set; }
		public Guid UserId { get; set; }
		public string IdentityName { get; set; }
		public DateTimeOffset Time { get; set; }

		public virtual Instrument Instrument { get; set; }
		public virtual Chip Chip { get; set; }
		public virtual RunType RunType { get; set; }
	}
}
