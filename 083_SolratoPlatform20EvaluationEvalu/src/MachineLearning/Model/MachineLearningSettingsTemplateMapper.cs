/*
 * Converts machine-learning settings between the stored entity and the template model in both
 * directions, copying the id, name, version and use flag one field at a time.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class MachineLearningSettingsTemplateMapper
    {
        /// <summary>
        /// Any other entity fields, such as TrainAllowed and UserClassificationDataChanged, keep
        /// whatever the parameterless constructor gives them.
        /// </summary>
        public static MachineLearningSettingsEntity MapToEntity(MachineLearningSettingsTemplateModel model)
        {
            return new MachineLearningSettingsEntity
            {
                PredictionModelId = model.PredictionModelId,
                PredictionModelName = model.PredictionModelName,
                ModelVersion = model.ModelVersion,
                UseMachineLearning = model.UseMachineLearning,
            };
        }

        /// <summary>
        /// TrainAllowed and UserClassificationDataChanged are not carried over into the template.
        /// </summary>
        public static MachineLearningSettingsTemplateModel MapToModel(MachineLearningSettingsEntity entity)
        {
            return new MachineLearningSettingsTemplateModel
            {
                PredictionModelId = entity.PredictionModelId,
                PredictionModelName = entity.PredictionModelName,
                ModelVersion = entity.ModelVersion,
                UseMachineLearning = entity.UseMachineLearning,
            };
        }
    }
}
