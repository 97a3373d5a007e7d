using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Builds the preview item of a method's report point definitions for EvaluationMethodPreviewViewModel.
    /// </summary>
    public interface IReportPointDefinitionsPreviewViewModelFactory
    {
        EvaluationMethodItemViewModel CreateReportPointDefinitionsPreviewViewModel(IReadOnlyCollection<ReportPointDefinitionModel> reportPointDefinitionModels, IEvaluationMethodItemViewModelCallback callback);
    }
}
