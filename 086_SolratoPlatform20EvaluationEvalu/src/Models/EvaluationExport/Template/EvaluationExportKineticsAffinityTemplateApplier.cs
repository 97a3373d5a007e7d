/*
 * Copies a kinetics/affinity export template's settings onto an evaluation export model. The
 * shared evaluation-item settings are applied first by the common applier, and then the three
 * kinetics-specific values are assigned.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportKineticsAffinityTemplateApplier
    {
        public static void Apply(EvaluationExportKineticsAffinityTemplateModel templateModel, EvaluationExportKineticsAffinityModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }

            // Shared settings go through the evaluation-item base applier, matching the template
            // model's evaluation-item base class.
            EvaluationExportEvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel);

            evaluationModel.IncludeOnOffRateMap = templateModel.IncludeOnOffRateMap;
            evaluationModel.Purpose = templateModel.Purpose;
            evaluationModel.IncludeRejectedSeries = templateModel.IncludeRejectedSeries;
        }
    }
}
