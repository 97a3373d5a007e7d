using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// List of client versions allowed for one database version. A client is identified by Major,
    /// Minor and Revision together with ClientType.
    /// </summary>
    [Serializable]
    public class AllowedClientVersion
    {
        /// <summary>
        /// AllowedClientVersion identification.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Entity identification of DbVersionEntity.
        /// </summary>
        public Guid DbVersionId { get; set; }

        /// <summary>
        /// Major version number of allowed client version.
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Minor version number of allowed client version.
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Revision version number of allowed client version.
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Specification if this allowed client version is disabled.
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// User identity of administrator who disabled this allowed client version, if this allowed client
        /// version is disabled.
        /// </summary>
        public Guid DisabledById { get; set; }

        /// <summary>
        /// Client type: EF stand-alone, or EF embedded, or Scrubber, or EF stand-alone requiring even another found GUI version on 64-bit OS, ...
        /// </summary>
        public ClientType ClientType { get; set; }

        /// <summary>
        /// Row version property used by corresponding DbContext (Concurrency handling).
        /// </summary>
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// Navigation to the database version named by DbVersionId.
        /// </summary>
        public virtual DbVersion DbVersion { get; set; }
    }
}
