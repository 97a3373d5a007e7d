/*
 * Holds one database version record: major, minor and revision numbers, and who updated it, when
 * and why.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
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
        /// No constructor fills this collection, so it is null on an instance created with new.
        /// </summary>
        public virtual ICollection<AllowedClientVersion> AllowedClientVersions { get; private set; }
 }
}
