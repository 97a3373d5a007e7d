/*
 * Records one client version, as major, minor and revision numbers of a client type, that is
 * allowed against a database version, with a flag and an id for disabling it.
 */
using System;
using System.ComponentModel.DataAnnotations;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class AllowedClientVersion
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Key value of the owning database version; the DbVersion navigation below refers to the
        /// same row.
        /// </summary>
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
