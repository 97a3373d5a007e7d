/*
 * Shows one solvent correction curve as a table row, along with its chart items: one view model
 * per data point, a sensorgram curve, and the fitted and extrapolation curves built by the nested
 * FittedCurve. Selection drives visibility. The Selected setter calls every action in
 * _selectionItems, which the constructor and each CreateSensorgramCurve call add to. Including or
 * excluding the whole curve restyles the points, the sensorgram and the fit, then notifies the
 * callback. Excluding points writes the flag to the model points, refits through the model curve,
 * rebuilds the fitted curve and raises change notifications for the count, Chi2 and Y0.
 * SolventCorretionFitCurve evaluates a fit function over a range and takes its Y bounds from the
 * two endpoints.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    /// <summary>
    /// Row view model that wraps a SolventCorrectionCurve and keeps the row's chart items styled to
    /// match the curve's inclusion and the row's selection. After Dispose the wrapped curve is
    /// null, so the members that read it must not be used.
    /// </summary>
    public class SolventCorrectionTableRow : PropertyChangedNotifier, ISolventCorrectionVisibilityCallback
    {
        private readonly SolventCorrectionModel _model;
        /// <summary>
        /// Told when the curve's inclusion changes, after all the restyling is done.
        /// </summary>
        private readonly ISolventCorrectionTableRowCallback _callback;
        private SolventCorrectionCurve _curve;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Visibility actions run with the new value whenever Selected changes. The first one shows
        /// or hides the fitted curve, and each CreateSensorgramCurve call adds another for the
        /// curve it built.
        /// </summary>
        private readonly List<Action<bool>> _selectionItems = new List<Action<bool>>();

        private FittedCurve _fittedCurve;
        /// <summary>
        /// Excluded flags of the fitted points, captured at the end of construction;
        /// HasPointExclusionChanges compares against this snapshot.
        /// </summary>
        private readonly List<bool> _initialPointExclusions;
        private bool _selected;
        private readonly SolidColorBrush _color;
        private bool _alignSensorgrams = true;
        private SensorgramType _curveType = SensorgramType.Ref;
        /// <summary>
        /// Report point keys that VisibleReportPoints draws. Deselecting the row replaces this with
        /// an empty list.
        /// </summary>
        private List<ReportPointDataModelKey> _reportPointKeys = new List<ReportPointDataModelKey>();

        public DefaultCurveViewModel SensorgramCurve { get; private set; }

        public bool CurveIncluded
        {
            get
            {
                return _curve.IsIncluded;
            }

            set
            {
                // Setting the value it already has does nothing, so there is no restyling and no
                // callback.
                if(_curve.IsIncluded == value)
                {
                    return;
                }
                _curve.IsIncluded = value;

                // Done before the points are restyled so the fitted and extrapolation curves take
                // the black or own colour from the new state.
                _fittedCurve.SetIncluded(value);

                foreach(SolventCorrectionDataPointViewModel scCurve in SolventCorrectionPointCurves)
                {
                    // Excluding a curve removes its points from the model's point selection.
                    // Including it leaves the selection unchanged.
                    if(!value)
                    {
                        _model.SelectedPoints.DeselectCurve(scCurve.DataPoint);
                    }
                    // CurveIncluded now reads the updated model value, so an excluded curve gets
                    // the excluded point colour while each point keeps its own exclusion shape.
                    scCurve.StyleCurve(CurveIncluded, Selected);
                }

                // PenForCurrentState and ShapeForCurrentState read the new inclusion. For example,
                // excluding gives a black plain line instead of the row colour with markers.
                SensorgramCurve.Color = PenForCurrentState();
                SensorgramCurve.Shape = ShapeForCurrentState();

                _callback.CurveIncludedChanged();

                RaisePropertyChanged(() => CurveIncluded);
            }
        }

        public int ExcludedPointCount
        {
            get
            {
                // Counts the exclusions on the model points, so the result always matches the
                // latest Include or Exclude without being stored here.
                return _curve.FittedCurve.Points.Count(p => p.Excluded);
            }
        }

        public bool HasPointExclusionChanges
        {
            get
            {
                // Compares element by element with the snapshot taken in the constructor.
                // Excluding a point and including it again reports no change; a different point
                // count reports a change.
                var excludedPoints = _curve.FittedCurve.Points.Select(p => p.Excluded);
                var anyChanges = !excludedPoints.SequenceEqual(_initialPointExclusions);
                return anyChanges;
            }
        }

        public int File { get { return _curve.RunNumber; } }

        public int Cycle { get { return _curve.CycleNumber; } }

        public int CurveName { get { return _curve.Channel; } }

        public string Chi2
        {
            get
            {
                // No value shows an empty cell. NaN shows "N/A". Any other value is formatted to
                // three significant digits.
                if (!_curve.Chi2.HasValue)
                {
                    return string.Empty;
                }
                if (double.IsNaN(_curve.Chi2.Value))
                {
                    return "N/A";
                }
                return Formatter.WithThreeSignificantDigits(_curve.Chi2.Value);
            }
        }

        public double? Chi2Double
        {
            get { return _curve.Chi2; }
        }

        public string Y0
        {
            get
            {
                if (!_curve.Y0.HasValue)
                {
                    return string.Empty;
                }
                // Formatted with one decimal; an empty string when there is no value.
                return Formatter.WithOneDecimal(_curve.Y0.Value); ;
            }
        }

        public double? Y0Double
        {
            get { return _curve.Y0; }
        }

        internal Guid RunId
        {
            get { return _curve.RunId; }
        }

        internal int Channel
        {
            get { return _curve.Channel; }
        }

        internal FlowCellType FlowCell
        {
            get { return _curve.FlowCell; }
        }

        public string FlowCellToDisplay
        {
            get
            {
                return FlowCell.ToDisplayName();
            }
        }

        public string Temperature
        {
            get
            {
                if (!_curve.Temperature.HasValue)
                {
                    return "";
                }
                return Formatter.WithOneDecimal(_curve.Temperature.Value);
            }
        }

        public float? TemperatureFloat
        {
            get { return _curve.Temperature; }
        }

        public string ImmobilizedLigand
        {
            get { return _curve.ImmobilizedLigand; }
        }

        public string ImmobilizedLevel
        {
            get
            {
                if(!_curve.ImmobilizedLevel.HasValue)
                {
                    return "";
                }
                return Formatter.WithOneDecimal(_curve.ImmobilizedLevel.Value);
            }
        }

        public double? ImmobilizedLevelDouble
        {
            get { return _curve.ImmobilizedLevel; }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                if(_selected == value)
                {
                    return;
                }
                _selected = value;

                // Runs the visibility actions first, so the fitted curve and every sensorgram
                // curve built so far follow the new selection.
                _selectionItems.ForEach(i => i(value));

                foreach(var correctionCurve in SolventCorrectionPointCurves)
                {
                    // Points are shown only while the row is selected, and can be picked only
                    // while it is also included.
                    correctionCurve.StyleCurve(CurveIncluded, Selected);
                }

                // A deselected row drops its report point keys, so VisibleReportPoints yields
                // nothing until new keys are set.
                if(!_selected)
                {
                    SetSelectedReportPoints(new List<ReportPointDataModelKey>());
                }
                SensorgramCurve.Visible = _selected;
            }
        }

        internal List<SolventCorrectionDataPointViewModel> SolventCorrectionPointCurves { get; private set; }

        public bool IsEditable
        {
            get
            {
                return !_model.SolventCorrectionPerformed;
            }
        }

        public bool AlignSensorgrams
        {
            get
            {
                return _alignSensorgrams;
            }

            // There is no equality check: every assignment rebuilds the sensorgram curve, even if
            // the value is unchanged.
            set
            {
                _alignSensorgrams = value;
                UpdateSensorgramCurves();
                RaisePropertyChanged(() => AlignSensorgrams);
            }
        }

        public SensorgramType CurveType
        {
            get
            {
                return _curveType;
            }

            // Rebuilds the sensorgram for the new sensorgram type. VisibleReportPoints also reads
            // this value on each enumeration.
            set
            {
                _curveType = value;
                UpdateSensorgramCurves();
            }
        }

        public SolventCorrectionTableRow(SolventCorrectionModel model, SolventCorrectionCurve curve, ChartColor chartColor, IDialogService dialogService, ISolventCorrectionTableRowCallback callback)
        {
            // Only model is checked here. Every other member dereferences curve, and the fitted
            // curve is built from it.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
            _curve = curve;
            _dialogService = dialogService;
            _callback = callback;
            _color = ChartColors.GetBrushFromColor(chartColor);

            // The point curves are created first. Their styling reads CurveIncluded and Selected,
            // which only need _curve and the field default.
            SolventCorrectionPointCurves = CreateSolventCorrectionPointCurves();
            SensorgramCurve = CreateSensorgramCurve();
            _fittedCurve = new FittedCurve(curve, _color, model.ExtrapolationRange, this);
            // Registered after _fittedCurve exists, because the action dereferences it.
            _selectionItems.Add(selected => { _fittedCurve.Visible = selected; });
            Selected = false;

            // Taken once the row is fully built, and never refreshed.
            _initialPointExclusions = _curve.FittedCurve.Points.Select(p => p.Excluded).ToList();
        }

        internal void DeselectAllAndUpdate()
        {
            // Clears the report points, then rebuilds the sensorgram so it reflects the current
            // type and alignment.
            SetSelectedReportPoints(Enumerable.Empty<ReportPointDataModelKey>());
            UpdateSensorgramCurves();
        }

        public void UpdateSensorgramCurves()
        {
            SensorgramCurve = CreateSensorgramCurve();
        }

        public void UpdateSolventCurves()
        {
            // Replaces the list with new view models styled for the current inclusion and
            // selection. Any view models handed out earlier stay as they were.
            SolventCorrectionPointCurves = CreateSolventCorrectionPointCurves();
        }

        public void UpdateExtrapolation()
        {
            // Only stores the range. The extrapolation curve picks it up the next time
            // FittedCurves is enumerated.
            _fittedCurve.SetExtrapolation(_model.ExtrapolationRange);
        }

        public void SetSelectedReportPoints(IEnumerable<ReportPointDataModelKey> reportPointKeys)
        {
            // Copies the keys into a list, so later changes to the caller's sequence do not reach
            // this row.
            _reportPointKeys = reportPointKeys.ToList();
        }

        public bool ChannelVisibility
        {
            get
            {
                return _model.AnyChannelVariationInSolventCorrectionCurves();
            }
        }

        public bool FlowCellVisibility
        {
            get
            {
                return _model.AnyFlowCellVariationInSolventCorrectionCurves();
            }
        }

        public bool RunVisibility
        {
            get
            {
                return _model.AnyRunVariationInSolventCorrectionCurves();
            }
        }

        /// <summary>
        /// Lazy iterator that reads _reportPointKeys, _curveType and _alignSensorgrams when it is
        /// enumerated, not when it is called. Each shown point is drawn with the silver brush.
        /// </summary>
        public IEnumerable<IChartReportPoint> VisibleReportPoints()
        {
            var reportPointCurveColorBrush = ChartColors.GetBrushFromColor(ChartColor.Silver);
            foreach (var reportPointKey in _reportPointKeys)
            {
                var reportPoint = _curve.FindReportPoint(_curveType, reportPointKey);
                // Keys whose report point has no absolute response are skipped without any output.
                if (reportPoint.AbsoluteResponse.HasValue)
                {
                    var xyValues = _curve.SensorgramXyValues(_curveType, _alignSensorgrams);

                    var alignment = _curve.FindXAlignment(_curveType, _alignSensorgrams);
                    // The report time is shifted by the same X alignment used for the sensorgram
                    // values, so the marker lines up with the drawn curve whether or not alignment
                    // is on.
                    var location = xyValues.CalculateReportPointLocation((float)reportPoint.Time + alignment, reportPoint.Window);
                    yield return new SensorgramReportPoint(reportPoint, "RU", location, true, reportPoint.ReportPointDataModelKey.Name, reportPointCurveColorBrush, true);
                }
            }
        }

        public bool IsSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            return _curve.IsSolventCorrectionReportPointDefinitionOK(timeBeforeStop, window);
        }

        public bool IsBaselineSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            return _curve.IsBaselineSolventCorrectionReportPointDefinitionOK(timeBeforeStop, window);
        }

        private List<SolventCorrectionDataPointViewModel> CreateSolventCorrectionPointCurves()
        {
            var result = new List<SolventCorrectionDataPointViewModel>();
            foreach (var point in _curve.FittedCurve.Points)
            {
                var scCurve = new SolventCorrectionDataPointViewModel(point, _curve, _color, this);
                scCurve.StyleCurve(CurveIncluded, Selected);
                result.Add(scCurve);
            }
            return result;
        }

        public IEnumerable<SolventCorrectionDataPointViewModel> PointsFromSelection(List<IChartPoint> selection)
        {
            // Keeps only the point view models that appear in the chart's selection, matched with
            // List.Contains.
            return SolventCorrectionPointCurves.Where(selection.Contains);
        }

        public void Include(IEnumerable<SolventCorrectionDataPointViewModel> points)
        {
            // Including points has no minimum-count check; only excluding does.
            SetExcluded(points, false);
        }

        public void Exclude(IEnumerable<SolventCorrectionDataPointViewModel> pointsToExclude)
        {
            var pointsList = pointsToExclude.ToList();
            var modelPoints = pointsList.Select(p => p.DataPoint).ToList();
            // Counts the points still included once the requested ones are also excluded. For
            // example, with 5 points, 1 already excluded and 2 requested, 5 - 3 = 2, which is
            // below the minimum of 3.
            var isOk = _curve.FittedCurve.Points.Count - _curve.FittedCurve.Points.Count(p => p.Excluded || modelPoints.Contains(p)) >= 3;
            if (!isOk)
            {
                // If the user cancels, nothing is changed. If the user confirms, the whole curve
                // is excluded first and then the requested points are still marked excluded.
                if (!AskUserToExcludeCurve())
                {
                    return;
                }
                CurveIncluded = false;
            }
            SetExcluded(pointsList, true);
        }

        private bool AskUserToExcludeCurve()
        {
            // Cancel is the button flagged true in its definition; only the Exclude answer (Yes)
            // returns true.
            var answer = _dialogService.ShowMessageBox(
                "A solvent correction curve must have at least three included points.",
                new[]
                    {
                        new DialogCommandButtonViewModel("_Exclude whole curve", DialogResponse.Yes, false, false),
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.No, true, false)
                    },
                DialogImage.Warning);

            return answer == DialogResponse.Yes;
        }

        private void SetExcluded(IEnumerable<SolventCorrectionDataPointViewModel> points, bool excluded)
        {
            foreach (var point in points)
            {
                point.DataPoint.Excluded = excluded;
                point.StyleCurve(CurveIncluded, Selected);
            }
            // The refit happens after all flags are written, so it runs once per call rather than
            // once per point.
            _curve.FittedCurve.RecalculateFitting();
            UpdateFittedCurve();
        }

        public void RecreateCurves()
        {
            _curve.RecreateFittedCurve();
        }

        public void UpdateFittedCurve()
        {
            // Rebuilds the fitted curve, then raises change notifications for the values a refit
            // can alter.
            _fittedCurve.FittingChanged();
            RaisePropertyChanged(() => ExcludedPointCount);
            RaisePropertyChanged(() => Chi2);
            RaisePropertyChanged(() => Y0);
        }

        private DefaultCurveViewModel CreateSensorgramCurve()
        {
            // The tooltip is a delegate, so it is built from the curve's current state each time
            // it is requested.
            var sensorgramCurve = new DefaultCurveViewModel(false, () => SolventCorrectionTooltipBuilder.SensorgramCurveToolTip(_curve, this))
            {
                Points = _curve.SensorgramPoints(_curveType, _alignSensorgrams),
                Color = PenForCurrentState(),
                Shape = ShapeForCurrentState(),
                Visible = _selected
            };
            // Each rebuild adds one more action, so this curve keeps following the row's selection
            // after it has been replaced.
            _selectionItems.Add(selected => { sensorgramCurve.Visible = selected; });
            return sensorgramCurve;
        }

        /// <summary>
        /// An excluded curve is drawn in black; an included one uses the row's own colour.
        /// </summary>
        private SolidColorBrush PenForCurrentState()
        {
            if (!CurveIncluded)
            {
                return ChartColors.GetBrushFromColor(ChartColor.Black);
            }
            return _color;
        }

        private ChartCurveShape ShapeForCurrentState()
        {
            if (!CurveIncluded)
            {
                return ChartCurveShape.Line;
            }
            return ChartCurveShape.LineWithMarker;
        }

        public void Dispose()
        {
            _curve = null;
            // Clears the actions so a later selection change cannot reach the fitted or sensorgram
            // curves.
            _selectionItems.Clear();
            _fittedCurve.Dispose();
            _fittedCurve = null;
        }

        public ReportPointDataModel FirstBaseline(SensorgramType sensorgramType)
        {
            return _curve.FirstBaseline(sensorgramType);
        }

        public IEnumerable<ICalculatedCurve> FittedCurves()
        {
            // Each enumeration creates new curve objects; see FittedCurve.Curves.
            return _fittedCurve.Curves();
        }

        /// <summary>
        /// Holds the chart curves for the row's fit: the fit over the data points, plus an optional
        /// extension over a wider range. It keeps visibility and inclusion so that curves created
        /// later get the right style.
        /// </summary>
        private class FittedCurve
        {
            private SolventCorrectionCurve _scCurve;
            private readonly SolidColorBrush _color;
            private bool _visible;
            private SolventCorretionFitCurve _fittedCurve;
            private SolventCorretionFitCurve _extrapolationCurve;
            private SolventCorrectionTableRow _row;
            private int _extrapolationRange;
            private bool _included;

            /// <summary>
            /// Setter only. It requires _fittedCurve to exist, which the constructor guarantees by
            /// building it straight away.
            /// </summary>
            public bool Visible
            {
                set
                {
                    if(_visible == value)
                    {
                        return;
                    }
                    _visible = value;
                    // The extrapolation curve exists only after Curves has been enumerated with a
                    // range above zero.
                    if (_extrapolationCurve != null)
                    {
                        _extrapolationCurve.Visible = _visible;
                    }
                    _fittedCurve.Visible = _visible;
                }
            }

            public FittedCurve(SolventCorrectionCurve scCurve, SolidColorBrush color, int extrapolationRange, SolventCorrectionTableRow row)
            {
                _scCurve = scCurve;
                _color = color;
                _extrapolationRange = extrapolationRange;
                _included = scCurve.IsIncluded;
                _row = row;
                CreateFittedCurve();
            }

            public void FittingChanged()
            {
                // Replaces the fitted curve so it uses the refitted function. The extrapolation
                // curve is rebuilt only on the next Curves enumeration.
                CreateFittedCurve();
                SetExtrapolation(_extrapolationRange);
            }

            public void SetIncluded(bool value)
            {
                _included = value;
                StyleCurves();
            }

            private void StyleCurves()
            {
                var curveColor = CurveColor();
                _fittedCurve.Color = curveColor;
                // An excluded fit is drawn as a plain line in black; an included one has markers
                // and the row colour.
                _fittedCurve.Shape = _included ? ChartCurveShape.LineWithMarker : ChartCurveShape.Line;
                if (_extrapolationCurve != null)
                {
                    _extrapolationCurve.Color = curveColor;
                    _extrapolationCurve.Shape = ChartCurveShape.Line;
                    // The extension shows only while the curve is both visible and included,
                    // unlike the fitted curve, which follows visibility alone.
                    _extrapolationCurve.Visible = _visible && _included;
                }
            }

            private SolidColorBrush CurveColor()
            {
                if (!_included)
                {
                    return ChartColors.GetBrushFromColor(ChartColor.Black);
                }
                return _color;
            }

            public void SetExtrapolation(int extrapolationRange)
            {
                _extrapolationRange = extrapolationRange;
            }

            private ICalculatedCurve CreateFittedCurve()
            {
                // PointRange is given 0 here and the extrapolation range for the extension, so
                // both curves use the same fit function over different X ranges.
                var xRange = _scCurve.FittedCurve.PointRange(0);

                var result = new SolventCorretionFitCurve(xRange, _scCurve.FittedCurve.FitFunction())
                {
                    Tooltip = SolventCorrectionTooltipBuilder.FittedCurveToolTip(_scCurve, _row),
                    Color = CurveColor(),
                    Shape = ChartCurveShape.LineWithMarker,
                    Visible = _visible
                };

                _fittedCurve = result;
                return result;
            }

            private ICalculatedCurve CreateExtrapolationCurve()
            {
                var xRange = _scCurve.FittedCurve.PointRange(_extrapolationRange);

                var result = new SolventCorretionFitCurve(xRange, _scCurve.FittedCurve.FitFunction())
                {
                    Tooltip = _scCurve.CurveName,
                    Color = CurveColor(),
                    Shape = ChartCurveShape.Line,
                    Visible = _visible && _included
                };

                _extrapolationCurve = result;
                return result;
            }

            public void Dispose()
            {
                _extrapolationCurve = null;
                _scCurve = null;
            }

            public IEnumerable<ICalculatedCurve> Curves()
            {
                // Always yields a freshly built fitted curve, which replaces _fittedCurve, and
                // then an extension only when the range is above zero. Style and visibility
                // changes later apply to the most recently created pair.
                yield return CreateFittedCurve();
                if(_extrapolationRange > 0)
                {
                    yield return CreateExtrapolationCurve();
                }
            }
        }
    }

    /// <summary>
    /// Chart point for one fitted data point. Its look comes only from StyleCurve, given the row's
    /// inclusion and selection.
    /// </summary>
    public class SolventCorrectionDataPointViewModel : PropertyChangedNotifier, IChartPoint
    {
        private readonly SolventCorrectionCurve _curve;
        private readonly SolidColorBrush _curveColor;

        private bool _isSelectable;
        private bool _visible;
        private ChartPointShape _shape;
        private Brush _color;

        public SolventCorrectionTableRow Row { get; private set; }

        public SolventCorrectionDataPoint DataPoint { get; }

        public IChartLabel Label { get; } = NoLabel.NoLabelInstance;

        public string Tooltip
        {
            get
            {
                // Built again on every read, so it reflects the point's current exclusion and fit.
                return SolventCorrectionTooltipBuilder.SolventCorrectionDataPointToolTip(_curve, DataPoint, Row);
            }
        }

        public System.Windows.Point Point
        {
            get
            {
                return DataPoint.Point;
            }
        }

        public bool IsSelectable
        {
            get
            {
                return _isSelectable;
            }

            set
            {
                SetAndRaise(value, () => IsSelectable, ref _isSelectable);
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                SetAndRaise(value, () => Visible, ref _visible);
            }
        }

        public ChartPointShape Shape
        {
            get
            {
                return _shape;
            }

            set
            {
                SetAndRaise(value, () => Shape, ref _shape);
            }
        }

        public Brush Color
        {
            get
            {
                return _color;
            }

            private set
            {
                SetAndRaise(value, () => Color, ref _color);
            }
        }

        public SolventCorrectionDataPointViewModel(SolventCorrectionDataPoint dataPoint, SolventCorrectionCurve curve, SolidColorBrush curveColor, SolventCorrectionTableRow row)
        {
            _curve = curve;
            _curveColor = curveColor;

            DataPoint = dataPoint;
            Row = row;
        }

        public void StyleCurve(bool rowIncluded, bool rowSelected)
        {
            // For example, with the row included and the point excluded, the colour is the
            // excluded colour and the shape is PlotPointExcluded. With the row excluded and the
            // point included, the colour is the excluded colour but the shape stays PlotPoint.
            bool pointsEnabled = rowIncluded && !DataPoint.Excluded;
            Color = pointsEnabled ? _curveColor : ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
            Shape = DataPoint.Excluded ? ChartPointShape.PlotPointExcluded : ChartPointShape.PlotPoint;
            Visible = rowSelected;
            // The non-short-circuit & gives the same result as && here, because both operands are
            // plain bools.
            IsSelectable = rowIncluded & rowSelected;
        }
    }

    /// <summary>
    /// Chart curve drawn by evaluating a fit function over a fixed X range. Colour, visibility and
    /// shape are set by FittedCurve.
    /// </summary>
    class SolventCorretionFitCurve : PropertyChangedNotifier, ICalculatedCurve
    {
        private readonly DoubleRange _range;
        private readonly Func<double[], double[]> _curveFunction;
        private Brush _color;
        private bool _visible;
        private ChartCurveShape _shape;

        public string Tooltip { get; set; }

        public bool AffectsAutoScale
        {
            get
            {
                // Mirrors Visible, so a hidden curve reports that it does not affect auto scale.
                return Visible;
            }
        }

        public Brush Color
        {
            get
            {
                return _color;
            }

            set
            {
                SetAndRaise(value, () => Color, ref _color);
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                SetAndRaise(value, () => Visible, ref _visible);
            }
        }

        public ChartCurveShape Shape
        {
            get
            {
                return _shape;
            }

            set
            {
                SetAndRaise(value, () => Shape, ref _shape);
            }
        }

        public SolventCorretionFitCurve(DoubleRange range, Func<double[], double[]> curveFunction)
        {
            _range = range;
            _curveFunction = curveFunction;
        }

        public CurveDataBounds CurveDataBounds
        {
            get
            {
                // X bounds are the range ends. The Y bounds come from the function's values at
                // those two ends only. For example, over the range 0 to 10 with values 2 and -3,
                // the bounds are (0, -3, 10, 2).
                return new CurveDataBounds(_range.Min, MinY(), _range.Max, MaxY());
            }
        }

        private double MinY()
        {
            // MinY and MaxY each evaluate the function at both endpoints separately.
            return CalculateYValues(new[] { _range.Min, _range.Max }).Min();
        }

        private double MaxY()
        {
            return CalculateYValues(new[] { _range.Min, _range.Max }).Max();
        }

        public double[] CalculateYValues(double[] xValues)
        {
            // The X values are passed straight to the fit function, and its array is returned as
            // it is.
            return _curveFunction(xValues);
        }
    }
}
