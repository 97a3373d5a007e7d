/*
 * Copies a template's machine-learning settings onto an evaluation's settings, unless the template
 * turns machine learning on and the data manager reports that its model version does not exist. In
 * that case it logs PredictionModelVersionNotAvailable with the id, name and version, returns
 * false, and leaves the evaluation unchanged. Otherwise all four values are copied and it returns
 * true.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class MachineLearningSettingsTemplateApplier
    {
        public static bool Apply(
            MachineLearningSettingsTemplateModel templateModel,
            MachineLearningSettingsModel evaluationModel,
            IMachineLearningForEvaluationItemDataManager dataManager,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            // The existence check is skipped when the template has machine learning off, so such a
            // template is applied even if its model version is missing.
            if (templateModel.UseMachineLearning &&
                !dataManager.IsPredictionModelVersionExisting(
                    templateModel.PredictionModelId, templateModel.ModelVersion))
            {
                logger.Add(
                    EvaluationTemplateMessageType.PredictionModelVersionNotAvailable,
                    templateModel.PredictionModelId.ToString(),
                    templateModel.PredictionModelName,
                    templateModel.ModelVersion.ToString(CultureInfo.InvariantCulture));
                return false;
            }

            evaluationModel.PredictionModelId = templateModel.PredictionModelId;
            evaluationModel.PredictionModelName = templateModel.PredictionModelName;
            evaluationModel.ModelVersion = templateModel.ModelVersion;
            evaluationModel.UseMachineLearning = templateModel.UseMachineLearning;
            return true;
        }
    }
}
