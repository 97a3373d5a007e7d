/*
 * Records one database version as major, minor and revision numbers, with who updated it, when and
 * why, and the client versions allowed against it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class DbVersion
    {
        public Guid Id { get; set; }

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Revision { get; set; }

        public string UpdatedBy { get; set; }

        public DateTimeOffset UpdatedOn { get; set; }

        public string Reason { get; set; }

        /// <summary>
        /// Unlike the other entities here, no constructor fills this collection, so it is null on a
        /// newly created object.
        /// </summary>
        public virtual ICollection<AllowedClientVersion> AllowedClientVersions { get; private set; }
    }
}
