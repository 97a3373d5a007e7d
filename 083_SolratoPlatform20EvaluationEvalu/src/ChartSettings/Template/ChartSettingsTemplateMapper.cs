/*
 * Converts chart settings between the persisted entity and the template model, in both directions.
 * Each call builds a new object and copies all fifteen values. The legend placement is the only
 * value that changes type: it is converted between the model enum and
 * LegendPlacementLocationEnumDal with MapByName. A null argument throws ArgumentNullException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public static class ChartSettingsTemplateMapper
    {
        /// <summary>
        /// The scale limits and the color-by name are copied as they are, so a null name stays null
        /// and the preview shows it as (Default).
        /// </summary>
        public static ChartSettingsTemplateModel MapToModel(ChartSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new ChartSettingsTemplateModel
            {
                IsMajorXGridLinesShown = entity.IsMajorXGridLinesShown,
                IsMajorYGridLinesShown = entity.IsMajorYGridLinesShown,
                IsMinorXGridLinesShown = entity.IsMinorXGridLinesShown,
                IsMinorYGridLinesShown = entity.IsMinorYGridLinesShown,
                IsReferenceLineShown = entity.IsReferenceLineShown,
                IsXAutoScale = entity.IsXAutoScale,
                IsXLogarithmic = entity.IsXLogarithmic,
                IsYAutoScale = entity.IsYAutoScale,
                IsYLogarithmic = entity.IsYLogarithmic,
                MaxXScale = entity.MaxXScale,
                MaxYScale = entity.MaxYScale,
                MinXScale = entity.MinXScale,
                MinYScale = entity.MinYScale,
                LegendPlacementLocation = entity.LegendPlacementLocation.MapByName<LegendPlacementLocation>(),
                SelectedColorByName = entity.SelectedColorByName
            };
        }

        /// <summary>
        /// Builds a new entity on each call, so later edits to the model do not reach an entity
        /// that was already mapped.
        /// </summary>
        public static ChartSettingsEntity MapToEntity(ChartSettingsTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new ChartSettingsEntity()
            {
                IsMajorXGridLinesShown = model.IsMajorXGridLinesShown,
                IsMajorYGridLinesShown = model.IsMajorYGridLinesShown,
                IsMinorXGridLinesShown = model.IsMinorXGridLinesShown,
                IsMinorYGridLinesShown = model.IsMinorYGridLinesShown,
                IsReferenceLineShown = model.IsReferenceLineShown,
                IsXAutoScale = model.IsXAutoScale,
                IsXLogarithmic = model.IsXLogarithmic,
                IsYAutoScale = model.IsYAutoScale,
                IsYLogarithmic = model.IsYLogarithmic,
                MaxXScale = model.MaxXScale,
                MaxYScale = model.MaxYScale,
                MinXScale = model.MinXScale,
                MinYScale = model.MinYScale,
                LegendPlacementLocation = model.LegendPlacementLocation.MapByName<LegendPlacementLocationEnumDal>(),
                SelectedColorByName = model.SelectedColorByName
            };
        }
    }
}
