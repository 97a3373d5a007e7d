/*
 * Entity row naming one client version as Major.Minor.Revision, tied to a DbVersion through
 * DbVersionId, with a disabled flag and a DisabledById value.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class AllowedClientVersion
    {
        public Guid Id { get; set; }
        public Guid DbVersionId { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Revision { get; set; }
        public bool IsDisabled { get; set; }
        public Guid DisabledById { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual DbVersion DbVersion { get; set; }
    }
}
