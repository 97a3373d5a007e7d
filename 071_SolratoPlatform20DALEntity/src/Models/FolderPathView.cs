using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Row of the database view that lists every folder with its parent and full node path.
    /// </summary>
    public class FolderPathView
    {
        public Guid FolderId { get; set; }
        public Guid? ParentId { get; set; }
        public string NodePath { get; set; }
    }
}
