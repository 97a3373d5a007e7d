/*
 * Links one user to one folder as a favorite, with an alias and a row version for concurrency
 * checks.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class FavoriteFolder
    {
        public Guid FolderId { get; set; }
        public Guid UserId { get; set; }
        public string Alias { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser SolratoUser { get; set; }
        public virtual Folder Folder { get; set; }
    }
}
