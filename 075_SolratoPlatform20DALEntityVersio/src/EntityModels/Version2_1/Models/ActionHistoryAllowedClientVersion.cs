/*
 * Plain record of one event about an allowed client version: the version entry's id, client type,
 * event type, version text, the time and the acting identity name.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryAllowedClientVersion
	{
		public int Id { get; set; }
		public Guid AllowedClientVersionId { get; set; }
		public ClientType ClientType { get; set; }
		public ActionHistoryAllowedClientEventType ActionHistoryAllowedClientEventType { get; set; }

		public string Version { get; set; }
		public DateTimeOffset Time { get; set; }
		public string IdentityName { get; set; }
	}
}
