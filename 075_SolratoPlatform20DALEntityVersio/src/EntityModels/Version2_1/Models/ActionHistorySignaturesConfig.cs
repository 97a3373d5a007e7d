/*
 * Record of a change to a signature configuration: config id, user id and identity name, the
 * ArtifactType concerned, a comment and the time.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistorySignaturesConfig
	{
		public int Id { get; set; }
		public Guid SignatureConfigId { get; set; }
		public Guid UserId { get; set; }
		public string IdentityName { get; set; }
		public ArtifactType ArtifactType { get; set; }
		public string Comment { get; set; }
		public DateTimeOffset Time { get; set; }
	}
}
