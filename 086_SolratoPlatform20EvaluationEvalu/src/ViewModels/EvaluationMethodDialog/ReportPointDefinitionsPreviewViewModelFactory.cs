/*
 * Implements IReportPointDefinitionsPreviewViewModelFactory by building a new
 * ReportPointDefinitionsPreviewViewModel from the given report point definitions and callback,
 * returned as an EvaluationMethodItemViewModel. The factory holds no state, so each call yields a
 * separate instance.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog
{
    internal class ReportPointDefinitionsPreviewViewModelFactory : IReportPointDefinitionsPreviewViewModelFactory
    {
        public EvaluationMethodItemViewModel CreateReportPointDefinitionsPreviewViewModel(IReadOnlyCollection<ReportPointDefinitionModel> reportPointDefinitionModels, IEvaluationMethodItemViewModelCallback callback)
        {
            return new ReportPointDefinitionsPreviewViewModel(reportPointDefinitionModels, callback);
        }
    }
}
