/*
 * Builds an evaluation method item view model that previews a read-only collection of report point
 * definitions. It also takes the callback that the item view model is given.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog
{
    public interface IReportPointDefinitionsPreviewViewModelFactory
    {
        EvaluationMethodItemViewModel CreateReportPointDefinitionsPreviewViewModel(IReadOnlyCollection<ReportPointDefinitionModel> reportPointDefinitionModels, IEvaluationMethodItemViewModelCallback callback);
    }
}
