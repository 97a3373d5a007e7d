/*
 * Turns plot curve models into chart points for the left and right y axes. The constructor
 * resolves the X, left Y and right Y columns once from the axis settings, using the model, the
 * curves and the selected curve groups. LeftPoints and RightPoints then map each curve to at most
 * one PlotPointViewModel and skip curves for which either axis gives no value. Each point gets the
 * color-by settings, a control flag read from the curve's variable injection, a lazy label and a
 * tooltip. The public constructors differ only in whether one tooltip serves both sides.
 */
using System;
using System.Collections;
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


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public class PlotChartData
    {
        private readonly PlotModel _model;
        private readonly IList<PlotCurveModel> _curveModels;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly AxisSettingsViewModel _axisSettings;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        private readonly ICurveTooltip _leftCurveTooltip;
        private readonly ICurveTooltip _rightCurveTooltip;

        public IChartAxisData LeftYColumn { get; }

        public IChartAxisData XColumn { get; }

        public IChartAxisData RightYColumn { get; }

        /// <summary>
        /// Right points are produced only when a right column was resolved and the axis settings
        /// ask for the right y column to be plotted.
        /// </summary>
        public bool IsRightPointsVisible => RightYColumn != null && _axisSettings.PlotRightYaxisColumn;

        /// <summary>
        /// Both public constructors chain here, so the axis columns are computed once and kept in
        /// get-only properties before the tooltip fields are set.
        /// </summary>
        private PlotChartData(PlotModel model, IList<PlotCurveModel> curveModels, IList<PlotCurveGroupModel> selectedCurveGroups, ColorByViewModel colorByViewModel, AxisSettingsViewModel axisSettings)
        {
            _model = model;
            _curveModels = curveModels;
            _colorByViewModel = colorByViewModel;
            _axisSettings = axisSettings;
            _variableAndResponseInjectionProvider = model.VariableAndResponseInjectionProvider;

            // Any of these columns may be null; a null column yields an empty point list.
            LeftYColumn = _axisSettings.LeftAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
            XColumn = _axisSettings.BottomAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
            RightYColumn = _axisSettings.RightAxisViewModel.ChartAxisData(model, curveModels, selectedCurveGroups);
        }

        /// <summary>
        /// The same tooltip instance is used for left and right points.
        /// </summary>
        public PlotChartData(PlotModel model, IList<PlotCurveModel> curveModels, IList<PlotCurveGroupModel> selectedCurveGroups, ColorByViewModel colorByViewModel, AxisSettingsViewModel axisSettings, ICurveTooltip curveTooltip)
            : this(model, curveModels, selectedCurveGroups, colorByViewModel, axisSettings)
        {
            _leftCurveTooltip = curveTooltip;
            _rightCurveTooltip = curveTooltip;
        }

        public PlotChartData(PlotModel model, IList<PlotCurveModel> curveModels, IList<PlotCurveGroupModel> selectedCurveGroups,
            ColorByViewModel colorByViewModel, AxisSettingsViewModel axisSettings,
            ICurveTooltip leftCurveTooltip, ICurveTooltip rightCurveTooltip)
          : this(model, curveModels, selectedCurveGroups, colorByViewModel, axisSettings)
        {
            _leftCurveTooltip = leftCurveTooltip;
            _rightCurveTooltip = rightCurveTooltip;
        }

        /// <summary>
        /// Left points have no visibility check of their own; they are empty only when the X or
        /// left Y column is null.
        /// </summary>
        public List<IChartPoint> LeftPoints(bool isThumbnail) => CreateCurveViewModelsAxisRangeModel(
              XColumn,
              LeftYColumn,
              false,
              isThumbnail,
              _leftCurveTooltip);

        public List<IChartPoint> RightPoints(bool isThumbnail)
        {
            if (!IsRightPointsVisible)
            {
                return new List<IChartPoint>();
            }
            return CreateCurveViewModelsAxisRangeModel(
            XColumn,
            RightYColumn,
            true,
            isThumbnail,
            _rightCurveTooltip);
        }

        /// <summary>
        /// Flattens the zero-or-one point of each curve into one list, in the order of
        /// _curveModels.
        /// </summary>
        private List<IChartPoint> CreateCurveViewModelsAxisRangeModel(IChartAxisData xData, IChartAxisData yData, bool isRightSidePoint, bool isThumbnail, ICurveTooltip curveTooltip)
        {
            if (yData == null || xData == null)
            {
                return new List<IChartPoint>();
            }

            return _curveModels
                .SelectMany(curveModel => CreatePoint(xData, yData, curveModel, isRightSidePoint, isThumbnail, curveTooltip))
                .ToList();
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until it is enumerated; the ToList call in the
        /// caller forces it straight away.
        /// </summary>
        private IEnumerable<IChartPoint> CreatePoint(
            IChartAxisData xColumn,
            IChartAxisData yColumn,
            PlotCurveModel curveModel,
            bool isRightSidePoint,
            bool isThumbnail,
            ICurveTooltip curveTooltip)
        {
            var point = PointForCurve(curveModel, xColumn, yColumn);
            if (!point.HasValue)
            {
                yield break;
            }

            yield return
                new PlotPointViewModel(
                    curveModel: curveModel,
                    point: point.Value,
                    colorByViewModel: _colorByViewModel,
                    isPositiveOrNegativeControl: IsPositiveOrNegativeControl(curveModel),
                    isRightSidePoint: isRightSidePoint,
                    plotModel: _model,
                    labelProvider: LabelProvider(curveModel, isThumbnail),
                    tooltip: curveTooltip);
        }

        /// <summary>
        /// Finds the injection that supplies the variable and reads its control flag by kind. Dual
        /// and poly injections read it from the sub-injection that the provider names for the
        /// selected variable injection. Inject-and-elute counts as a control when its analyte is a
        /// positive or negative control. Any other kind throws ArgumentException, which escapes
        /// from LeftPoints or RightPoints. The first matching case wins.
        /// </summary>
        private bool IsPositiveOrNegativeControl(ICurveModel curve)
        {
            IInjectionModel variableInjection = _variableAndResponseInjectionProvider.VariableInjection(curve.Injections);

            switch (variableInjection)
            {
                case IInjectionModelAba aba:
                    return aba.IsPositiveOrNegativeControlInject;
                case IInjectionModelCommon common:
                    return common.IsPositiveOrNegativeControlInject;
                case IInjectionModelDual dual:
                    return dual.SubInjectionData(_variableAndResponseInjectionProvider.NamedSubInjectionForSelectedVariableInjection).IsPositiveOrNegativeControlInject;
                case IInjectionModelPoly poly:
                    return poly.SubInjectionData(_variableAndResponseInjectionProvider.NamedSubInjectionForSelectedVariableInjection).IsPositiveOrNegativeControlInject;
                case IInjectionModelInjectAndElute ie:
                    return ie.AnalyteControlType == ControlDataModelType.PositiveControl ||
                           ie.AnalyteControlType == ControlDataModelType.NegativeControl;
                default:
                    throw new ArgumentException("Variable injection type not supported.", nameof(curve));
            }
        }

        /// <summary>
        /// Thumbnails always get an empty label. Otherwise the closure computes the label when the
        /// point asks for it, so it uses whichever data label is selected at that moment.
        /// </summary>
        private Func<string> LabelProvider(PlotCurveModel curveModel, bool isThumbnail)
        {
            if (isThumbnail)
            {
                return () => "";
            }

            return () => PointDataLabel(curveModel);
        }

        /// <summary>
        /// Returns an empty string when no data label is selected. When ChByChActive is set, the
        /// labels of both curves are joined with "; ", so "A" and "" give "A; " and two empty
        /// labels give "".
        /// </summary>
        public string PointDataLabel(PlotCurveModel curve)
        {
            var labelSource = _model.DataLabels.SelectedDataLabel?.Source;
            if (labelSource == null)
            {
                return "";
            }

            if (!curve.ChByChActive)
            {
                return CurvePointSourceDisplayValues.DataLabelDisplayValue(curve, labelSource);
            }

            var fc = CurvePointSourceDisplayValues.DataLabelDisplayValue(curve.FirstCurve, labelSource);
            var sc = CurvePointSourceDisplayValues.DataLabelDisplayValue(curve.SecondCurve, labelSource);
            if (string.IsNullOrEmpty(fc) && string.IsNullOrEmpty(sc))
            {
                return "";
            }

            return fc + "; " + sc;
        }

        /// <summary>
        /// X is read from FirstCurve and Y from SecondCurve. If either value is missing, null is
        /// returned and the curve gets no point.
        /// </summary>
        private static Point? PointForCurve(PlotCurveModel curveModel, IChartAxisData xColumn, IChartAxisData yColumn)
        {
            var x = xColumn.ValueFor(curveModel.FirstCurve);
            var y = yColumn.ValueFor(curveModel.SecondCurve);

            if (!x.HasValue || !y.HasValue)
            {
                return null;
            }
            return new Point(x.Value, y.Value);
        }
    }
}
