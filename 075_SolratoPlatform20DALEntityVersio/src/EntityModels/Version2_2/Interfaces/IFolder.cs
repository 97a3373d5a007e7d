/*
 * Describes a folder tree node with a Guid id, a name, an expanded flag, a settable ParentFolder
 * and read-only ChildFolders, which callers change through AddChildFolder and RemoveChildFolder.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.Interfaces
{
    /// <summary>
    /// DAL-layer interface for EvaluationFolder.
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
