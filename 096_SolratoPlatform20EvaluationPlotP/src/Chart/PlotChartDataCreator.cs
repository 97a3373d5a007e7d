/*
 * Default creator: builds PlotChartData from the plot model with one tooltip shared by left and
 * right points. Its settings are injected once, and each call supplies only the curves to plot.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public class PlotChartDataCreator : IPlotChartDataCreator
    {
        private readonly PlotModel _model;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly AxisSettingsViewModel _axisSettings;
        private readonly ICurveTooltip _curveTooltip;

        public PlotChartDataCreator(PlotModel model, ColorByViewModel colorByViewModel, AxisSettingsViewModel axisSettings, ICurveTooltip curveTooltip)
        {
            _model = model;
            _colorByViewModel = colorByViewModel;
            _axisSettings = axisSettings;
            _curveTooltip = curveTooltip;
        }

        public PlotChartData CreateChartData(IList<PlotCurveModel> curveModels)
        {
            // The groups are read on every call, so only the groups selected right now are passed
            // on. An empty selection gives an empty list, not null.
            var selectedCurveGroups = _model.GroupingModel.PlotCurveGroups
                .Where(cg => cg.IsSelected)
                .ToList();
            return new PlotChartData(_model, curveModels, selectedCurveGroups, _colorByViewModel, _axisSettings, _curveTooltip);
        }
    }
}
