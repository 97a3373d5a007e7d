/*
 * Factory turning an AdjustedModelBase, chart settings, a chart menu creator and an IGxPFeature
 * object into an EvaluationPointChartViewModel. Clients receive a finished chart view model and
 * depend only on this interface, never on how the view model is built.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    /// <summary>
    /// Default interface used to create sensorgram chart VM.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "None of the clients perform any member access.")]
    public interface IReportPointAdjustmentChartViewModelFactory
    {
        EvaluationPointChartViewModel CreateChartViewModel(AdjustedModelBase model, ChartSettingsViewModel settings, IChartMenuCreator menuCreator, IGxPFeature gxPFeature);
    }
}
