/*
 * Builds the chart view model for the adjustment-for-control view from an AdjustedModelBase. It
 * wraps the model's caption and all of its curves in view models, and passes the chart settings
 * and menu creator straight through.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    public class AdjustmentForControlChartViewModelFactory : IReportPointAdjustmentChartViewModelFactory
    {
        public Evaluation.EvaluationManagement.EvaluationChart.EvaluationPointChartViewModel CreateChartViewModel(
            AdjustedModelBase model, ChartSettingsViewModel settings, IChartMenuCreator menuCreator, IGxPFeature gxPFeature)
        {
            return new AdjustmentForControlChartViewModel(
                settings,
                new ChartCaptionViewModel(model.ChartCaptionModel, false, gxPFeature),
                new SelectableCurvesAdaptor(model.AllCurves),
                menuCreator,
                p => ((ReportPointPlotPointViewModel) p).ReportPoint.CurveModel);
        }
    }
}
