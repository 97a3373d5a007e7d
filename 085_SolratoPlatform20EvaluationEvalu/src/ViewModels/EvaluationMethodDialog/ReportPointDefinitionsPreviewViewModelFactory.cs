/*
 * Creates the report point definitions preview item for the evaluation method dialog, as an
 * EvaluationMethodItemViewModel over the definition models and the item callback.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Default factory: a new ReportPointDefinitionsPreviewViewModel over the given definitions and callback.
    /// </summary>
    public class ReportPointDefinitionsPreviewViewModelFactory : IReportPointDefinitionsPreviewViewModelFactory
    {
        public EvaluationMethodItemViewModel CreateReportPointDefinitionsPreviewViewModel(IReadOnlyCollection<ReportPointDefinitionModel> reportPointDefinitionModels, IEvaluationMethodItemViewModelCallback callback)
        {
            // Each call returns a new view model, and the definitions and callback are handed on
            // unchanged, with no check here for null or empty input.
            return new ReportPointDefinitionsPreviewViewModel(reportPointDefinitionModels, callback);
        }
    }
}
