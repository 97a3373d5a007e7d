using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides the functionality to map a <see cref="EvaluationExportEpitopeBinningTemplateModel"/> to its corresponding <see cref="EvaluationExportEpitopeBinningEntity"/> representation.
    /// </summary>
    public static class EvaluationExportEpitopeBinningTemplateMapper
    {
        #region Public Methods

        /// <summary>
        /// Converts the <paramref name="entity"/> to its corresponding model representation.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public static EvaluationExportEpitopeBinningTemplateModel MapToModel(EvaluationExportEpitopeBinningEntity entity)
        {
            if (entity == null)
            {    
                throw new ArgumentNullException(nameof(entity));
            }
            // Binning templates carry only the shared evaluation item fields.
            var model = new EvaluationExportEpitopeBinningTemplateModel();
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);
            return model;
        }

        /// <summary>
        /// Converts the <paramref name="model"/> to its corresponding entity representation.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public static EvaluationExportEpitopeBinningEntity MapToEntity(EvaluationExportEpitopeBinningTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            // New entity per call with only the shared evaluation item fields set.
            var entity = new EvaluationExportEpitopeBinningEntity();
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);
            return entity;
        }

        #endregion Public Methods
    }
}
