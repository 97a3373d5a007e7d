/*
 * Folder tree node with an id, a name, a parent link and an expanded flag; its children are
 * read-only and change only through the add and remove methods.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Interfaces
{
    /// <summary>
    /// Folder abstraction
    /// </summary>
    public interface IFolder
    {
        bool IsExpanded { get; set; }

        Guid FolderId { get; set; }

        string Name { get; set; }

        IFolder ParentFolder { get; set; }

        IReadOnlyCollection<IFolder> ChildFolders { get; }

        void RemoveChildFolder(IFolder folder);

        void AddChildFolder(IFolder folder);
    }
}
