/*
 * Copies the four right axis fields one for one between the stored entity and the template model,
 * in both directions; a null argument throws.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class RightAxisSettingsTemplateMapper
    {
        #region static methods

        public static RightAxisSettingsTemplateModel MapToModel(RightAxisSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Values are passed through without validation, so a MinScale above MaxScale, or a log
            // axis with a non-positive minimum, is kept as it is.
            return new RightAxisSettingsTemplateModel
            {
                IsLogarithmic = entity.IsLogarithmic,
                IsAutoscale = entity.IsAutoscale,
                MinScale = entity.MinScale,
                MaxScale = entity.MaxScale
            };
        }

        public static RightAxisSettingsEntity MapToEntiy(RightAxisSettingsTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Builds a new entity from the model's values, mirroring MapToModel.
            return new RightAxisSettingsEntity
            {
                IsLogarithmic = model.IsLogarithmic,
                IsAutoscale = model.IsAutoscale,
                MinScale = model.MinScale,
                MaxScale = model.MaxScale
            };
        }

        #endregion
    }
}
