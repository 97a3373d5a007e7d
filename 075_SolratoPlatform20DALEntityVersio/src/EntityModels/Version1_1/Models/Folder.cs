/*
 * Entity for a named folder that forms a tree through ParentFolder and ChildFolders. It holds
 * evaluations, evaluation templates, method templates, runs and favourite-folder links.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class Folder
    {
        /// <summary>
        /// Starts all six collections empty, so callers can add to them straight away.
        /// </summary>
        public Folder()
        {
            Evaluations = new List<Evaluation>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            FavoriteFolders = new List<FavoriteFolder>();
            MethodTemplates = new List<MethodTemplate>();
            ChildFolders = new List<Folder>();
            Runs = new List<Run>();
        }

        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; private set; }
        public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplates { get; private set; }
        public virtual ICollection<Folder> ChildFolders { get; private set; }
        /// <summary>
        /// Null on a new folder; a folder without a parent sits at the top of the tree.
        /// </summary>
        public virtual Folder ParentFolder { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
    }
}
