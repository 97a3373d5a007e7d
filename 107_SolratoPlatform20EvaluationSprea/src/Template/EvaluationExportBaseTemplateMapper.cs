using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides functionality to map to and from <see cref="EvaluationExportBaseTemplateModel"/> and its corresponding <see cref="EvaluationExportBaseEntity"/> representation.
    /// </summary>
    public static class EvaluationExportBaseTemplateMapper
    {
        #region Public Methods

        /// <summary>
        /// Maps to model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="entity">The entity.</param>
        public static void MapToModel(EvaluationExportBaseTemplateModel model, EvaluationExportBaseEntity entity)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            // Copies exactly these two fields; derived mappers copy their own fields separately.
            model.ItemId = entity.ItemId;
            model.IsIncluded = entity.IsIncluded;
        }

        /// <summary>
        /// Maps to entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="model">The model.</param>
        public static void MapToEntity(EvaluationExportBaseEntity entity, EvaluationExportBaseTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            // The item id is carried over unchanged, so a template entity points at the same item
            // as the template model.
            entity.ItemId = model.ItemId;
            entity.IsIncluded = model.IsIncluded;
        }

        #endregion Public Methods
    }
}
