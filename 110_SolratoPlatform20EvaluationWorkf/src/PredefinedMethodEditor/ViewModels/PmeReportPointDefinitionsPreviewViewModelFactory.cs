/*
 * Implements the report point definitions preview factory interface; each call builds a fresh
 * PmeReportPointDefinitionsPreviewViewModel and returns it typed as the base
 * EvaluationMethodItemViewModel.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    internal class PmeReportPointDefinitionsPreviewViewModelFactory: IReportPointDefinitionsPreviewViewModelFactory
    {
        public EvaluationMethodItemViewModel CreateReportPointDefinitionsPreviewViewModel(
            IReadOnlyCollection<ReportPointDefinitionModel> reportPointDefinitionModels,
            IEvaluationMethodItemViewModelCallback callback)
        {
           // No instance is cached, and both arguments reach the constructor as given, without a
           // null check here.
           return new PmeReportPointDefinitionsPreviewViewModel(reportPointDefinitionModels, callback);
        }
    }
}
