/*
 * Builds the template preview row for the remove ranges setting, with a fixed label and Yes or No
 * taken from the wrapped model's flag.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.ViewModels.Template
{
  public sealed class ChartRangesPreviewViewModel : PropertyChangedNotifier
  {
    private readonly ChartRangesTemplateModel _chartRangesTemplateModel;

    public ChartRangesPreviewViewModel(ChartRangesTemplateModel chartRangesTemplateModel)
    {
      _chartRangesTemplateModel = chartRangesTemplateModel;
    }

    public PreviewRow CreateRow()
    {
      // The flag is read at each call, so a later row reflects later model changes.
      return new PreviewRow("Remove ranges at start and end of injections", _chartRangesTemplateModel.RemoveRangeAroundInject ? "Yes" : "No");
    }
  }
}
