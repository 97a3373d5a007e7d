/*
 * Drives the overlay view of a method run, where one cycle at a time is shown as a chart of curves
 * with filter panels, a report point table, a cycle event log and response readings. It works in
 * two modes: a saved run passed to the constructor is loaded once and its cycles are reviewed,
 * while a live run is built up through the callbacks RunStarted, CycleStarted, CurveStarted,
 * CurveDataAppend, BurstNotification, CycleReady and RunReady. Live curve data goes into an
 * OnlineDataBuilder that shares a CurveModelProvider with the chart refresh, and the chart is
 * redrawn incrementally on each Ready burst. Changing the selected cycle, a filter or a display
 * toggle rebuilds the chart, the ResponseViewModel, the report points and the event log through
 * UpdateUserInterface, and tries to keep the user's curve selection across the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models.Dip;
using Solrato.Platform20.Control.ApplicationManagement.Models.Responses;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels.Responses;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram;
using Solrato.Platform20.Control.Chart.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using ResponseReading = Solrato.Platform20.Control.Chart.ViewModels.ResponseReading;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class RunOverlayViewModel : ValidationBase, IInjectionControlViewModelCallback, 
        IChartRulerCallback, ICurveSelectionCallback
    {
        /// <summary>
        /// Receives curve, injection and report point data during a live run; it is built on the
        /// same _curveModelProvider used to turn curves into chart models, so incremental chart
        /// updates see what was appended here.
        /// </summary>
        private readonly OnlineDataBuilder _onlineDataBuilder;

        bool _isWaitingForStableTemperature;
        private readonly CurveModelProvider _curveModelProvider;
        private readonly SolratoSessionInfo _session;
        private readonly IDialogService _dialogService;
        private readonly ICycleSelector _cycleSelector;
        private readonly IRunOverlayViewModelCallback _callback;
        private readonly ISaveService _saveService;
        /// <summary>
        /// Snapshot of the left axis selection taken when a cycle is selected; CurveStarted passes
        /// it back into UpdateUserInterface so that curves matching the earlier selection are
        /// selected again as new curves appear.
        /// </summary>
        List<IXyCurve> _lastSelectedCurvesInPreviousCycle;
        /// <summary>
        /// Backing property created in the constructor through CreateProperty, so assigning
        /// ResponseViewModel raises change notification for that name.
        /// </summary>
        private readonly PropertyChangeProperty<ResponseViewModel> _responseViewModel;
        bool _selectedCycleHasSensorgramCurves;
        bool _sensorgramCurveFilterIsEnabled;
        bool _selectedCycleHasNonSensorgramCurves;
        bool _nonSensorgramCurveFilterIsEnabled;
        ObservableCollection<ReportPointViewModel> _reportPoints;
        private Run Model { get; set; }
        private ILogger Logger { get; }
        private IControlSoftware ControlSoftware { get; set; }
        private IInstrumentActivity Activity { get; set; } // Linkage from UI into system

        public RunChartViewModel ChartViewModel { get; }

        public bool AlignmentRulerSelectionEnabled { get; set; }

        public CycleNavigationViewModel CycleNavigationViewModel { get; }

        public ResponseViewModel ResponseViewModel
        {
            get => _responseViewModel.Value;
            set => _responseViewModel.Value = value;
        }

        public static string DisplayName => "Overlay";

        public bool IsManualScrollingActive
        {
            get; set;
        }

        public bool IsCycleNavigationVisible { get; }

        public bool SelectedCycleHasSensorgramCurves
        {
            get => _selectedCycleHasSensorgramCurves;
            set
            {
                if (_selectedCycleHasSensorgramCurves == value) return;
                _selectedCycleHasSensorgramCurves = value;
                RaisePropertyChanged(() => SelectedCycleHasSensorgramCurves);
            }
        }

        public SensorgramCurveFilterViewModel SensorgramCurveFilter { get; set; }

        public bool SensorgramCurveFilterIsEnabled
        {
            get => _sensorgramCurveFilterIsEnabled;
            set
            {
                if (_sensorgramCurveFilterIsEnabled == value) return;
                _sensorgramCurveFilterIsEnabled = value;
                RaisePropertyChanged(() => SensorgramCurveFilterIsEnabled);
            }
        }

        public bool SelectedCycleHasNonSensorgramCurves
        {
            get => _selectedCycleHasNonSensorgramCurves;
            set
            {
                if (_selectedCycleHasNonSensorgramCurves == value) return;
                _selectedCycleHasNonSensorgramCurves = value;
                RaisePropertyChanged(() => SelectedCycleHasNonSensorgramCurves);
            }
        }

        public bool NonSensorgramCurveFilterIsEnabled
        {
            get => _nonSensorgramCurveFilterIsEnabled;
            set
            {
                if (_nonSensorgramCurveFilterIsEnabled == value) return;
                _nonSensorgramCurveFilterIsEnabled = value;
                RaisePropertyChanged(() => NonSensorgramCurveFilterIsEnabled);
            }
        }

        public NonSensorgramCurveFilterViewModel NonSensorgramCurveFilter { get; set; }

        public ObservableCollection<ReportPointViewModel> ReportPoints
        {
            get => _reportPoints;
            private set
            {
                if (ReferenceEquals(_reportPoints, value))
                {
                    return;
                }
                _reportPoints = value;
                RaisePropertyChanged(() => ReportPoints);
            }
        }

        // Curves selected in the left Y axis, used for ruler selection
        private List<IXyCurve> SelectedCurves
        {
            get => ChartViewModel.LeftAxisData.SelectedCurves;
            set => ChartViewModel.LeftAxisData.SelectedCurves = value;
        }

        /// <summary>
        /// The newest event log entry, or null when the log is empty; change notification for it is
        /// raised only while automatic scrolling is active.
        /// </summary>
        public object RowToShow => CycleEventLogEntries?.LastOrDefault();

        public void SetManualScrollingActive()
        {
            IsManualScrollingActive = true;
        }

        /// <summary>
        /// Decides from the scroll position whether the event log should keep following new
        /// entries. A change that does not move vertically is ignored. Example: extent 500,
        /// viewport 200, offset 300 gives 300 + 200 = 500, the bottom, so following resumes; offset
        /// 250 means the user is looking at older rows and manual scrolling stays on.
        /// </summary>
        public void ResetCycleScrollbar(ScrollChangedEventArgs e)
        {
            if (e.VerticalChange == 0.0)
            {
                return;
            }

            if (e.VerticalOffset + e.ViewportHeight == e.ExtentHeight)
            {
                IsManualScrollingActive = false;
            }
            else
            {
                IsManualScrollingActive = true;
            }
        }

        /// <summary>
        /// Makes a cycle the shown one: the old cycle is unmarked, the new one marked, the chart
        /// title and running flag updated, and both filter panels rebuilt from the new cycle's
        /// curves. A null cycle only clears the selection, title and running state and skips the
        /// rest. The current selection is captured before the chart rebuild so UpdateCurveSelection
        /// can carry matching curves over into the new cycle.
        /// </summary>
        public void SetSelectedCycle(CycleViewModel cycle)
        {
            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                CycleNavigationViewModel.SelectedCycle.IsSelected = false;
            }

            CycleNavigationViewModel.SelectedCycle = cycle;
            ChartViewModel.IsRunningCycle = RunningCycle == CycleNavigationViewModel.SelectedCycle;
            ChartViewModel.ChartTitleText = CycleNavigationViewModel.SelectedCycle?.ChartTitle ?? "";

            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                CycleNavigationViewModel.SelectedCycle.IsSelected = true;

                // The filter items are rebuilt from scratch for each cycle so that only curves of
                // this cycle are offered; sorting follows after both panels are filled.
                SensorgramCurveFilter.ClearFilter();
                SensorgramCurveFilter.AddToFilter(CycleNavigationViewModel.SelectedCycle.SensorgramCurves);

                NonSensorgramCurveFilter.ClearFilter();
                NonSensorgramCurveFilter.AddToFilter(CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves);

                SensorgramCurveFilter.SortFilterSectionItems();
                NonSensorgramCurveFilter.SortFilterSectionItems();

                // With a filter enabled the cycle's visible lists are recomputed from the filter;
                // otherwise the cycle's existing visible lists are used unchanged.
                if (SensorgramCurveFilterIsEnabled)
                {
                    SensorgramCurveFilter.UpdateGuiIncludeStatus();
                    CycleNavigationViewModel.SelectedCycle.SetVisibleSensorgramCurves(SensorgramCurveFilter.ApplyFilter(CycleNavigationViewModel.SelectedCycle.SensorgramCurves, out _, out _));
                }

                if (NonSensorgramCurveFilterIsEnabled)
                {
                    NonSensorgramCurveFilter.UpdateGuiIncludeStatus();
                    CycleNavigationViewModel.SelectedCycle.SetVisibleNonSensorgramCurves(NonSensorgramCurveFilter.ApplyFilter(CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves, out _, out _));
                }

                // Read before UpdateUserInterface replaces the chart curves, so the selection of
                // the previous cycle is what gets retained.
                _lastSelectedCurvesInPreviousCycle = SelectedCurves;
                UpdateUserInterface(_lastSelectedCurvesInPreviousCycle);

                InjectionControlViewModel.RefreshStates();

                // Runs after the chart rebuild; report point visibility is computed from all
                // curves of the cycle, not only the visible ones.
                SetReportsPointsVisible(CycleNavigationViewModel.SelectedCycle);
                SelectedCycleHasSensorgramCurves = CycleNavigationViewModel.SelectedCycle.SensorgramCurves.Count > 0;
                SelectedCycleHasNonSensorgramCurves = CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves.Count > 0;
            }
        }

        CycleViewModel _runningCycle;

        /// <summary>
        /// The cycle currently being acquired, or null between cycles. Setting it refreshes the
        /// chart's running flag, which is true only while this cycle is the one shown.
        /// </summary>
        CycleViewModel RunningCycle
        {
            get => _runningCycle;
            set
            {
                _runningCycle = value;
                ChartViewModel.IsRunningCycle = value == CycleNavigationViewModel.SelectedCycle;
            }
        }

        SortableObservableCollection<CycleEventLogEntryViewModel> _cycleEventLogEntries;

        public SortableObservableCollection<CycleEventLogEntryViewModel> CycleEventLogEntries
        {
            get => _cycleEventLogEntries;
            private set
            {
                if (ReferenceEquals(_cycleEventLogEntries, value))
                {
                    return;
                }
                _cycleEventLogEntries = value;
                RaisePropertyChanged(() => CycleEventLogEntries);
            }
        }
       
        bool _showReportPointsVisible;

        /// <summary>
        /// Whether the cycle has any report points at all; SetReportsPointsVisible raises
        /// ReportPointTableVisible separately because this setter does not.
        /// </summary>
        public bool ShowReportPointsVisible
        {
            get => _showReportPointsVisible;
            set
            {

                if (value == _showReportPointsVisible)
                {
                    return;
                }

                _showReportPointsVisible = value;
                RaisePropertyChanged(() => ShowReportPointsVisible);
                RaisePropertyChanged(() => SensorgramAndTablesSplitMode);
                RaisePropertyChanged(() => SensorgramAndCycleEventsSplitMode);
                RaisePropertyChanged(() => CycleAndResponseTablesSplitMode);
            }
        }

        /// <summary>
        /// The report point table appears only when the cycle has report points and the user asked
        /// to show them.
        /// </summary>
        public bool ReportPointTableVisible => ShowReportPointsVisible && ShowReportPoints;

        bool _showCommandSequence;

        public bool ShowCommandSequence
        {
            get => _showCommandSequence;
            set
            {
                if (_showCommandSequence == value) return;

                _showCommandSequence = value;
                // The callback is told of the new value before the property change is raised.
                _callback.IsCommandSequenceVisibleChanged(value);
                RaisePropertyChanged(() => ShowCommandSequence);
            }
        }

        public bool IsShowCommandSequenceVisible { get; }

        bool _showSensorgram;

        public bool ShowSensorgram
        {
            get => _showSensorgram;
            set
            {
                if (_showSensorgram == value) return;
                _showSensorgram = value;
                RaisePropertyChanged(() => ShowSensorgram);
                RaisePropertyChanged(() => SensorgramAndTablesSplitMode);
                RaisePropertyChanged(() => SensorgramAndCycleEventsSplitMode);
                RaisePropertyChanged(() => CycleAndResponseTablesSplitMode);
            }
        }

        bool _showReportPoints;

        /// <summary>
        /// Turning report points on or off rebuilds the chart only when a cycle is selected, since
        /// UpdateUserInterface then redraws report point markers and refills the table.
        /// </summary>
        public bool ShowReportPoints
        {
            get => _showReportPoints;
            set
            {
                if (_showReportPoints == value) return;

                Logger.Debug("ShowReportPoints");
                _showReportPoints = value;

                if (CycleNavigationViewModel.SelectedCycle != null)
                {
                    UpdateUserInterface();
                }
                RaisePropertyChanged(() => ShowReportPoints);
                RaisePropertyChanged(() => ReportPointTableVisible);
                RaisePropertyChanged(() => SensorgramAndTablesSplitMode);
                RaisePropertyChanged(() => SensorgramAndCycleEventsSplitMode);
                RaisePropertyChanged(() => CycleAndResponseTablesSplitMode);
            }
        }

        bool _showCycleEvents;

        public bool ShowCycleEvents
        {
            get => _showCycleEvents;
            set
            {
                if (_showCycleEvents == value) return;
                Logger.Debug("ShowCycleEvents" + (value ? " on" : " off"));
                _showCycleEvents = value;

                // Switching on rebuilds the log and markers from the selected cycle's events;
                // switching off only removes the chart markers, and the log entries stay in the
                // collection.
                if (_showCycleEvents)
                {
                    ShowCycleEventsForCycle();
                }
                else
                {
                    ChartViewModel.RemoveCycleEventMarkers();
                }
                RaisePropertyChanged(() => ShowCycleEvents);
                RaisePropertyChanged(() => SensorgramAndCycleEventsSplitMode);
                RaisePropertyChanged(() => CycleAndResponseTablesSplitMode);
            }
        }

        bool _showResponseReadings;

        public bool ShowResponseReadings
        {
            get => _showResponseReadings;
            set
            {
                if (_showResponseReadings == value) return;
                _showResponseReadings = value;
                RaisePropertyChanged(() => ShowResponseReadings);
                RaisePropertyChanged(() => SensorgramAndCycleEventsSplitMode);
                RaisePropertyChanged(() => CycleAndResponseTablesSplitMode);
            }
        }

        /// <summary>
        /// The setter has no equality check, so any assignment re-clamps the ruler and recomputes
        /// the alignment.
        /// </summary>
        public bool AlignmentRulerVisible
        {
            get => ChartViewModel.AlignmentRuler.Visible;
            set
            {
                ChartViewModel.AlignmentRuler.Visible = value;
                UpdateCurveAlignment();
                RaisePropertyChanged(() => AlignmentRulerVisible);
            }
        }

        /// <summary>
        /// When the ruler is switched on the current selection is passed on to be retained; when it
        /// is switched off null is passed, so CurveSelector works from the current selection
        /// without the retain flag.
        /// </summary>
        public bool ResponseRulerVisible
        {
            get => ChartViewModel.ResponseRuler.Visible;
            set
            {
                ChartViewModel.ResponseRuler.Visible = value;

                List<IXyCurve> lastSelected = null;

                if (value == true)
                {
                    lastSelected = SelectedCurves;
                }

                UpdateCurveSelection(lastSelected);

                RaisePropertyChanged(() => ResponseRulerVisible);
            }
        }

        /// <summary>
        /// A live activity's state takes precedence over the run model's state; null when neither
        /// exists.
        /// </summary>
        public string State => Activity?.State.ToString() ?? Model?.State.ToString();

        bool _noAlignment;

        /// <summary>
        /// Turning alignment off hides the alignment ruler and blocks selecting it; turning it back
        /// on only re-enables selection and leaves the ruler hidden. AlignmentRulerSelectionEnabled
        /// is an auto property, so its change is raised here by hand.
        /// </summary>
        public bool NoAlignment
        {
            get => _noAlignment;
            set
            {
                if (_noAlignment == value) return;

                Logger.Debug("No Alignment");
                _noAlignment = value;
                // The alignment is recomputed only once the chart exists.
                if (ChartViewModel != null)
                {
                    UpdateCurveAlignment();
                }
                if (_noAlignment)
                {
                    AlignmentRulerVisible = false;
                    AlignmentRulerSelectionEnabled = false;
                }
                else
                {
                    AlignmentRulerSelectionEnabled = true;
                }
                RaisePropertyChanged(()=>AlignmentRulerSelectionEnabled);
            }
        }

        bool _showInjections;

        public bool ShowInjections
        {
            get => _showInjections;
            set
            {
                if (_showInjections == value) return;
                Logger.Debug("ShowInjections" + (value ? " on" : " off"));

                _showInjections = value;

                // Redraws the chart so injection segments are added or removed.
                UpdateUserInterface();

                RaisePropertyChanged(() => ShowInjections);
            }
        }

        bool _showLegend;

        /// <summary>
        /// The field is the only state; the chart legend is moved to the left or hidden to match.
        /// </summary>
        public bool ShowLegend
        {
            get => _showLegend;
            set
            {
                if (_showLegend == value) return;
                _showLegend = value;
                ChartViewModel.Legend.Position = value ? ChartLegendPosition.Left : ChartLegendPosition.Hidden;
            }
        }

        bool _lockScale;

        public bool LockScale
        {
            get => _lockScale;
            set
            {
                if (value == _lockScale)
                {
                    return;
                }
                _lockScale = value;
                RaisePropertyChanged(() => LockScale);
            }
        }

        bool _isChartSettingsExpanded;

        public bool IsChartSettingsExpanded
        {
            get => _isChartSettingsExpanded;
            set
            {
                if (value == _isChartSettingsExpanded)
                {
                    return;
                }
                _isChartSettingsExpanded = value;
                RaisePropertyChanged(() => IsChartSettingsExpanded);
            }
        }

        /// <summary>
        /// The split modes are new objects on each read, built from the visibility flags; every
        /// toggle that feeds one of them raises its change so the layout is read again.
        /// </summary>
        public HorizontalSplitMode SensorgramAndTablesSplitMode => new HorizontalSplitMode(ShowSensorgram, ReportPointTableVisible);

        /// <summary>
        /// Top part is the chart or report point table, bottom part the event log or response
        /// readings; e.g. chart on and both tables off gives (true, false).
        /// </summary>
        public VerticalSplitMode SensorgramAndCycleEventsSplitMode => new VerticalSplitMode(ShowSensorgram || ReportPointTableVisible, ShowCycleEvents || ShowResponseReadings);

        public VerticalSplitMode CycleAndResponseTablesSplitMode => new VerticalSplitMode(ShowCycleEvents, ShowResponseReadings);

        /// <summary>
        /// True for both the Service and the Internal level; it also decides which cycle events are
        /// shown and whether the non-sensorgram filter is enabled.
        /// </summary>
        public bool IsServiceMode => ControlSoftware.ServiceMode == ServiceModeLevel.Service || ControlSoftware.ServiceMode == ServiceModeLevel.Internal;

        public bool IsWaitingForStableTemperature
        {
            get => _isWaitingForStableTemperature;
            set
            {
                if (_isWaitingForStableTemperature == value)
                {
                    return;
                }
                _isWaitingForStableTemperature = value;
                RaisePropertyChanged(() => IsWaitingForStableTemperature);
            }
        }

        public InjectionControlViewModel InjectionControlViewModel { get; set; }

        /// <summary>
        /// Delegates to the injection control view model, which holds the actual flag.
        /// </summary>
        public bool ShowInjectionControl
        {
            get => InjectionControlViewModel.Show;
            set
            {
                if (InjectionControlViewModel.Show == value)
                {
                    return;
                }
                InjectionControlViewModel.Show = value;
                RaisePropertyChanged(() => ShowInjectionControl);
            }
        }

        bool _isShowInjectionControlEnabled = true;
        public bool IsShowInjectionControlEnabled
        {
            get => _isShowInjectionControlEnabled;
            set
            {
                if (_isShowInjectionControlEnabled == value)
                {
                    return;
                }
                _isShowInjectionControlEnabled = value;
                RaisePropertyChanged(() => IsShowInjectionControlEnabled);
            }
        }

        bool _isShowInjectionControlVisible = true;
        public bool IsShowInjectionControlVisible
        {
            get => _isShowInjectionControlVisible;
            set
            {
                if (_isShowInjectionControlVisible == value)
                {
                    return;
                }
                _isShowInjectionControlVisible = value;
                RaisePropertyChanged(() => IsShowInjectionControlVisible);
            }
        }

        /// <summary>
        /// True when the view model was built around a saved run; it stays set even when RunStarted
        /// later replaces Model, and it selects Review rather than Run mode for the
        /// ResponseViewModel.
        /// </summary>
        private bool IsFromSavedRun { get; }

        /// <summary>
        /// Report point view models queued by ReportPointAdded and merged into ReportPoints on the
        /// next Ready burst, so the table is replaced once per burst rather than once per point.
        /// </summary>
        readonly List<ReportPointViewModel> _pendingReportPoints = new List<ReportPointViewModel>();

        /// <summary>
        /// Order matters here: the chart must exist before the toggles and IsServiceMode are
        /// applied, the cycles are loaded before the filters are built, and the first cycle is
        /// selected last because SetSelectedCycle uses both filters. IsServiceMode reads
        /// ControlSoftware, so the constructor needs a non-null controlSoftware.
        /// </summary>
        public RunOverlayViewModel(Run model, ISegmentColorProvider injectionSegmentColorProvider,
            IControlSoftware controlSoftware, ILogHandler logHandler, SolratoSessionInfo session, 
            IDialogService dialogService, ICycleSelector cycleSelector, CycleNavigationViewModel cycleNavigationViewModel, bool isCycleNavigationVisible, bool isInjectionControlSupported, bool isShowCommandSequenceSupported,
            IRunOverlayViewModelCallback callback, ISaveService saveService)
        {
            Model = model;
            // Fixed at construction; a null model means a live run whose model arrives with
            // RunStarted.
            IsFromSavedRun = !(model is null);

            Logger = logHandler.GetLogger(GetType());

            IsShowInjectionControlVisible = isInjectionControlSupported;
            IsShowCommandSequenceVisible = isShowCommandSequenceSupported;
            IsCycleNavigationVisible = isCycleNavigationVisible;

            ControlSoftware = controlSoftware;
            _session = session;
            _dialogService = dialogService;
            _cycleSelector = cycleSelector;
            _callback = callback;
            _saveService = saveService;
            // Cycle selection made anywhere through the shared selector reaches this view model
            // through CycleChanged.
            _cycleSelector.CycleChanged += CycleChanged;

            CycleNavigationViewModel = cycleNavigationViewModel;
            _responseViewModel = CreateProperty<ResponseViewModel>(null, nameof(ResponseViewModel));

            AlignmentRulerSelectionEnabled = true;

            AddControlSoftwareEvents();

            _curveModelProvider = new CurveModelProvider();
            _onlineDataBuilder = new OnlineDataBuilder(_curveModelProvider);

            // The chart starts with start-at-zero alignment and receives this view model as its
            // ruler callback; the left axis reports selection changes back through
            // SelectionChanged.
            ChartViewModel = new RunChartViewModel(new RunChartModel(), new StartAtZeroAlignment(), this, injectionSegmentColorProvider)
            {
                LeftAxisData =
                {
                    // Callback for when curves are selected
                    SelectionCallback = this
                }
            };

            InjectionControlViewModel = new InjectionControlViewModel(this);
            CycleEventLogEntries = new SortableObservableCollection<CycleEventLogEntryViewModel>();

            StopRunCommand = new DelegateCommand(StopRun, CheckStopRun);
            OpenDipChartCommand = new DelegateCommand(OpenDipChart, CheckOpenDipChart);
            ShowMethodCommand = new DelegateCommand(ShowMethod, CheckShowMethod);
            AbortCommand = new DelegateCommand(Abort, CheckAbort);

            // Defaults are written to fields so their setters' side effects and notifications do
            // not run before the view model is complete; the legend position is set to match by
            // hand.
            _showLegend = true;


            ChartViewModel.Legend.Position = ChartLegendPosition.Left;
            _showCommandSequence = true;
            _showSensorgram = true;

            NonSensorgramCurveFilterIsEnabled = IsServiceMode;
            ChartViewModel.IsServiceMode = IsServiceMode;
            
            if (model != null)
            {
                LoadRun(model);
            }

            // For a saved run the sensorgram entries are hidden in the filter on SolratoS200 and
            // SolratoT200 instruments; for a live run they are shown when no instrument is known
            // or the instrument has more than one channel.
            bool showSensorgramOnCurveFilter = model != null ? model.Instrument.Type != InstrumentType.SolratoS200 &&  model.Instrument.Type != InstrumentType.SolratoT200 : ControlSoftware.Instrument == null || ControlSoftware.Instrument.MaxChannels > 1;
            SensorgramCurveFilter = new SensorgramCurveFilterViewModel(showSensorgramOnCurveFilter);

            NonSensorgramCurveFilter = new NonSensorgramCurveFilterViewModel();

            SensorgramCurveFilter.IsIncludedChanged += SensorgramCurveFilterIsIncludedChangedHandler;
            // The sensorgram filter is always enabled, while the non-sensorgram filter was enabled
            // above only in service mode.
            SensorgramCurveFilterIsEnabled = true;

            NonSensorgramCurveFilter.IsIncludedChanged += NonSensorgramCurveFilterIsIncludedChangedHandler;

            if (model != null && model.Cycles.Count > 0)
            {
                cycleSelector.SelectCycle(0);
            }
        }

        /// <summary>
        /// Maps the selector's index onto the cycle list. An index past the end is ignored, e.g.
        /// index 3 with three cycles loaded; this can happen while a live run has not yet added
        /// that cycle.
        /// </summary>
        private void CycleChanged(object sender, EventArgs e)
        {
            if(_cycleSelector.GetSelectedCycle() >= CycleNavigationViewModel.Cycles.Count)
            {
                return;
            }

            SetSelectedCycle(CycleNavigationViewModel.Cycles[_cycleSelector.GetSelectedCycle()]);
        }

        #region UI update

        /// <summary>
        /// Rebuilds everything that depends on the shown curves: visible sensorgram curves then
        /// visible non-sensorgram curves are turned into curve models, the chart is redrawn, a new
        /// ResponseViewModel replaces the old one while keeping its comment, report points and
        /// cycle events are refreshed when shown, and finally the curve selection is restored.
        /// Passing lastSelectedCurves asks CurveSelector to retain those curves; null falls back to
        /// the current selection.
        /// </summary>
        private void UpdateUserInterface(List<IXyCurve> lastSelectedCurves = null)
        {
            var curvesToShow = new List<Curve>();

            if (CycleNavigationViewModel.SelectedCycle?.VisibleSensorgramCurves != null)
            {
                curvesToShow.AddRange(CycleNavigationViewModel.SelectedCycle.VisibleSensorgramCurves);
            }

            if (CycleNavigationViewModel.SelectedCycle?.VisibleNonSensorgramCurves != null)
            {
                curvesToShow.AddRange(CycleNavigationViewModel.SelectedCycle.VisibleNonSensorgramCurves);
            }

            IEnumerable<CurveModel> curveModels = _curveModelProvider.ToCurveModels(curvesToShow);

            // The series-8 flag can only be true when a run model is present.
            ChartViewModel.UpdateCurves(curveModels, ShowInjections, ShowReportPoints, Model != null && Model.Instrument.Type.IsSeries8InstrumentType());
            ResponseViewModel = new ResponseViewModel(
                    new ResponseModel(curveModels, _saveService),
                    _dialogService,
                    IsFromSavedRun ? MethodMode.Review : MethodMode.Run,
                    ResponseViewModel?.Comment);

            if (ShowReportPoints)
            {
                ShowReportPointsCycle();
            }

            if (ShowCycleEvents)
            {
                ShowCycleEventsForCycle();
            }

            UpdateCurveSelection(lastSelectedCurves);
        }

        /// <summary>
        /// Subscriptions are paired with RemoveControlSoftwareEvents, which Dispose calls; the
        /// injection stopper ones are made only when a stopper exists, and all three enable flags
        /// share one handler that refreshes the injection control states.
        /// </summary>
        private void AddControlSoftwareEvents()
        {
            if (ControlSoftware is null)
            {
                return;
            }

            ControlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;
            if (ControlSoftware.InjectionStopper != null)
            {
                ControlSoftware.InjectionStopper.StopEnabledChanged += InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.PauseEnabledChanged += InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.ResumeEnabledChanged += InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.InjectionChanged += InjectionStopperCurrentInjectionChanged;
            }
        }

        private void RemoveControlSoftwareEvents()
        {
            if (ControlSoftware is null)
            {
                return;
            }

            ControlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;
            if (ControlSoftware.InjectionStopper != null)
            {
                ControlSoftware.InjectionStopper.StopEnabledChanged -= InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.PauseEnabledChanged -= InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.ResumeEnabledChanged -= InjectionStopperStateChanged;
                ControlSoftware.InjectionStopper.InjectionChanged -= InjectionStopperCurrentInjectionChanged;
            }
        }

        /// <summary>
        /// Adds cycle events to the log and chart, optionally clearing first. Events are passed
        /// through CycleEventFilter with the service mode flag so only events for the current level
        /// are shown. With clearLog false the chart markers are updated incrementally rather than
        /// replaced, as used for events arriving during a run.
        /// </summary>
        private void UpdateCycleEventLogEntries(List<CycleEvent> cycleEvents, bool clearLog)
        {
            if (clearLog)
            {
                RemoveCycleLogEntries();
            }

            if (cycleEvents != null)
            {
                var userReadableEvents = CycleEventFilter.Filter(cycleEvents.ToAdapter(), IsServiceMode).FromAdapter().ToList();
                foreach (var cycleEvent in userReadableEvents)
                {
                   CycleEventLogEntries.Add(new CycleEventLogEntryViewModel(cycleEvent.ToAdapter(), IsServiceMode));
                }

                ChartViewModel.UpdateCycleEventMarkers(userReadableEvents, !clearLog, IsServiceMode);
            }

            // Raised even when no events were added, so a cleared log is seen by the view.
            RaisePropertyChanged(() => CycleEventLogEntries);
            if (!IsManualScrollingActive)
            {
                RaisePropertyChanged(() => RowToShow);
            }
        }

        private void SetReportsPointsVisible(CycleViewModel cycleViewModel)
        {
            ShowReportPointsVisible = AnyReportPointsInCycle(cycleViewModel);
            RaisePropertyChanged(() => ReportPointTableVisible);
        }

        /// <summary>
        /// Replaces the left axis selection with what CurveSelector picks from the chart's current
        /// curves, given whether the response ruler is shown and the selected cycle's visible
        /// sensorgram curves. The retain flag is set only when the caller passed a list.
        /// </summary>
        private void UpdateCurveSelection(IEnumerable<IXyCurve> lastSelectedCurves = null)
        {
            bool selectCurveRetained = lastSelectedCurves != null;
            IEnumerable<IXyCurve> curvesToRetainSelection = lastSelectedCurves ?? SelectedCurves;
            var selection = CurveSelector.GetCurvesToSelect(ResponseRulerVisible, CycleNavigationViewModel.SelectedCycle?.VisibleSensorgramCurves, ChartViewModel.LeftAxisData.Curves, selectCurveRetained, curvesToRetainSelection);
            SelectedCurves = selection.ToList();
        }
        #endregion

        public DelegateCommand StopRunCommand { get; private set; }

        private bool CheckStopRun() => false;

        private void StopRun()
        {
            Activity?.Stop();
            StopRunCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// True when the selected cycle's number equals the count of cycles in the run model, i.e.
        /// the last cycle; e.g. a run with four cycles and cycle 4 selected. The injection Check
        /// methods use this so injection control acts only while viewing that cycle.
        /// </summary>
        public bool SelectedCycleIsRunning()
        {
            return CycleNavigationViewModel?.SelectedCycle?.CycleNumber == Model?.Cycles?.Count;
        }
        
        public bool CheckStopInjection() => !(ControlSoftware is null) && ControlSoftware.InjectionStopper.StopEnabled && SelectedCycleIsRunning();

        public void StopInjection() => ControlSoftware?.InjectionStopper.StopInjection();

        public bool CheckPauseInjection() => !(ControlSoftware is null) && ControlSoftware.InjectionStopper.PauseEnabled && SelectedCycleIsRunning();

        public void PauseInjection() => ControlSoftware?.InjectionStopper.PauseInjection();

        public bool CheckContinueInjection() => !(ControlSoftware is null) && ControlSoftware.InjectionStopper.ResumeEnabled && SelectedCycleIsRunning();

        public string CurrentInjection => ControlSoftware.InjectionStopper.InjectionName;

        public void ContinueInjection() => ControlSoftware?.InjectionStopper.ResumeInjection();

        public DelegateCommand OpenDipChartCommand { get; private set; }

        private bool CheckOpenDipChart() => true;

        /// <summary>
        /// Builds a dip chart over detector readings of the current run from the session database;
        /// the dialog view model is disposed once the modal dialog returns.
        /// </summary>
        private void OpenDipChart()
        {
            var dipModel = new DipModel(new DetectorReadProvider(Model, _session.Database.ConnectionString));
            using (var chartViewModel = new DipChartViewModel(dipModel))
            {
                _dialogService.ShowModalDialog(chartViewModel, ResizeMode.CanResizeWithGrip);
            }
        }

        public DelegateCommand ShowMethodCommand { get; private set; }

        /// <summary>
        /// Enabled only when a run model is present, since ShowMethod reads its name.
        /// </summary>
        private bool CheckShowMethod() => Model != null;

        private void ShowMethod()
        {
            _dialogService.ShowModalDialog(new ShowMethodDialogViewModel(Model.Name, Model));
        }

        public DelegateCommand AbortCommand { get; private set; }

        private bool CheckAbort()
        {
            return ControlSoftware.CheckAbort();
        }

        private void Abort()
        {
            ControlSoftware.Abort(false);
        }

        /// <summary>
        /// Prepares for a live run: the activity is kept for stopping and state, commands and
        /// injection states are refreshed, and the cycle list is replaced with one empty
        /// CycleViewModel per planned cycle, numbered from 1; e.g. a method with three cycles gives
        /// cycles 1, 2 and 3. The selection is cleared even when args is null.
        /// </summary>
        public void RunStarted(MethodRunStartedEventArgs args)
        {
            if (args != null)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("RunStarted: " + args.Run.Name);
                }

                Activity = args.Activity;
                StopRunCommand.RaiseCanExecuteChanged();

                InjectionControlViewModel.RefreshStates();
                AbortCommand.RaiseCanExecuteChanged();
                CycleNavigationViewModel.ClearCycles();
                if (args.Method != null)
                {
                    for (int i = 1; i <= args.Method.NumberOfCycles; i++)
                    {
                        CycleNavigationViewModel.Cycles.Add(new CycleViewModel(i));
                    }
                }

                Model = args.Run;
            }

            SetSelectedCycle(null);
        }

        public void CycleStarted(MethodCycleStartedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("");
                Logger.Debug("----------------------------------------------------------------------------------");
                Logger.Debug("CycleStarted:" + args.Cycle.CycleNumber);
            }

            // Reuses the placeholder created by RunStarted for this cycle number, or adds one when
            // the cycle was not planned.
            CycleViewModel cycleViewModel = CycleNavigationViewModel.Cycles.FirstOrDefault(cv => cv.CycleNumber == args.Cycle.CycleNumber);
            if (cycleViewModel == null)
            {
                cycleViewModel = new CycleViewModel(args.Cycle.CycleNumber);
                CycleNavigationViewModel.Cycles.Add(cycleViewModel);
            }

            cycleViewModel.Cycle = args.Cycle;
            RunningCycle = cycleViewModel;

            // The new cycle is shown automatically only when nothing is selected or the user is on
            // the cycle just before it; e.g. viewing cycle 3 when cycle 4 starts switches to 4,
            // while viewing cycle 1 keeps cycle 1 and only logs. The switch goes through the cycle
            // selector, and the chart is told a new cycle began.
            if (CycleNavigationViewModel.SelectedCycle == null || CycleNavigationViewModel.SelectedCycle.CycleNumber + 1 == args.Cycle.CycleNumber)
            {
                _cycleSelector.SelectCycle(CycleNavigationViewModel.Cycles.IndexOf(cycleViewModel));
                ChartViewModel.NewCycleStartedDuringRun();
            }
            else if (Logger.IsDebugEnabled)
            {
                Logger.Debug("");
                Logger.Debug("----------------------------------------------------------------------------------");
                Logger.Debug("CycleStarted: " + args.Cycle.CycleNumber + " != " + (CycleNavigationViewModel.SelectedCycle.CycleNumber + 1));
            }
        }

        public void CycleReady(MethodCycleReadyEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Tells the data builder the cycle is complete before the running cycle is cleared.
            _onlineDataBuilder.CycleReady();

            RunningCycle = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("CycleReady:" + args.Cycle.CycleNumber);
                Logger.Debug("----------------------------------------------------------------------------------");
                Logger.Debug("");
            }
        }

        /// <summary>
        /// Registers a new curve of the running cycle with the data builder and adds it to the
        /// sensorgram or non-sensorgram list. When the running cycle is shown, the matching filter
        /// gets a new item and the curve becomes visible if that filter is disabled or includes it.
        /// The chart is then rebuilt with the selection from when the cycle was chosen, so earlier
        /// selected curves are picked again.
        /// </summary>
        public void CurveStarted(MethodCurveStartedEventArgs args)
        {
            if (args == null)
            {
                Logger.Debug("CurveStarted args==null");
                return;
            }
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("CurveStarted: " + args.Curve.CurveName);
            }
            _onlineDataBuilder.CreateCurve(args.Curve);
            if (args.Curve.IsSensorgramCurve())
            {
                RunningCycle.SensorgramCurves.Add(args.Curve);

                if (CycleNavigationViewModel.SelectedCycle == RunningCycle)
                {
                    SensorgramCurveFilter.AddToFilter(args.Curve);
                    SensorgramCurveFilter.SortFilterSectionItems();
                    SensorgramCurveFilter.UpdateGuiIncludeStatus();
                        
                    if (!SensorgramCurveFilterIsEnabled || SensorgramCurveFilter.IsVisible(args.Curve))
                    {
                        RunningCycle.VisibleSensorgramCurves.Add(args.Curve);
                    }

                    SelectedCycleHasSensorgramCurves = CycleNavigationViewModel.SelectedCycle.SensorgramCurves.Count > 0;
                }
            }
            else
            {
                RunningCycle.NonSensorgramCurves.Add(args.Curve);

                if (CycleNavigationViewModel.SelectedCycle == RunningCycle)
                {
                    NonSensorgramCurveFilter.AddToFilter(args.Curve);
                    NonSensorgramCurveFilter.SortFilterSectionItems();
                    NonSensorgramCurveFilter.UpdateGuiIncludeStatus();

                    if (!NonSensorgramCurveFilterIsEnabled || NonSensorgramCurveFilter.IsVisible(args.Curve))
                    {
                        RunningCycle.VisibleNonSensorgramCurves.Add(args.Curve);
                    }

                    SelectedCycleHasNonSensorgramCurves = CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves.Count > 0;
                }
            }

            if (CycleNavigationViewModel.SelectedCycle == RunningCycle)
            {
                UpdateUserInterface(_lastSelectedCurvesInPreviousCycle);
            }
        }

        /// <summary>
        /// Only a Ready burst has an effect: the shown running cycle is redrawn incrementally, the
        /// alignment is recomputed if the visible alignment ruler had to be moved back within
        /// limits, queued report points are published, and a locked response ruler is moved to the
        /// right edge.
        /// </summary>
        public void BurstNotification(MethodBurstNotificationEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("BurstNotification " + args.Reason);
            }

            if (args.Reason == MethodBurstReason.Ready)
            {
                // The lock state is read before the incremental update and set again afterwards,
                // so a locked ruler keeps tracking the newest data.
                var locked = ChartViewModel.ResponseRuler.Locked;
                if (RunningCycle == CycleNavigationViewModel.SelectedCycle)
                {
                    ChartViewModel.IncrementalUpdateDuringRun(ShowInjections, ShowReportPoints, Model.Instrument.Type.IsSeries8InstrumentType());

                    if (ChartViewModel.AlignmentRuler.Visible && ChartViewModel.AlignmentRuler.EnsurePositionWithinLimits())
                    {
                        UpdateCurveAlignment();
                    }
                }

                if (_pendingReportPoints.Count > 0)
                {
                    // Existing rows are merged with the queued ones and sorted by the report point
                    // comparer; a new collection replaces the old one so ReportPoints raises its
                    // change.
                    _pendingReportPoints.AddRange(ReportPoints);
                    _pendingReportPoints.Sort(new ReportPointViewModel.ReportPointViewModelComparer());
                    ReportPoints = new ObservableCollection<ReportPointViewModel>(_pendingReportPoints);
                    _pendingReportPoints.Clear();
                }

                if (locked && RunningCycle == CycleNavigationViewModel.SelectedCycle)
                {
                    ChartViewModel.ResponseRuler.Locked = true;
                    ChartViewModel.ResponseRuler.Position = RightMostPosition();
                    UpdateResponseLineReadings();
                }
            }
        }

        /// <summary>
        /// Only the data builder is fed here; the chart picks up the new values on the next Ready
        /// burst.
        /// </summary>
        public void CurveDataAppend(MethodCurveDataAddedEventArgs args)
        {
            if (args == null)
            {
                Logger.Debug("CurveDataAppend args==null");
                return;
            }

            _onlineDataBuilder.AppendCurveData(args.Curve, args.XValues, args.YValues, args.DipValues);
        }

        /// <summary>
        /// The injection data always goes to the builder; the cycle comparison only chooses which
        /// debug message is written.
        /// </summary>
        public void InjectionDataStarted(MethodInjectionDataEventArgs args)
        {
            _onlineDataBuilder.AppendInjectData(args.Curve, args.InjectionData);

            if (args.Cycle.CycleId == CycleNavigationViewModel.SelectedCycle.CycleId)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(FormattableString.Invariant($"{nameof(InjectionDataStarted)}: {args.Curve.CurveName}"));
                }
            }
            else if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"{nameof(InjectionDataStarted)}: {args.Cycle.CycleNumber} != {CycleNavigationViewModel.SelectedCycle.CycleId}"));
            }
        }

        public void InjectionDataAdded(MethodInjectionDataEventArgs args)
        {
            _onlineDataBuilder.AppendInjectData(args.Curve, args.InjectionData);

            if (args.Cycle.CycleId == CycleNavigationViewModel.SelectedCycle.CycleId)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(FormattableString.Invariant($"{nameof(InjectionDataAdded)}: {args.Curve.CurveName}"));
                }
            }
            else if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"{nameof(InjectionDataAdded)}: {args.Cycle.CycleNumber} != {CycleNavigationViewModel.SelectedCycle.CycleId}"));
            }
        }

        public void InjectionDataReady(MethodInjectionDataEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"{nameof(InjectionDataReady)}: {args.Curve.CurveName}"));
            }

            _onlineDataBuilder.AppendInjectData(args.Curve, args.InjectionData);
        }

        public void CycleEventsAdded(MethodCycleEventEventArgs args)
        {
            if (Logger.IsDebugEnabled) { Logger.Debug("CycleEventsAdded"); }

            // Events reach the log only when they belong to the shown cycle and the log is on;
            // otherwise they stay in the cycle and are read when the log is rebuilt.
            if (args.Cycle.CycleId == CycleNavigationViewModel.SelectedCycle.CycleId && ShowCycleEvents)
            {
                UpdateCycleEventLogEntries(args.CycleEvents, false);
            }
            else if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"{nameof(CycleEventsAdded)}:  {args.Cycle.CycleNumber} != {CycleNavigationViewModel.SelectedCycle.CycleId}"));
            }
        }

        /// <summary>
        /// The data builder always receives the point; a view model is queued for the table only
        /// when the curve belongs to the shown cycle and report points are shown, and is published
        /// on the next Ready burst. Table visibility is recomputed after every point.
        /// </summary>
        public void ReportPointAdded(MethodReportPointAddedEventArgs args)
        {
            _onlineDataBuilder.AddReportPoint(args.Curve, args.ReportPoint);
            if (args.Curve.Cycle.CycleId == CycleNavigationViewModel.SelectedCycle.CycleId && ShowReportPoints)
            {
                _pendingReportPoints.Add(new ReportPointViewModel(args.Curve, args.ReportPoint));
            }
            else if (Logger.IsDebugEnabled)
            {
                Logger.Debug("ReportPointAdded " + args.Curve.CurveName);
            }
            SetReportsPointsVisible(CycleNavigationViewModel.SelectedCycle);
        }

        public void RunReady(MethodRunReadyEventArgs args)
        {
            StopRunCommand.RaiseCanExecuteChanged();
            InjectionControlViewModel.RefreshStates();
            AbortCommand.RaiseCanExecuteChanged();

            if (args == null) return;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("RunReady :" + args.Run.Name);
            }
        }

        /// <summary>
        /// Fills the cycle list from a saved run in ascending cycle number, whatever order the run
        /// stores them in.
        /// </summary>
        private void LoadRun(Run run)
        {
            CycleNavigationViewModel.ClearCycles();

            if (run == null) return;

            foreach (var cycle in run.Cycles.OrderBy(cycleItem => cycleItem.CycleNumber))
            {
                CycleNavigationViewModel.Cycles.Add(new CycleViewModel(cycle));
            }
        }

        private void ShowCycleEventsForCycle()
        {
            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                List<CycleEvent> cycleEvents;
                // The event list is copied while holding its lock, and the log is then built from
                // the copy outside the lock.
                lock (CycleNavigationViewModel.SelectedCycle.Cycle.CycleEvents)
                {
                    cycleEvents = new List<CycleEvent>(CycleNavigationViewModel.SelectedCycle.Cycle.CycleEvents);
                }
                UpdateCycleEventLogEntries(cycleEvents, true);
            }
        }

        /// <summary>
        /// Each entry is disposed before the collection is cleared.
        /// </summary>
        private void RemoveCycleLogEntries()
        {
            if (CycleEventLogEntries == null)
            {
                return;
            }

            foreach (var cycleEventLogEntry in _cycleEventLogEntries)
            {
                cycleEventLogEntry.Dispose();
            }
            CycleEventLogEntries.Clear();

        }

        /// <summary>
        /// True as soon as any curve of the cycle, visible or not, has a report point; each curve
        /// is locked while its report points are read. A null cycle gives false.
        /// </summary>
        private static bool AnyReportPointsInCycle(CycleViewModel cycleViewModel)
        {
            if (cycleViewModel != null)
            {
                foreach (var curve in cycleViewModel.SensorgramCurves)
                {
                    lock (curve)
                    {
                        if (curve.ReportPoints.Any())
                        {
                            return true;
                        }
                    }
                }

                foreach (var curve in cycleViewModel.NonSensorgramCurves)
                {
                    lock (curve)
                    {
                        if (curve.ReportPoints.Any())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the report point table from the visible curves of the shown cycle, reading
        /// points from their curve models and sorting them with the report point comparer. The old
        /// rows are disposed before a new collection replaces them, so with no selected cycle the
        /// table ends up empty.
        /// </summary>
        private void ShowReportPointsCycle()
        {
            var pendingReportPoints = new List<ReportPointViewModel>();
            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                var curves = new List<Curve>(CycleNavigationViewModel.SelectedCycle.VisibleSensorgramCurves);
                curves.AddRange(CycleNavigationViewModel.SelectedCycle.VisibleNonSensorgramCurves);
                foreach (var curve in curves)
                {
                    var curveModel = _curveModelProvider.GetOrCreateModel(curve);
                    foreach (var reportPoint in curveModel.ReportPoints)
                    {
                        pendingReportPoints.Add(new ReportPointViewModel(curve, reportPoint));
                    }
                }
                pendingReportPoints.Sort(new ReportPointViewModel.ReportPointViewModelComparer());
            }

            RemoveReportPoints();
            ReportPoints = new ObservableCollection<ReportPointViewModel>(pendingReportPoints);
        }

        private void RemoveReportPoints()
        {
            if (_reportPoints == null)
            {
                return;
            }

            foreach (var reportPointViewModel in ReportPoints)
            {
                reportPointViewModel.Dispose();
            }
            ReportPoints.Clear();
        }

        private void InjectionStopperStateChanged(object sender, EventArgs args)
        {
            InjectionControlViewModel.RefreshStates();
        }

        /// <summary>
        /// Copies the current injection's name and automatic stop time from the stopper into the
        /// injection control.
        /// </summary>
        private void InjectionStopperCurrentInjectionChanged(object sender, EventArgs args)
        {
            InjectionControlViewModel.PauseAutomaticStopTime = ControlSoftware.InjectionStopper.PauseAutomaticStopTime;
            InjectionControlViewModel.CurrentInjection = ControlSoftware.InjectionStopper.InjectionName;
        }

        /// <summary>
        /// Service mode changes which non-sensorgram curves are filtered and which cycle events are
        /// shown, so the filter is reapplied and the chart redrawn, and the selected cycle's event
        /// log is rebuilt from a locked copy of its events.
        /// </summary>
        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            RaisePropertyChanged(() => IsServiceMode);
            NonSensorgramCurveFilterIsEnabled = IsServiceMode;
            NonSensorgramCurveFilterIsIncludedChanged(); 
            ChartViewModel.IsServiceMode = IsServiceMode;

            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                List<CycleEvent> cycleEvents;
                lock (CycleNavigationViewModel.SelectedCycle.Cycle.CycleEvents)
                {
                    cycleEvents = new List<CycleEvent>(CycleNavigationViewModel.SelectedCycle.Cycle.CycleEvents);
                }
                UpdateCycleEventLogEntries(cycleEvents, true);
            }
        }

        private void SensorgramCurveFilterIsIncludedChangedHandler(object sender, EventArgs eventArgs)
        {
            SensorgramCurveFilterIsIncludedChanged();
        }

        /// <summary>
        /// Reapplies the sensorgram filter to the shown cycle when enabled, redraws the chart and
        /// refreshes both has-curves flags.
        /// </summary>
        private void SensorgramCurveFilterIsIncludedChanged()
        {
            if (Logger.IsDebugEnabled) { Logger.Debug("_SensorgramCurveFilter_IsIncludedChanged"); }

            if (SensorgramCurveFilterIsEnabled)
            {
                CycleNavigationViewModel.SelectedCycle.SetVisibleSensorgramCurves(SensorgramCurveFilter.ApplyFilter(CycleNavigationViewModel.SelectedCycle.SensorgramCurves, out _, out _));
            }

            UpdateUserInterface();
            SelectedCycleHasSensorgramCurves = CycleNavigationViewModel.SelectedCycle.SensorgramCurves.Count > 0;
            SelectedCycleHasNonSensorgramCurves = CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves.Count > 0;
        }

        private void NonSensorgramCurveFilterIsIncludedChangedHandler(object sender, EventArgs eventArgs)
        {
            NonSensorgramCurveFilterIsIncludedChanged();
        }

        /// <summary>
        /// Only reapplies the non-sensorgram filter when it is enabled and a cycle is selected; the
        /// chart is redrawn either way.
        /// </summary>
        private void NonSensorgramCurveFilterIsIncludedChanged()
        {
            if (Logger.IsDebugEnabled) { Logger.Debug("_NonSensorgramCurveFilterIsIncludedChanged"); }

            if (NonSensorgramCurveFilterIsEnabled && CycleNavigationViewModel.SelectedCycle != null) 
            {
                CycleNavigationViewModel.SelectedCycle.SetVisibleNonSensorgramCurves(NonSensorgramCurveFilter.ApplyFilter(CycleNavigationViewModel.SelectedCycle.NonSensorgramCurves, out _, out _));
            }

            UpdateUserInterface();
        }

        private bool _disposed;

        /// <summary>
        /// Releases subscriptions and owned objects once; the _disposed flag makes later calls skip
        /// everything except the base call. Selecting null at the end only clears the selection
        /// flags and chart title, because the filters are no longer touched for a null cycle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEvents();

                    _cycleSelector.CycleChanged -= CycleChanged;
                    ControlSoftware = null;

                    if (SensorgramCurveFilter != null)
                    {
                        SensorgramCurveFilter.IsIncludedChanged -= SensorgramCurveFilterIsIncludedChangedHandler;
                        SensorgramCurveFilter.Dispose();
                        SensorgramCurveFilter = null;
                    }

                    if (NonSensorgramCurveFilter != null)
                    {
                        NonSensorgramCurveFilter.IsIncludedChanged -= NonSensorgramCurveFilterIsIncludedChangedHandler;
                        NonSensorgramCurveFilter.Dispose();
                        NonSensorgramCurveFilter = null;
                    }

                    if (InjectionControlViewModel != null)
                    {
                        InjectionControlViewModel.Dispose();
                        InjectionControlViewModel = null;
                    }

                    CycleNavigationViewModel.Dispose();
                    _saveService.Dispose();

                    StopRunCommand = null;
                    AbortCommand = null;

                    if (Activity != null)
                    {
                        Activity.Dispose();
                        Activity = null;
                    }

                    SetSelectedCycle(null);

                    Model = null;
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Called by the left axis when its selection changes; the response readings are rebuilt
        /// and the ResponseViewModel gets the new selection instead of a new reading point.
        /// </summary>
        public void SelectionChanged()
        {
            ChartViewModel.IsAnythingSelected = SelectedCurves.Any();
            UpdateResponseLineReadings(true);
        }

      /// <summary>
      /// The larger of the bottom axis' manual and current maxima; e.g. manual 600 and current 750
      /// give 750. A locked response ruler is placed here on each Ready burst.
      /// </summary>
      public double RightMostPosition()
      {
         return Math.Max(ChartViewModel.BottomAxis.ManualMinMax.Max, ChartViewModel.BottomAxis.CurrentMinMax.Max);
      }

      /// <summary>
      /// End of the x range shared by all drawn curves: the smallest last x value; e.g. curves
      /// spanning 0 to 100 and 5 to 80 give 80. NaN when no curve has data.
      /// </summary>
      public double RulerCurveMax()
        {
            var curvesWithXValues = CurveViewModels().ToList();
            if (!curvesWithXValues.Any())
            {
                return Double.NaN;
            }

            return curvesWithXValues.Select(c => c.XValues.Last()).Min();
        }

        /// <summary>
        /// Start of the shared x range: the largest first x value; for curves spanning 0 to 100 and
        /// 5 to 80 this gives 5. NaN when no curve has data.
        /// </summary>
        public double RulerCurveMin()
        {
            var curvesWithXValues = CurveViewModels().ToList();
            if (!curvesWithXValues.Any())
            {
                return Double.NaN;
            }
            return curvesWithXValues.Select(c => c.XValues.First()).Max();
        }

        /// <summary>
        /// Curves with at least one x value, so callers can read First and Last without an empty
        /// sequence.
        /// </summary>
        public IEnumerable<CurveViewModel> CurveViewModels()
        {
            return ChartViewModel.CurveViewModels.Where(c => c.XValues.Length != 0);
        }

        public void ResponseRulerMoved()
        {
            UpdateResponseLineReadings();
        }

        /// <summary>
        /// Builds one ruler reading per selected curve that has y values. SelectedCurves must hold
        /// CurveViewModel instances, since Cast throws InvalidCastException otherwise. A new
        /// selection is handed to the ResponseViewModel and the method stops; otherwise the
        /// ResponseViewModel gets the alignment ruler position and the response ruler reading
        /// position as its active reading time.
        /// </summary>
        private void UpdateResponseLineReadings(bool newSelection = false)
        {
            var selectedCurves = SelectedCurves.Cast<CurveViewModel>().Where(c => c.YValues.Any()).ToList();
            ChartViewModel.ResponseRuler.Readings = selectedCurves.Select(ResponseReading).ToList();

            if (newSelection)
            {
                ResponseViewModel?.SetSelection(selectedCurves.Select(c => c.Model));
                return;
            }

            ResponseViewModel?.UpdateActiveReadingPoint(
                new ResponseReadingTime(
                    ChartViewModel.AlignmentRuler.Position, 
                    ChartViewModel.ResponseRuler.ReadingPosition));
        }

        /// <summary>
        /// A locked ruler reads each curve's last y value; otherwise the y value is interpolated at
        /// the ruler's reading position. The value is formatted with one decimal and carries the
        /// curve's colour.
        /// </summary>
        private ResponseReading ResponseReading(CurveViewModel curve)
        {
            var y = ChartViewModel.ResponseRuler.Locked
                ? curve.YValues.Last()  // Last measured value
                : YValueAt(curve, ChartViewModel.ResponseRuler.ReadingPosition);
            return new ResponseReading(Solrato.Platform20.Common.Formatting.Formatter.WithDecimals(y, 1), 14, y, curve.Color);
        }

        /// <summary>
        /// Copies the x values into a float array because XyValues and its interpolation take float
        /// x values; the query position is narrowed to float too, so very large x values lose
        /// precision.
        /// </summary>
        public static double YValueAt(IXyCurve curve, double xValue)
        {
            var x = new float[curve.XValues.Length];
            for (int i = 0; i < curve.XValues.Length; i++)
            {
                x[i] = (float)(curve.XValues[i]);
            }
            var xy = new XyValues(x, curve.YValues);
            return xy.CalculateInterpolatedY((float)xValue);
        }

        /// <summary>
        /// Event from AlignmentRuler used to update curve alignment.
        /// </summary>
        public void AlignmentRulerDragged()
        {
            UpdateCurveAlignment();
        }

        /// <summary>
        /// Will set the chart alignment mode based on the current ruler position.
        /// </summary>
        private void UpdateCurveAlignment()
        {
            // Clamps the ruler first; then NoAlignment gives no alignment, a ruler still outside
            // its limits gives start-at-zero alignment, and otherwise curves are aligned at the
            // ruler position, e.g. a ruler at 120 within limits gives XValueAlignment(120). The
            // chart is rebuilt when a cycle is shown, and readings are refreshed because aligned x
            // values change.
            ChartViewModel.AlignmentRuler.EnsurePositionWithinLimits();
            ChartViewModel.CurveAlignment = NoAlignment ? new NoAlignment() : (!ChartViewModel.AlignmentRuler.IsPositionWithinLimit() ? new StartAtZeroAlignment() : new XValueAlignment (ChartViewModel.AlignmentRuler.Position));

            if (CycleNavigationViewModel.SelectedCycle != null)
            {
                UpdateUserInterface();
            }
            UpdateResponseLineReadings();
        }
    }
}
