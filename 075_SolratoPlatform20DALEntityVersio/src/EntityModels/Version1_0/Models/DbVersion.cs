/*
 * Serializable record of a database version as Major, Minor and Revision numbers, with who updated
 * it, when and why, plus its allowed client versions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class DbVersion
    {
        #region Public properties
        public System.Guid Id { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Revision { get; set; }
        public string UpdatedBy { get; set; }
        public DateTimeOffset UpdatedOn { get; set; }
        public string Reason { get; set; }

        #region navigation properties
        /// <summary>
        /// No constructor creates this list, so it is null on a new DbVersion until assigned
        /// through the private setter.
        /// </summary>
        public virtual ICollection<AllowedClientVersion> AllowedClientVersions { get; private set; }
        #endregion
        #endregion
    }
}
