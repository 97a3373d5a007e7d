/*
 * Builds and maintains the run chart for sensorgram curves. It turns curve models into curve view
 * models on the left axis, along with dip-warning overlays, injection segments and markers,
 * report-point markers, a legend and cycle-event ticks, and it sizes the left and bottom axes. A
 * full rebuild goes through UpdateCurves: the chart model is refreshed first, then the left axis
 * is rebuilt, the axes are loaded from the model, auto-scaled, and the rulers are refreshed.
 * During a run, IncrementalUpdateDuringRun reuses the existing view models and lets the chart
 * model decide on scale changes, and NewCycleStartedDuringRun resets to a fixed preparation range.
 * ZoomLock is shared state that all of these scaling paths respect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Control.ApplicationManagement.ControlChart;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.Chart.Enums;
using Solrato.Platform20.Control.Chart.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using AxisData = Solrato.Platform20.Control.Chart.ViewModels.AxisData;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class RunChartViewModel : ControlChartViewModel
    {
        /// <summary>
        /// Percentage of the X span that AutoScale leaves free to the left of the first data point.
        /// For X data from 0 to 500, the margin is 500 * 2 / 100 = 10, so the bottom axis starts at
        /// -10.
        /// </summary>
        private const double LeftCurveMarginInPercent = 2.0;

        /// <summary>
        /// Source of the left curves, the axis models, the auto-scale bounds and the in-run scale
        /// adjustments. The same instance is also handed to the "Export Curves..." command.
        /// </summary>
        private readonly RunChartModel _chartModel;
        private readonly ChartAxisViewModel _leftScaleAxis;
        private readonly ChartAxisViewModel _bottomScaleAxis;
        /// <summary>
        /// New dip-warning overlays read this field when they are created, while the IsServiceMode
        /// setter recolors the overlays that already exist.
        /// </summary>
        private bool _isServiceMode;
        private bool _insideAlignmentTextbox;
        private bool _insideResponseTextbox;
        private bool _mouseOver;
        private string _rulerName;
        private bool _zoomLock;
        private bool _isAnythingSelected;

        /// <summary>
        /// Setting this recolors every dip-warning overlay already on the left and right axes, so a
        /// mode change does not wait for the next curve update.
        /// </summary>
        public bool IsServiceMode
        {
            get => _isServiceMode;
            set
            {
                _isServiceMode = value;
                UpdateDipWarningCurves(value);
            }
        }
        
        /// <summary>
        /// Hover flags for the ruler textboxes, set by the mouse enter and leave commands. After an
        /// enter with a known ruler name, at most one of the two flags is true.
        /// </summary>
        public bool InsideAlignmentTextbox
        {
            get => _insideAlignmentTextbox;
            set => SetAndRaise(value, () => InsideAlignmentTextbox, ref _insideAlignmentTextbox);
        }

        public bool InsideResponseTextbox
        {
            get => _insideResponseTextbox;
            set => SetAndRaise(value, () => InsideResponseTextbox, ref _insideResponseTextbox);
        }

        public bool MouseOver
        {
            get => _mouseOver;
            set => SetAndRaise(value, () => MouseOver, ref _mouseOver);
        }

        public string RulerName
        {
            get => _rulerName;
            set => SetAndRaise(value, () => RulerName, ref _rulerName);
        }

                                   
        /// <summary>
        /// Flat list of the curve view models from the last full rebuild. UpdateCurves clears it
        /// and UpdateCurvesForAxis refills it, while incremental updates leave it unchanged.
        /// </summary>
        public List<CurveViewModel> CurveViewModels { get; }
        /// <summary>
        /// Chooses how AutoScale uses the chart model's scale bounds. When true, both X and Y come
        /// from the model; otherwise only Y comes from the model and X follows the data.
        /// </summary>
        public bool IsRunningCycle { get; set; }
        public ICurveAlignment CurveAlignment { get; set; }
        public ISegmentColorProvider ColorProvider { get; }

        /// <summary>
        /// The field is set before branching so that AutoScale, which checks ZoomLock, sees the new
        /// false value and moves the axes rather than only resetting their zoom-out limits. Setting
        /// true freezes the current scale on the left and bottom axes.
        /// </summary>
        public bool ZoomLock
        {
            get => _zoomLock;
            set
            {
                SetAndRaise(value, () => ZoomLock, ref _zoomLock);
                if (value)
                {
                    _leftScaleAxis.LockCurrentScale();
                    _bottomScaleAxis.LockCurrentScale();
                }
                else
                {
                    AutoScale();
                }
            }
        }
        public DelegateCommand<ChartRulerTextboxNames?> MouseEnterAlignmentRulerTextboxCommand { get; }        
        public DelegateCommand<ChartRulerTextboxNames?> MouseEnterResponseRulerTextboxCommand { get; }
        public DelegateCommand MouseLeftRulerTextboxCommand { get; }
        public ICommand ZoomOutCommand { get; }
        public ICommand DeselectAllCommand { get; }        
        public bool IsAnythingSelected
        {
            get => _isAnythingSelected;
            set => SetAndRaise(value, () => IsAnythingSelected, ref _isAnythingSelected);
        }
        public ClipboardActions ChartClipboard { get; }

        public List<MenuItemViewModel> ChartMenuItems { get; }

        /// <summary>
        /// Only colorProvider is checked for null. The left axis allows fractional ticks, the
        /// bottom axis shows integer ticks only, and the right axis exists but is hidden. The
        /// context menu offers copy, save-as and curve export.
        /// </summary>
        public RunChartViewModel(RunChartModel model, ICurveAlignment curveAlignment, IChartRulerCallback callback, ISegmentColorProvider colorProvider) : base(callback)
        {
            CurveViewModels = new List<CurveViewModel>();
            ChartClipboard = new ClipboardActions();
            _chartModel = model;
            CurveAlignment = curveAlignment;
            ColorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));

            _leftScaleAxis = new ChartAxisViewModel(integersOnly: false) {Visible = true};
            LeftAxis = _leftScaleAxis;
            _bottomScaleAxis = new ChartAxisViewModel(integersOnly: true) {Visible = true };
            BottomAxis = _bottomScaleAxis;
            RightAxis = new ChartAxisViewModel(integersOnly: false) {Visible = false};
            Legend = new ControlChartLegendViewModel
            {
                Orientation = Orientation.Vertical,
                Position = ChartLegendPosition.Right,
                Items = new List<ILegendItem>()
            };

            ChartMenuItems = new List<MenuItemViewModel>()
            {
                new MenuItemViewModel()
                {
                    Header = "Copy Graph",
                    Command = new DelegateCommand(() => ChartClipboard.CopyToClipboard())
                },
                new MenuItemViewModel()
                {
                    Header = "Save as...",
                    Command = new DelegateCommand(() => ChartClipboard.SaveToFile())
                },
                new MenuItemViewModel()
                {
                    Header = "Export Curves...",
                    Command = new SaveToFileCommand(new RunChartExport(model))
                }
            };

            ZoomOutCommand = new DelegateCommand(ZoomOutToMax);
            // Deselection replaces the left axis selection with a new empty list rather than
            // clearing the existing one.
            DeselectAllCommand = new DelegateCommand(() => LeftAxisData.SelectedCurves = new List<IXyCurve>());
            MouseEnterAlignmentRulerTextboxCommand =
                new DelegateCommand<ChartRulerTextboxNames?>(OnMouseEnterTextbox);
            MouseEnterResponseRulerTextboxCommand =
                new DelegateCommand<ChartRulerTextboxNames?>(OnMouseEnterTextbox);
            MouseLeftRulerTextboxCommand = new DelegateCommand(OnMouseLeftTextbox);
        }

        /// <summary>
        /// Leaving either ruler textbox resets both hover flags, the ruler name and MouseOver
        /// together.
        /// </summary>
        private void OnMouseLeftTextbox()
        {
            InsideAlignmentTextbox = false;
            InsideResponseTextbox = false;
            RulerName = string.Empty;
            MouseOver = false;
        }

        /// <summary>
        /// For a null or unrecognised name, only MouseOver is set, and the flags and RulerName keep
        /// their previous values.
        /// </summary>
        private void OnMouseEnterTextbox(ChartRulerTextboxNames? textboxName)
        {
            if (textboxName == ChartRulerTextboxNames.AlignmentRuler)
            {
                InsideAlignmentTextbox = true;
                InsideResponseTextbox = false;
                RulerName = ChartRulerTextboxNames.AlignmentRuler.ToString();
            }
            else if (textboxName == ChartRulerTextboxNames.ResponseRuler)
            {
                InsideAlignmentTextbox = false;
                InsideResponseTextbox = true;
                RulerName = ChartRulerTextboxNames.ResponseRuler.ToString();
            }
            MouseOver = true;
        }

        /// <summary>
        /// Bad-curve segments from both axes are copied into one list. Only the entries that are
        /// dip-warning view models get the new color scheme; any other segment types are skipped.
        /// </summary>
        private void UpdateDipWarningCurves(bool isServiceMode)
        {
            var allCurves = new List<IXyCurve>(LeftAxisData.BadCurveSegments);
            allCurves.AddRange(RightAxisData.BadCurveSegments);
            foreach (var curve in allCurves)
            {
                if (curve is DipWarningsCurveViewModel dip)
                {
                    dip.SetColorScheme(isServiceMode);
                }
            }
        }

        /// <summary>
        /// Each injection marker is shifted down by the same Y offset the alignment applies to the
        /// curve, so it stays on the drawn line. With an offset of 50, a marker at (120, 300) is
        /// placed at (120, 250).
        /// </summary>
        private IEnumerable<IChartPoint> CreateInjectionMarkers(CurveModel curveModel, ICurveAlignment curveAlignment)
        {
            var offsetY = curveAlignment.YOffset(curveModel.CurveValues);
            var marks = new List<IChartPoint>();
            foreach (var mk in curveModel.Injections.Markers)
            {
                var p = mk.Location;
                p.Offset(0, -offsetY);
                marks.Add(new InjectionMarkerViewModel { Point = p, Tooltip = mk.Description });
            }
            return marks;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is computed until the caller enumerates it, which
        /// AddRange does immediately. A report point whose location cannot be computed yields no
        /// marker. A missing relative response is shown as "N/A".
        /// </summary>
        private static IEnumerable<IChartReportPoint> CreateReportPointMarkers(XyValues values, AxisModel yAxis, IEnumerable<ReportPoint> reportPoints)
        {
            foreach (var rp in reportPoints)
            {
                var location = values.CalculateReportPointLocation((float)rp.Time, rp.Window);

                var tooltip = string.Format(CultureInfo.CurrentCulture,
                    "Name: {0}\nAbsolute response: {1:0.0} ({2})\nRelative response: {3} ({4})",
                    rp.Name, rp.AbsoluteResponse, 
                    yAxis.Unit, rp.RelativeResponse?.ToString("0.0", NumberFormatInfo.CurrentInfo) ?? "N/A", yAxis.Unit);

                if (location == null)
                {
                    continue;
                }
                
                yield return new ReportPointMarkerViewModel()
                {
                    StartPoint = location.LeftPoint.ToPoint(),
                    CenterPoint = location.CenterPoint.ToPoint(),
                    EndPoint = location.RightPoint.ToPoint(),
                    Label = rp.Name,
                    Tooltip = tooltip
                };
            }
        }

        /// <summary>
        /// Rebuilds everything drawn on one axis from scratch and replaces the axis lists as a
        /// whole. Existing view models found in axis.Curves are handed to the provider first so
        /// GetOrCreateViewModel can reuse them. SectionMarkers and Legend.Items are chart-wide, so
        /// they reflect only the curves passed in the latest call.
        /// </summary>
        private void UpdateCurvesForAxis(IEnumerable<CurveModel> curves, AxisData axis, ICurveAlignment alignment,
            bool showInjectionMarkers,
            bool showReportPoints,
            bool isSeries8InstrumentType)
        {
            var viewModelProvider = new CurveViewModelProvider();
            var viewModels = new List<IXyCurve>();
            var dipWarnings = new List<IXyCurve>();
            var markers = new List<IChartPoint>();
            var reportPointMarkers = new List<IChartReportPoint>();
            List<IChartSectionMarker> injectSegments = new List<IChartSectionMarker>();
            List<ILegendItem> legend = new List<ILegendItem>();

            viewModelProvider.InitializeFromChart(axis.Curves);

            // Every curve gets a legend entry and a view model, even an empty one. Overlays and
            // markers are only built for curves that have values.
            foreach (var curveModel in SortCurves(curves))
            {
                // Only sensorgram curves are aligned, and every other curve is drawn with no
                // offset.
                ICurveAlignment curveAlignment = curveModel.IsSensorgram ? alignment : new NoAlignment();
                legend.Add(new LegendItem(curveModel.Name, curveModel.ChartColor));
                var viewModel = viewModelProvider.GetOrCreateViewModel(curveModel, curveAlignment);
                CurveViewModels.Add(viewModel);
                viewModel.AdaptVisibility();
                viewModels.Add(viewModel);

                var valuesModel = curveModel.CurveValues;
                if (!valuesModel.IsEmpty)
                {

                    var dipValues = curveModel.DipWarningCurveValues;
                    if (dipValues != null)
                    {
                        // The dip-warning values get the same Y offset as their curve so the
                        // overlay lines up with the aligned trace.
                        var yOffset = curveAlignment.YOffset(curveModel.CurveValues);
                        dipValues.UpdateYOffset(yOffset);
                        dipWarnings.Add(new DipWarningsCurveViewModel(dipValues, curveModel.Tooltip, curveAlignment, _isServiceMode));
                    }
                    
                    if (showInjectionMarkers)
                    {
                        // The color provider receives the curve and the full segment list as well
                        // as the segment, so a segment's color can depend on its neighbours.
                        injectSegments.AddRange(curveModel.Injections.InjectSegments.Select(s => 
                            new InjectionSectionMarker(s.StartTime, s.StopTime, s.InjectType, ColorProvider.GetSegmentColor(curveModel, s, curveModel.Injections.InjectSegments), s.InjectSegmentPartModels, s.ConcentrationUnitType, s.DilutionFactor, isSeries8InstrumentType)));
                        markers.AddRange(CreateInjectionMarkers(curveModel, curveAlignment));
                    }

                    if (showReportPoints)
                    {
                        reportPointMarkers.AddRange(CreateReportPointMarkers(curveModel.CurveValues.ToXyValues(curveAlignment), curveModel.AxisY, curveModel.ReportPoints));
                    }
                }
            }
            axis.Curves = viewModels;
            axis.BadCurveSegments = dipWarnings;
            axis.InjectMarkers = markers;
            axis.ReportPointMarkers = reportPointMarkers;
            SectionMarkers = injectSegments;
            Legend.Items = legend;

        }

        /// <summary>
        /// The input is materialised once so it is not enumerated twice. Curves are ordered by name
        /// only when at least one curve's spot has more than one flow channel; otherwise the input
        /// order is kept.
        /// </summary>
        private static IEnumerable<CurveModel> SortCurves(IEnumerable<CurveModel> curves)
        {
            List<CurveModel> curvesList = curves.ToList();
            return curvesList.Any(c => (c.Spot != null) && c.Spot.FlowChannelCount > 1) ? curvesList.OrderBy(c => c.Name).ToList() : curvesList;
        }

        /// <summary>
        /// Starts from NoBounds and unions the bounds of every curve passed. Sensorgram curves are
        /// shifted down by their alignment offset first, matching how they are drawn.
        /// </summary>
        private static CurveDataBounds GetBoundsForVisibleCurves(IEnumerable<CurveModel> curves, ICurveAlignment curveAlignment)
        {
            var result = CurveDataBounds.NoBounds;
            foreach (var curve in curves)
            {
                var curveBounds = curve.Bounds;
                if (curve.IsSensorgram)
                {
                    double yOffset = curveAlignment.YOffset(curve.CurveValues);
                    curveBounds = curveBounds.AddOffset(0, -yOffset);
                }
                result = result.Union(curveBounds);
            }
            return result;
        }

        /// <summary>
        /// Clearing ZoomLock runs AutoScale through the setter before the zoom-out to the maximum.
        /// </summary>
        private void ZoomOutToMax()
        {
            ZoomLock = false;
            Zooming.ZoomOutToShowMax();
        }

        /// <summary>
        /// If the union of bounds is not valid, for example with no left curves, the axes are left
        /// untouched.
        /// </summary>
        public void AutoScale()
        {
            var curveBounds = GetBoundsForVisibleCurves(_chartModel.LeftCurves, CurveAlignment);
            if (curveBounds.IsValid())
            {
                var scaleBounds = _chartModel.AutoScaleBounds(curveBounds);
                curveBounds = IsRunningCycle
                    ? scaleBounds
                    : new CurveDataBounds(curveBounds.ToXRange(), scaleBounds.ToYRange());
                // Although this value is named yMarginValue, it comes from the X span and is
                // applied only to the bottom axis minimum.
                var yMarginValue = ((curveBounds.MaxX - curveBounds.MinX) * LeftCurveMarginInPercent) / 100;
                // With the zoom locked, only the zoom-out limits are reset, so the user's current
                // view stays. Otherwise the axes move to the new bounds.
                if (ZoomLock)
                {
                    _leftScaleAxis.ResetZoomOutSettings(curveBounds.MinY, curveBounds.MaxY);
                    _bottomScaleAxis.ResetZoomOutSettings(curveBounds.MinX - yMarginValue, curveBounds.MaxX);
                }
                else
                {
                    _leftScaleAxis.AutoScaleTo(curveBounds.MinY, curveBounds.MaxY);
                    _bottomScaleAxis.AutoScaleTo(curveBounds.MinX - yMarginValue, curveBounds.MaxX);
                }
            }
        }

        /// <summary>
        /// Produces one tick per distinct event time, in ascending time order. With append, the
        /// ticks already in Events are kept and the new ones are added after them.
        /// </summary>
        public void UpdateCycleEventMarkers(List<CycleEvent> cycleEvents, bool append, bool isServiceMode)
        {
            var c = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColors.CycleEventMarker;
            var events = new List<IChartEvent>();

            if (append)
            {
                events.AddRange(Events);
            }


            // Grouping by time and taking the first event of each group selects one representative
            // per time. The matching events are then gathered again below.
            foreach (CycleEvent eventWithTime in cycleEvents.GroupBy(e => new { e.EventTime})
                .Select(e => e.First())
                .Distinct()
                .OrderBy(e => e.EventTime))
            {
                var ev = cycleEvents.Where(e => e.EventTime.Equals(eventWithTime.EventTime)).ToList();
                // The tooltip lists every event at that time, one per line, each followed by a
                // newline.
                var tickTooltip = ev.Aggregate("", (current, e) => current + (CycleEventFormatter.Format(e.ToAdapter(), isServiceMode) + Environment.NewLine));

                // Each group holds at least one event, so the tooltip always ends with a newline,
                // and this removes that trailing one. Two events at 30 s give a two-line tooltip
                // and the text "Multiple events".
                tickTooltip = tickTooltip.Remove(tickTooltip.LastIndexOf(Environment.NewLine, StringComparison.Ordinal), Environment.NewLine.Length);

                var tickText = ev.Count > 1 ? "Multiple events" : CycleEventFormatter.Format(eventWithTime.ToAdapter(), isServiceMode);

                var ce = new CycleEventLogMarkerViewModel
                {
                    Text = tickText,
                    Tooltip = tickTooltip,
                    Color = c,
                    Position = eventWithTime.EventTimeInSeconds()
                };

	            events.Add(ce);
            }
            Events = events;
        }

        /// <summary>
        /// Events is replaced with a new empty list rather than cleared in place.
        /// </summary>
        public void RemoveCycleEventMarkers()
        {
            Events = new List<IChartEvent>();
        }

        /// <summary>
        /// The chart model must be updated first because the left-curve rebuild and the axis models
        /// read from it. The axes are loaded from the model before AutoScale so that auto-scaling
        /// has the final say. The rulers are then told their current visibility so they fit the new
        /// boundaries.
        /// </summary>
        public void UpdateCurves(IEnumerable<CurveModel> curves, bool showInjectionMarkers, bool showReportPoints, bool isSeries8InstrumentType)
        {
            _chartModel.UpdateCurves(curves);
            CurveViewModels.Clear();
            UpdateCurvesForAxis(_chartModel.LeftCurves, LeftAxisData, CurveAlignment, showInjectionMarkers, showReportPoints, isSeries8InstrumentType);
            _leftScaleAxis.UpdateFromModel(_chartModel.LeftAxis);
            _bottomScaleAxis.UpdateFromModel(_chartModel.XAxis);
            AutoScale();
            ResponseRuler.BoundaryVisibilityUpdated(ResponseRuler.Visible);
            AlignmentRuler.BoundaryVisibilityUpdated(AlignmentRuler.Visible);
        }

        /// <summary>
        /// Updates the view models already on the axis; curves that are not yet on it are not added
        /// here. Dip warnings and section markers are rebuilt on every call. Injection and
        /// report-point markers are replaced only when some curve's online builder has flagged a
        /// change; otherwise the previous markers stay.
        /// </summary>
        private void IncrementalUpdateForAxisDuringRun(Solrato.Platform20.Control.Chart.ViewModels.AxisData axis, ICurveAlignment alignment,
            bool showInjections, bool showReportPoints, bool isSeries8InstrumentType)
        {
            var viewModels = new List<IXyCurve>();
            var dipWarnings = new List<IXyCurve>();
            var markers = new List<IChartPoint>();
            var reportPointMarkers = new List<IChartReportPoint>();
            var injectSegments = new List<IChartSectionMarker>();

            bool injectionsUpdated = false;
            bool reportPointsUpdated = false;

            // The first pass only checks whether any builder flagged a change. It clears the
            // report-point flags right away, while the injection flags are cleared in the second
            // pass when the markers are rebuilt. If neither show option is set, no flag is read or
            // cleared.
            if (showInjections || showReportPoints)
            {
                foreach (var curveViewModel in axis.Curves)
                {
                    if (curveViewModel is CurveViewModel viewModel)
                    {
                        var builder = viewModel.Model.OnlineCurveDataBuilder;
                        if (builder != null)
                        {
                            if (builder.InjectionsUpdated)
                            {
                                injectionsUpdated = true;
                            }

                            if (builder.ReportPointsUpdated)
                            {
                                reportPointsUpdated = true;
                                builder.ReportPointsUpdated = false;
                            }
                        }
                    }
                }
            }


            foreach (var curveViewModel in axis.Curves)
            {
                if (curveViewModel is CurveViewModel viewModel)
                {
                    var curveModel = viewModel.Model;
                    ICurveAlignment curveAlignment = curveModel.IsSensorgram ? alignment : new NoAlignment();
                    viewModel.UpdateDuringRun(curveAlignment);
                    viewModel.AdaptVisibility();
                    viewModels.Add(viewModel);

                    var dipValues = curveModel.DipWarningCurveValues;
                    if (dipValues != null)
                    {
                        var yOffset = curveAlignment.YOffset(curveModel.CurveValues);
                        dipValues.UpdateYOffset(yOffset);
                        dipWarnings.Add(new DipWarningsCurveViewModel(dipValues, curveModel.Tooltip, curveAlignment, _isServiceMode));
                    }
                    if (showInjections)
                    {
                        var injections = curveModel.Injections;
                        injectSegments.AddRange(injections.InjectSegments.Select(s => 
                            new InjectionSectionMarker(s.StartTime, s.StopTime, s.InjectType, ColorProvider.GetSegmentColor(curveModel, s, injections.InjectSegments), s.InjectSegmentPartModels, s.ConcentrationUnitType, s.DilutionFactor, isSeries8InstrumentType)));
                        // Injection markers are rebuilt for every curve once any curve has flagged
                        // new injections, because the axis marker list is replaced as a whole.
                        if (injectionsUpdated)
                        {
                            markers.AddRange(CreateInjectionMarkers(curveModel, curveAlignment));
                            var builder = curveModel.OnlineCurveDataBuilder;
                            if (builder != null)
                            {
                                builder.InjectionsUpdated = false;
                            }
                        }
                    }

                    // If a report-point change was flagged while showReportPoints is off, this
                    // list stays empty and the axis markers below are replaced with nothing. The
                    // same holds for injection markers when showInjections is off.
                    if (showReportPoints && reportPointsUpdated)
                    {
                        reportPointMarkers.AddRange(CreateReportPointMarkers(curveModel.CurveValues.ToXyValues(curveAlignment), curveModel.AxisY, curveModel.ReportPoints));
                    }
                }

            }

            axis.Curves = viewModels;
            axis.BadCurveSegments = dipWarnings;
            SectionMarkers = injectSegments;
            if (injectionsUpdated)
            {
                axis.InjectMarkers = markers;
            }
            if (reportPointsUpdated)
            {
                axis.ReportPointMarkers = reportPointMarkers;
            }
        }

        /// <summary>
        /// Only the left axis is updated incrementally. The chart model compares the current axis
        /// ranges with the new data, and the axes change only when it reports an update. ZoomLock
        /// is passed so a locked axis can keep the user's view.
        /// </summary>
        public void IncrementalUpdateDuringRun(bool showInjections, bool showReportPoints, bool isSeries8InstrumentType)
        {
            IncrementalUpdateForAxisDuringRun(LeftAxisData, CurveAlignment, showInjections, showReportPoints, isSeries8InstrumentType);
            ScaleUpdate scaleUpdate = _chartModel.AdjustScaleAfterUpdateDuringRun(_bottomScaleAxis.CurrentMinMax, _leftScaleAxis.CurrentMinMax, CurveAlignment);
            if (scaleUpdate.IsUpdated)
            {
                _leftScaleAxis.OnlineScaleUpdate(scaleUpdate.CurrentScale.ToYRange(), scaleUpdate.FullZoomedOutScale.ToYRange(), ZoomLock);
                _bottomScaleAxis.OnlineScaleUpdate(scaleUpdate.CurrentScale.ToXRange(), scaleUpdate.FullZoomedOutScale.ToXRange(), ZoomLock);
            }

        }
        /// <summary>
        /// Sets a fixed preparation range of X from -10 to 120 and Y from 0 to 100. When the zoom
        /// is locked, nothing happens, and that includes the chart model's own preparation for the
        /// new cycle.
        /// </summary>
        public void NewCycleStartedDuringRun()
        {
            const double prepareYMax = 100;
            const double prepareYMin = 0;
            const double prepareXMax = 120;    
            const double prepareXMin = -10;

            if (!ZoomLock)
            {
                _leftScaleAxis.AutoScaleTo(prepareYMin, prepareYMax);
                _bottomScaleAxis.AutoScaleTo(prepareXMin, prepareXMax);
                _chartModel.PrepareForNewCycleDuringRun();
            }
        }
    }
}
