/*
 * Free-text action-history entry: identity name, user id, Details text and time, with optional
 * Instrument and Chip references.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryUserDefined
	{
		public int Id { get; set; }
		public string IdentityName { get; set; }
		public Guid UserId { get; set; }
		public string Details { get; set; }
		public DateTimeOffset Time { get; set; }
		public virtual Instrument Instrument { get; set; }
		public virtual Chip Chip { get; set; }
	}
}
