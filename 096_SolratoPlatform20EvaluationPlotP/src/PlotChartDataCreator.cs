using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    // Note that this class is not immutable, even though it would be a good idea.
    // The problem is raising property change from the application services, which are instantiated in the model.
    // So the model and all dependent classes (such as this one) must be mutable in order to get the changes to the gui.
    // It would of course be better to have an immutable view model that only changes when the user perform some action.
    public class PlotChartDataCreator
    {
        private readonly PlotModel _model;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly AxisSettingsViewModel _axisSettings;
        private readonly ICurveTooltip _curveTooltip;

        public PlotChartDataCreator(PlotModel model, ColorByViewModel colorByViewModel,
            AxisSettingsViewModel axisSettings, ICurveTooltip curveTooltip)
        {
            _model = model;
            _colorByViewModel = colorByViewModel;
            _axisSettings = axisSettings;
            _curveTooltip = curveTooltip;
        }

        /// <summary>
        /// Creates fresh chart data on each call from the given curves and the currently selected
        /// groups.
        /// </summary>
        public PlotChartData CreateChartData(IList<PlotCurveModel> curveModels)
        {
            // Only groups selected at the time of the call are passed on; the list is materialised
            // so later selection changes do not alter this chart data.
            var selectedGroups = _model.GroupingModel.PlotCurveGroups.Where(cg =>
            cg.IsSelected).ToList();
            return new PlotChartData(_model, curveModels, selectedGroups, _colorByViewModel, _axisSettings,
                _curveTooltip);
        }
    }
}
