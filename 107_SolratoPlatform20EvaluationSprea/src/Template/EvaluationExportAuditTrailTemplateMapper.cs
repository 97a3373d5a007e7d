using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides the functionality to map a <see cref="EvaluationExportAuditTrailTemplateModel"/> to its corresponding <see cref="EvaluationExportAuditTrailEntity"/> representation.
    /// </summary>
    public static class EvaluationExportAuditTrailTemplateMapper
    {
        #region Public Methods

        /// <summary>
        /// Converts the <paramref name="entity"/> to its corresponding model representation.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public static EvaluationExportAuditTrailTemplateModel MapToModel(EvaluationExportAuditTrailEntity entity)
        {
            // Throws for null rather than returning an empty template.
            if (entity == null)
            {    
                throw new ArgumentNullException(nameof(entity));
            }
            var model = new EvaluationExportAuditTrailTemplateModel();
            // Only item id and inclusion flag exist for the audit trail; the base mapper copies
            // both.
            EvaluationExportBaseTemplateMapper.MapToModel(model, entity);
            return model;
        }

        /// <summary>
        /// Converts the <paramref name="model"/> to its corresponding entity representation.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public static EvaluationExportAuditTrailEntity MapToEntity(EvaluationExportAuditTrailTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            // A fresh entity each call, so the template model is never shared with stored data.
            var entity = new EvaluationExportAuditTrailEntity();
            // The audit trail template holds no more than the base fields.
            EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);
            return entity;
        }

        #endregion Public Methods
    }
}
