/*
 * Converts caption settings between the persisted entity and the template model, in both
 * directions. Each call builds a new object and copies the two visibility flags and the caption
 * text field by field. A null argument throws ArgumentNullException. The caption string is
 * assigned as it is, so null or empty text passes through.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public static class ChartCaptionTemplateMapper
    {
        public static ChartCaptionTemplateModel MapToModel(ChartCaptionEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new ChartCaptionTemplateModel
            {
                IsSystemCaptionShown = entity.IsSystemCaptionShown,
                IsCustomCaptionShown = entity.IsCustomCaptionShown,
                CustomCaption = entity.CustomCaption
            };
        }

        public static ChartCaptionEntity MapToEntity(ChartCaptionTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new ChartCaptionEntity
            {
                IsSystemCaptionShown = model.IsSystemCaptionShown,
                IsCustomCaptionShown = model.IsCustomCaptionShown,
                CustomCaption = model.CustomCaption
            };
        }
    }
}
