/*
 * Serializable folder entity that forms a tree through ParentFolder and ChildFolders. It holds
 * evaluations, evaluation templates, method templates, runs and favorite-folder entries. The
 * constructor starts each of the six collections as an empty list behind a private setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Folder
    {
        #region Public properties

        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; private set; }
        public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplates { get; private set; }
        public virtual ICollection<Folder> ChildFolders { get; private set; }
        /// <summary>
        /// Nothing in this class keeps ParentFolder and the parent's ChildFolders in step; setting
        /// one does not update the other.
        /// </summary>
        public virtual Folder ParentFolder { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
        #endregion
        #endregion



        #region Constructor
        public Folder()
        {
            Evaluations = new List<Evaluation>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            FavoriteFolders = new List<FavoriteFolder>();
            MethodTemplates = new List<MethodTemplate>();
            ChildFolders = new List<Folder>();
            Runs = new List<Run>();
        }
        #endregion
    }
}
