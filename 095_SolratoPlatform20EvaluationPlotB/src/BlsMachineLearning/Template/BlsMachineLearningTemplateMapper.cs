/*
 * Converts between the BLS template model and its persistence entity. The nested settings go
 * through MachineLearningSettingsTemplateMapper, and the three display flags are copied field by
 * field. A new flag must be added in both directions.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template
{
    public static class BlsMachineLearningTemplateMapper
    {
        /// <summary>
        /// A null model throws a NullReferenceException when its settings are read.
        /// </summary>
        public static BlsMachineLearningEntity MapToEntity(BlsMachineLearningTemplateModel model)
        {
            return new BlsMachineLearningEntity
            {
                MachineLearningSettingsEntity = MachineLearningSettingsTemplateMapper.MapToEntity(model.MachineLearningSettingsTemplateModel),
                ShowReferenceCurves = model.ShowReferenceCurves,
                ShowGhostCurves = model.ShowGhostCurves,
                ShowAdjustedCurves = model.ShowAdjustedCurves
            };
        }

        public static BlsMachineLearningTemplateModel MapToModel(BlsMachineLearningEntity entity)
        {
            return new BlsMachineLearningTemplateModel
            {
                MachineLearningSettingsTemplateModel = MachineLearningSettingsTemplateMapper.MapToModel(entity.MachineLearningSettingsEntity),

                ShowReferenceCurves = entity.ShowReferenceCurves,
                ShowGhostCurves = entity.ShowGhostCurves,
                ShowAdjustedCurves = entity.ShowAdjustedCurves
            };
        }
    }
}
