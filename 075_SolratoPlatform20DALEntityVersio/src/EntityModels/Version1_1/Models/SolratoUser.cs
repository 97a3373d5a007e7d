/*
 * Represents a user by id, identity name and full name, and gathers everything tied to that user:
 * evaluations, evaluation templates and method templates split by creator and modifier, runs split
 * the same way, favourite folders, activity histories, user parameters and a last-used marker
 * template. Every collection is created empty in the constructor, so code can add to any of them
 * on a new user without null checks.
 */
using System;
using System.Collections.Generic;


// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class SolratoUser
    {
        public SolratoUser()
        {
            // Separate CreatedBy and ModifiedBy collections let a user be linked to the same kind
            // of item in two roles.
            EvaluationsModifiedBy = new List<Evaluation>();
            EvaluationsCreatedBy = new List<Evaluation>();
            EvaluationTemplatesCreatedBy = new List<EvaluationTemplate>();
            EvaluationTemplatesModifiedBy = new List<EvaluationTemplate>();
            FavoriteFolders = new List<FavoriteFolder>();
            MethodTemplatesCreatedBy = new List<MethodTemplate>();
            MethodTemplatesModifiedBy = new List<MethodTemplate>();
            RunsCreatedBy = new List<Run>();
            RunsModifiedBy = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
            UserParameters = new List<UserParameter>();
        }

        public Guid UserId { get; set; }

        public string IdentityName { get; set; }

        public string FullName { get; set; }

        public byte[] RowVersion { get; set; }

        public virtual ICollection<Evaluation> EvaluationsModifiedBy { get; private set; }

        public virtual ICollection<Evaluation> EvaluationsCreatedBy { get; private set; }

        public virtual ICollection<EvaluationTemplate> EvaluationTemplatesCreatedBy { get; private set; }

        public virtual ICollection<EvaluationTemplate> EvaluationTemplatesModifiedBy { get; private set; }

        public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }

        public virtual ICollection<MethodTemplate> MethodTemplatesCreatedBy { get; private set; }

        public virtual ICollection<MethodTemplate> MethodTemplatesModifiedBy { get; private set; }

        public virtual ICollection<Run> RunsCreatedBy { get; private set; }

        public virtual ICollection<Run> RunsModifiedBy { get; private set; }

        public virtual ICollection<ActivityHistory> ActivityHistories { get; private set; }

        public virtual ICollection<UserParameter> UserParameters { get; private set; }

        /// <summary>
        /// A single reference rather than a collection, so a user holds at most one last-used
        /// marker template.
        /// </summary>
        public virtual MarkerTemplateLastUsed LastUsedMarkerTemplate { get; set; }
    }
}
