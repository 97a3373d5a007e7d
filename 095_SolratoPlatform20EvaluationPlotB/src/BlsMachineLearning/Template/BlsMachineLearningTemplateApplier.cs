/*
 * Applies a BLS template to an evaluation's models. The machine learning settings go first through
 * MachineLearningSettingsTemplateApplier, and the three curve display flags are copied only after
 * that succeeds. The boolean result reports whether the template was applied.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using System;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template
{
    public static class BlsMachineLearningTemplateApplier
    {
        public static bool Apply(
            BlsMachineLearningTemplateModel templateModel, 
            BlsModels evaluationModel, 
            IMachineLearningForEvaluationItemDataManager dataManager,
            IEvaluationTemplateLogger logger)
        {
            // dataManager is not checked here and is passed on as is.
            if (templateModel == null) throw new ArgumentNullException("templateModel");
            if (evaluationModel == null) throw new ArgumentNullException("evaluationModel");
            if (logger == null) throw new ArgumentNullException("logger");

            if (!MachineLearningSettingsTemplateApplier.Apply(
                    templateModel.MachineLearningSettingsTemplateModel, 
                    evaluationModel.MachineLearningSettingsModel, 
                    dataManager,
                    logger))
            {
                // Returns before the flag assignments, so a failed settings apply leaves the three
                // show flags unchanged.
                return false;
            }

            evaluationModel.BlsMachineLearningModel.ShowGhostCurves = templateModel.ShowGhostCurves;
            evaluationModel.BlsMachineLearningModel.ShowReferenceCurves = templateModel.ShowReferenceCurves;
            evaluationModel.BlsMachineLearningModel.ShowAdjustedCurves = templateModel.ShowAdjustedCurves;
            return true;
        }
    }
}
