/*
 * Export model for a concentration item. It wraps the concentration export entity, exposes its
 * IncludeParameters switch and builds a default entity bound to a given evaluation item id.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public class EvaluationExportConcentrationModel : EvaluationExportEvaluationItemBaseModel
    {
        /// <summary>
        /// Holds the entity as its concrete type so IncludeParameters reads and writes straight
        /// through to the stored entity; the model keeps no copy of the value.
        /// </summary>
        private EvaluationExportConcentrationEntity Entity { get; }

        public bool IncludeParameters
        {
            get => Entity.IncludeParameters;
            set => Entity.IncludeParameters = value;
        }

        public EvaluationExportConcentrationModel(EvaluationExportConcentrationEntity entity) : base(entity)
        {
            Entity = entity;
        }

        public static EvaluationExportConcentrationEntity CreateDefaultEntity(Guid itemId)
        {
            // A new default entity has IncludeParameters set to true before the shared defaults
            // are assigned with the caller's item id.
            var entity = new EvaluationExportConcentrationEntity
            {
                IncludeParameters = true
            };
            AssignDefaults(entity, itemId);
            return entity;
        }
    }
}
