/*
 * Common shape for every browse list row: an abstract display label, a Guid identity, folder
 * placement, name, description, comment and audit fields, which BrowseDataMapper fills from
 * data-layer records.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public abstract class BrowseDataBase : IBrowseDataItem
    {
        /// <summary>
        /// Each subclass derives its label from its own fields, and the run and run method versions
        /// throw for enum values they do not handle.
        /// </summary>
        public abstract string TypeDisplayString { get; }

        public Guid Id { get; set; }
        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        #region Commen

        /// <summary>
        /// Only used for EVL, Inestigation (IvP), Run and MDL.
        /// </summary>
        public string Comment { get; set; }

        #endregion

        #region Audit Trail

        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? ModifiedDate { get; set; }
        public string ModifiedByUserName { get; set; }
        public string ModifiedByUserIdentityName { get; set; }
        public string CreatedByUserName { get; set; }
        public string SoftwareName { get; set; }
        public string SoftwareVersion { get; set; }

        #endregion
    }
}
