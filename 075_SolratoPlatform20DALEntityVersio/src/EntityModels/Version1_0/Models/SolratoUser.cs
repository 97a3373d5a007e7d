/*
 * Entity for a user, identified by UserId and IdentityName, that ties together the user's
 * relations to other entities. Evaluations, evaluation templates, method templates and runs each
 * appear twice: once as those the user created and once as those the user last modified. The user
 * also has favourite folders, activity histories, user parameters, table column templates and a
 * last-used marker template.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class SolratoUser
    {
        /// <summary>
        /// Starts every collection empty. Because the setters are private, callers fill these lists
        /// by adding items rather than replacing them.
        /// </summary>
        public SolratoUser()
        {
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
            TableColumnTemplates = new List<TableColumnTemplate>();
        }

        public Guid UserId { get; set; }
        public string IdentityName { get; set; }
        public string FullName { get; set; }
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// The created-by and modified-by lists are separate relations, so a run the user both
        /// created and changed can appear in both lists.
        /// </summary>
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
        /// A single reference that the constructor does not create; it stays null until it is
        /// assigned or loaded.
        /// </summary>
        public virtual MarkerTemplateLastUsed LastUsedMarkerTemplate { get; set; }
        public virtual ICollection<TableColumnTemplate> TableColumnTemplates { get; private set; }
    }
}
