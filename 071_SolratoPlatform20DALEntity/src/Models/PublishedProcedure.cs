/*
 * A named procedure in a published folder, linked by FolderId, with its published versions; the
 * constructor starts that list empty, and unlike most collections here its setter is public, so it
 * can be replaced.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class PublishedProcedure
    {
        public PublishedProcedure()
        {
            PublishedVersions = new List<PublishedVersion>();
        }

        #region Properties/Columns

        public Guid PublishedProcedureId { get; set; }
        public string Name { get; set; }
        public Guid FolderId { get; set; }
        public byte[] RowVersion { get; set; }

        #endregion

        #region Navigation Properties

        public virtual PublishedFolder Folder { get; set; }
        public virtual ICollection<PublishedVersion> PublishedVersions { get; set; }

        #endregion
    }
}
