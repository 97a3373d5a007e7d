/*
 * Record of one user event: user id, event type, the ClientType used, the time, identity name and
 * machine name.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryUser
	{
		public int Id { get; set; }
		public Guid UserId { get; set; }
		public ActionHistoryUserEventType EventType { get; set; }
		public ClientType ClientType { get; set; }
		public DateTimeOffset Time { get; set; }
		public string IdentityName { get; set; }
		public string MachineName { get; set; }
	}
}
