using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides the functionality to map a <see cref="EvaluationExportConcentrationTemplateModel"/> to its corresponding <see cref="EvaluationExportConcentrationEntity"/> representation.
    /// </summary>
    public static class EvaluationExportConcentrationTemplateMapper
    {
        #region Public Methods

        /// <summary>
        /// Converts the <paramref name="entity"/> to its corresponding model representation.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public static EvaluationExportConcentrationTemplateModel MapToModel(EvaluationExportConcentrationEntity entity)
        {
            if (entity == null)
            {    
                throw new ArgumentNullException(nameof(entity));
            }
            // The type-specific flag is set first, then the shared item fields are copied by the
            // base mapper.
            var model = new EvaluationExportConcentrationTemplateModel
            {
                IncludeParameters = entity.IncludeParameters
            };
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);
            return model;
        }

        /// <summary>
        /// Converts the <paramref name="model"/> to its corresponding entity representation.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public static EvaluationExportConcentrationEntity MapToEntity(EvaluationExportConcentrationTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            // New entity per call; the concentration flag is set before the base fields are copied
            // onto it.
            var entity = new EvaluationExportConcentrationEntity
            {
                IncludeParameters = model.IncludeParameters
            };
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);
            return entity;
        }

        #endregion Public Methods
    }
}
