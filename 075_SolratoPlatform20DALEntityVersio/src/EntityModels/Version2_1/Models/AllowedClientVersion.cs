/*
 * Serializable entry allowing one ClientType at version Major.Minor.Revision against a DbVersion.
 * It carries a disabled flag, the id of whoever disabled it and a RowVersion byte array for the
 * row.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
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
        public ClientType ClientType { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual DbVersion DbVersion { get; set; }
    }
}
