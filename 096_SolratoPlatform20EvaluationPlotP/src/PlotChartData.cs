/*
 * Builds a plot's scatter points from axis data fetched once: the constructor asks each axis view
 * model for its IChartAxisData, and LeftPoints and RightPoints later pair the X data with the left
 * or right Y data for every curve model. A curve yields a point only when both coordinates exist,
 * with x read from its first curve and y from its second. Each point is wrapped in a
 * PlotPointViewModel that carries the colour-by settings, a control flag taken from the variable
 * injection, the side it belongs to, and a data label computed when asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class PlotChartData
    {
        private readonly PlotModel _model;
        private readonly IList<PlotCurveModel> _curveModels;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly AxisSettingsViewModel _axisSettings;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private readonly ICurveTooltip _curveTooltip;

        public IChartAxisData LeftYColumn { get; }

        public IChartAxisData XColumn { get; }

        public IChartAxisData RightYColumn { get; }

        /// <summary>
        /// Right points exist only when the right axis produced data and PlotRightYaxisColumn is
        /// set; reading that flag also syncs the right axis view model's Visible.
        /// </summary>
        public bool IsRightPointsVisible => RightYColumn != null && _axisSettings.PlotRightYaxisColumn;

        public PlotChartData(PlotModel model, IList<PlotCurveModel> curveModels,
            IList<PlotCurveGroupModel> selectedCurveGroups, ColorByViewModel colorByViewModel,
            AxisSettingsViewModel axisSettings, ICurveTooltip curveTooltip)
        {
            _model = model;
            _curveModels = curveModels;
            _colorByViewModel = colorByViewModel;
            _axisSettings = axisSettings;
            _variableAndResponseInjectionProvider = model.VariableAndResponseInjectionProvider;
            _curveTooltip = curveTooltip;

            // Axis data is fetched only here, at construction; null results are allowed and lead
            // to empty point lists.
            LeftYColumn = _axisSettings.LeftAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
            XColumn = _axisSettings.BottomAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
            RightYColumn = _axisSettings.RightAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
        }

        public List<IChartPoint> LeftPoints(bool isThumbnail)
        {
            return CreateCurveViewModelsAxisRangeModel(XColumn, LeftYColumn, false, isThumbnail);
        }

        public List<IChartPoint> RightPoints(bool isThumbnail)
        {
            if (!IsRightPointsVisible)
                return new List<IChartPoint>();

            return CreateCurveViewModelsAxisRangeModel(XColumn, RightYColumn, true, isThumbnail);
        }

        private List<IChartPoint> CreateCurveViewModelsAxisRangeModel(IChartAxisData xData,
            IChartAxisData yData, bool isRightSidePoint, bool isThumbnail)
        {
            // A missing axis on either side gives an empty list rather than partial points.
            if (yData == null || xData == null)
                return new List<IChartPoint>();

            // At most one point per curve model, in the order of _curveModels.
            return _curveModels
                .SelectMany(curveModel => CreatePoint(xData, yData, curveModel, isRightSidePoint, isThumbnail))
                .ToList();
        }

        /// <summary>
        /// An iterator that yields zero or one point, so SelectMany simply drops curves that have
        /// no value.
        /// </summary>
        private IEnumerable<IChartPoint> CreatePoint(IChartAxisData xColumn, IChartAxisData yColumn,
            PlotCurveModel curveModel, bool isRightSidePoint, bool isThumbnail)
        {
            var point = PointForCurve(curveModel, xColumn, yColumn);
            if (!point.HasValue)
                yield break;

            yield return new PlotPointViewModel(curveModel, point.Value, _colorByViewModel,
                IsPositiveOrNegativeControl(curveModel), isRightSidePoint, _model, LabelProvider(curveModel, isThumbnail), _curveTooltip);
        }

        /// <summary>
        /// Matches the variable injection by type in the order aba, common, dual; a dual injection
        /// answers through the sub-injection the provider names for the selected variable
        /// injection. Any other type, including null, throws ArgumentException, which ends the
        /// whole point-building pass.
        /// </summary>
        private bool IsPositiveOrNegativeControl(ICurveModel curve)
        {
            switch (_variableAndResponseInjectionProvider.VariableInjection(curve.Injections))
            {
                case IInjectionModelAba aba:
                    return aba.IsPositiveOrNegativeControlInject;
                case IInjectionModelCommon common:
                    return common.IsPositiveOrNegativeControlInject;
                case IInjectionModelDual dual:
                    return dual.SubInjectionData(_variableAndResponseInjectionProvider.NamedSubInjectionForSelectedVariableInjection).IsPositiveOrNegativeControlInject;
            }

            throw new ArgumentException("Variable injection type not supported.", nameof(curve));
        }
        
        /// <summary>
        /// Returns a function instead of a string so the label is computed only when the point asks
        /// for it; thumbnails always get an empty label.
        /// </summary>
        private Func<string> LabelProvider(PlotCurveModel curveModel, bool isThumbnail)
        {
            if (isThumbnail)
                return () => "";

            return () => PointDataLabel(curveModel);
        }

        /// <summary>
        /// Returns empty when no data label source is selected. In channel-by-channel mode the two
        /// curves' labels are joined with "; " unless both are empty; for example, "A" and "" give
        /// "A; ".
        /// </summary>
        public string PointDataLabel(PlotCurveModel curve)
        {
            var source = _model.DataLabels.SelectedDataLabel?.Source;
            if (source == null)
                return "";

            if (!curve.ChByChActive)
                return CurvePointSourceDisplayValues.DataLabelDisplayValue(curve, source);
            
            var pointLabel1 = CurvePointSourceDisplayValues.DataLabelDisplayValue(curve.FirstCurve, source);
            var pointLabel2 = CurvePointSourceDisplayValues.DataLabelDisplayValue(curve.SecondCurve, source);

            if (string.IsNullOrEmpty(pointLabel1) && string.IsNullOrEmpty(pointLabel2))
                return "";

            return pointLabel1 + "; " + pointLabel2;
        }

        /// <summary>
        /// x comes from the first curve and y from the second; for example, x 2.5 with y null
        /// returns null, so the curve is left off the chart.
        /// </summary>
        private static Point? PointForCurve(PlotCurveModel curveModel, IChartAxisData xColumn, IChartAxisData yColumn)
        {
            var xValue = xColumn.ValueFor(curveModel.FirstCurve);

            var yValue = yColumn.ValueFor(curveModel.SecondCurve);

            if (!xValue.HasValue || !yValue.HasValue)
                return null;

            return new Point(xValue.Value, yValue.Value);
        }        
    }
}
