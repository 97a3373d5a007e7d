/*
 * Serializable entry marking a folder as a favorite of a user. It carries FolderId and UserId, an
 * alias and a row version, with navigation to the SolratoUser and the Folder.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class FavoriteFolder
    {
        #region Public properties

        public Guid FolderId { get; set; }
        public Guid UserId { get; set; }
        public string Alias { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual SolratoUser SolratoUser { get; set; }
        public virtual Folder Folder { get; set; }
        #endregion
        #endregion
    }
}
