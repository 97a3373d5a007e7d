/*
 * A chart view model for the adjustment-for-control view that adds no behaviour of its own. Its
 * constructor passes every dependency, including the chart-point-to-selection converter, unchanged
 * to EvaluationPointChartViewModel.
 */
using System;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    public class AdjustmentForControlChartViewModel : EvaluationPointChartViewModel
    {
        public AdjustmentForControlChartViewModel(ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel,
            ISelectionModel selectionModel, IChartMenuCreator menuCreator, Func<IChartPoint, object> chartPointToSelectionPointConverter)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
        {
        }
    }
}
