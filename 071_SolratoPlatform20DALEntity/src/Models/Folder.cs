/*
 * Models a node of the folder tree as an entity that also implements IFolder. It holds a name, a
 * row version, the evaluations, templates, method templates, runs and favorites inside it, and
 * links to its parent and child folders. The IFolder members wrap the stored NormalParentFolder
 * and NormalChildFolders, so only Folder instances can be passed to them. IsExpanded is NotMapped
 * and lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Folder : IFolder
    {
        public Folder()
        {
            Evaluations = new List<Evaluation>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            FavoriteFolders = new List<FavoriteFolder>();
            MethodTemplates = new List<MethodTemplate>();
            NormalChildFolders = new List<Folder>();
            Runs = new List<Run>();
        }

        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }

        [NotMapped]
        public bool IsExpanded { get; set; }

        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; private set; }
        public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplates { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }

        /// <summary>
        /// NormalChildFolders and NormalParentFolder are the two stored ends of one tree link; keep
        /// both in step when moving a folder.
        /// </summary>
        public virtual ICollection<Folder> NormalChildFolders { get; private set; }
        public virtual Folder NormalParentFolder { get; set; }

        [NotMapped]
        public IFolder ParentFolder
        {
            get { return NormalParentFolder; }
            // Passing an IFolder that is not a Folder makes the cast throw InvalidCastException;
            // null passes through and clears the parent.
            set { NormalParentFolder = (Folder)value; }
        }

        /// <summary>
        /// A copy; change the children through AddChildFolder and RemoveChildFolder.
        /// </summary>
        [NotMapped]
        public IReadOnlyCollection<IFolder> ChildFolders
        {
            get { return NormalChildFolders.ToList(); }
        }

        /// <summary>
        /// Changes only this side of the link and leaves the removed folder's NormalParentFolder as
        /// it is. The bool returned by Remove is dropped, so a folder that is not a child is
        /// ignored.
        /// </summary>
        public void RemoveChildFolder(IFolder folder)
        {
            NormalChildFolders.Remove((Folder)folder);
        }

        public void AddChildFolder(IFolder folder)
        {
            NormalChildFolders.Add((Folder)folder);
        }
    }
}
