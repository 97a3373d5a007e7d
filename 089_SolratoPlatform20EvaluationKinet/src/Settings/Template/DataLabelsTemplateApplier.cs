/*
 * Applies the selected data label column from a template to an evaluation's data labels model.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public static class DataLabelsTemplateApplier
    {
        public static void Apply(DataLabelsTemplateModel templateModel, DataLabelsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
                throw new ArgumentNullException("templateModel");
            if (evaluationModel == null)
                throw new ArgumentNullException("evaluationModel");
            if (logger == null)
                throw new ArgumentNullException("logger");

            // Once all three arguments pass the null checks, the column is assigned directly. A
            // template with no selected source therefore leaves the evaluation with none selected.
            evaluationModel.SelectedDataLabel = templateModel.SelectedDataLabelSource;
        }
    }
}
