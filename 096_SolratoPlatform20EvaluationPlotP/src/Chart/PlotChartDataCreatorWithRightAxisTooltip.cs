/*
 * Builds PlotChartData with separate tooltips for left and right points, so each side shows the
 * values of its own y axis. Both tooltips share the model's injection data provider, marker
 * provider and display names. They are created anew on each call rather than injected.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public class PlotChartDataCreatorWithRightAxisTooltip : IPlotChartDataCreator
    {
        private readonly PlotModel _model;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly AxisSettingsViewModel _axisSettings;
        private readonly IPlotCurvePointSourceDisplayNames _displayNames;

        public PlotChartDataCreatorWithRightAxisTooltip(PlotModel model, ColorByViewModel colorByViewModel,
            AxisSettingsViewModel axisSettings,
            IPlotCurvePointSourceDisplayNames displayNames)
        {
            _model = model;
            _colorByViewModel = colorByViewModel;
            _axisSettings = axisSettings;
            _displayNames = displayNames;
        }

        public PlotChartData CreateChartData(IList<PlotCurveModel> curveModels)
        {
            // Only groups that are selected when this method runs are passed to the axis columns.
            var selectedCurveGroups = _model.GroupingModel.PlotCurveGroups
                .Where(cg => cg.IsSelected)
                .ToList();
            var leftCurveTooltip = new PlotTooltip(_model.CurveTooltipInjectionDataProvider, _model.MarkerProvider, _model.CurrentAxisValues, _displayNames);
            // The left tooltip uses the model's current axis values, while the right one gets
            // values built from the model's right axis. This lets a right-side point's tooltip
            // describe its right-axis value.
            var rightAxisValues = new CurrentAxisValues(_model.RightAxis);
            var rightCurveTooltip = new PlotTooltip(_model.CurveTooltipInjectionDataProvider, _model.MarkerProvider, rightAxisValues, _displayNames);
            return new PlotChartData(_model, curveModels, selectedCurveGroups, _colorByViewModel, _axisSettings, leftCurveTooltip,
                rightCurveTooltip);
        }
    }
}
