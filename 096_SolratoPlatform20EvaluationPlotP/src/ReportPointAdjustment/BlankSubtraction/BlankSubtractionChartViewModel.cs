/*
 * Provides the chart view model for blank subtraction: a subclass of EvaluationPointChartViewModel
 * that adds no members and passes every constructor argument straight to the base.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using System;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionChartViewModel : EvaluationPointChartViewModel
    {
        /// <summary>
        /// The converter turns a chart point into the object that the selection model works with;
        /// BlankSubtractionChartViewModelFactory supplies it.
        /// </summary>
        public BlankSubtractionChartViewModel(ChartSettingsViewModel chartSettings,
            ChartCaptionViewModel captionViewModel, ISelectionModel selectionModel, IChartMenuCreator menuCreator,
            Func<IChartPoint, object> chartPointToSelectionPointConverter)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
        {
        }
    }
}
