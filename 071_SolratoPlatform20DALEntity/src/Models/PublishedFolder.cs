/*
 * Folder entity for published procedures that also implements IFolder. The interface members
 * ChildFolders, ParentFolder and the add and remove methods are unmapped views over the mapped
 * NormalChildFolders and PublishedParentFolder properties, casting IFolder values to
 * PublishedFolder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class PublishedFolder : IFolder
    {
        public PublishedFolder()
        {
            NormalChildFolders = new List<PublishedFolder>();
            PublishedProcedures = new List<PublishedProcedure>();
        }

        public Guid FolderId { get; set; }
        public string Name { get; set; }

        [NotMapped]
        public bool IsExpanded { get; set; }

        public byte[] RowVersion { get; set; }

        public virtual ICollection<PublishedFolder> NormalChildFolders { get; private set; }

        [NotMapped]
        public IReadOnlyCollection<IFolder> ChildFolders
        {
            // Returns a new list on each call, so adding to the result does not change the folder;
            // AddChildFolder changes it.
            get { return NormalChildFolders.ToList(); }
        }

        public virtual PublishedFolder PublishedParentFolder { get; set; }

        [NotMapped]
        public IFolder ParentFolder
        {
            get { return PublishedParentFolder; }
            // Passing an IFolder of another type throws InvalidCastException; the same cast is
            // made in AddChildFolder and RemoveChildFolder.
            set { PublishedParentFolder = (PublishedFolder)value; }
        }

        public virtual ICollection<PublishedProcedure> PublishedProcedures { get; private set; }

        public void RemoveChildFolder(IFolder folder)
        {
            NormalChildFolders.Remove((PublishedFolder)folder);
        }

        public void AddChildFolder(IFolder folder)
        {
            NormalChildFolders.Add((PublishedFolder)folder);
        }
    }
}
