/*
 * Presents one queued instrument activity request as a bindable list item, exposing its run state,
 * progress-bar visibility, estimated and remaining runtime text, buffer bottle and per-shelf hotel
 * status. The constructor derives the item type, subscribes to temperature changes, registers a
 * tray-positioning callback keyed by the request id and creates one shelf entry per hotel tray
 * slot unless the instrument is the evaluation type. The owner calls UpdateControls whenever the
 * request changes; it re-raises the request-derived properties and attaches or detaches the hotel
 * state handler depending on whether the activity is ongoing. Shelf entries are refreshed either
 * by the tray-positioning callback or by hotel state events. Dispose undoes the subscriptions and
 * registration and disposes the confirmation and workspace view models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Threading;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    public class InstrumentActionListItemViewModel : ValidatingViewModel, IItemsControlDropTargetViewModel
    {
        /// <summary>
        /// Tolerance, in the units of AnalysisTemperature, within which a single planned
        /// temperature counts as no change: with a current analysis temperature of 37.0, a planned
        /// 37.4 is within tolerance and hides the extended-runtime hint, while 37.6 shows it.
        /// </summary>
        private const float AllowedTemperatureDifference = 0.5f;
        private readonly ILogHandler _logHandler;
        private IControlSoftware _controlSoftware;
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private InstrumentActionRemoveConfirmationViewModel _removeConfirmationViewModel;
        private InstrumentActionAbortConfirmationViewModel _abortConfirmationViewModel;
        /// <summary>
        /// Records whether HotelRunStateChanged is attached, so the add and remove helpers never
        /// subscribe twice or unsubscribe a handler that was never added.
        /// </summary>
        private bool _hotelRunStateMonitored;
        private DelegateCommand _abortRunCommand;
        private DelegateCommand _removeActionCommand;
        private bool _isSelected;
        private int _progressBarValue;
        /// <summary>
        /// Remaining runtime is held as preformatted strings pushed in through the public setters,
        /// unlike the estimated runtime, which is computed from the request on each read.
        /// </summary>
        private string _remainingRuntimeHoursTotal;
        private string _remainingRuntimeMinutesPart;
        private bool _disposed;
        private string _estimatedReadyTime;

        public event EventHandler IsSelectedChanged;

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "View model")]
        public string AutomationId => "ActivityQueueItem";

        /// <summary>
        /// Wires the item to the control software at construction; the matching unsubscription and
        /// callback removal happen only in Dispose, so an item that is never disposed stays
        /// registered.
        /// </summary>
        public InstrumentActionListItemViewModel(ILogHandler logHandler, IControlSoftware controlSoftware,
            IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            _logHandler = logHandler ?? throw new ArgumentNullException(nameof(logHandler));
            logHandler.GetLogger(GetType());
            _instrumentActivityListItem = instrumentActivityListItem;
            _controlSoftware = controlSoftware;
            AddControlSoftwareEventHandlers();

            // Multi-step requests supply their own action id and step type; any other request is
            // typed with an empty id and the ToolDriver step type.
            if (_instrumentActivityListItem is InstrumentActivityQueuedRequestMultiStep instrumentActivityQueuedRequestMultiStep)
            {
                ActionListItemType = ItemTypeHelper.GetActionListItemType(instrumentActivityQueuedRequestMultiStep.ActionType,
                    instrumentActivityQueuedRequestMultiStep.MultiStepActionId, instrumentActivityQueuedRequestMultiStep.MultiStepType);
            }
            else
            {
                ActionListItemType = ItemTypeHelper.GetActionListItemType(_instrumentActivityListItem.ActionType, string.Empty,
                    MultiStepActivityType.ToolDriver);
            }

            ShelfStatusViewModels = new List<ShelfStatusViewModel>();
            // The callback is registered under the request id; Dispose removes it with the same id
            // and delegate, so both must refer to the same request.
            _controlSoftware.AddTrayPositioningUpdateCallback(instrumentActivityListItem.RequestId, TrayPositioningUpdatedCallback);

            // For the evaluation instrument type the list stays empty, so ShowShelfStatus is
            // false, the tooltip is empty and both shelf updaters loop zero times.
            if (_controlSoftware.Instrument.CurrentInstrument.Type != InstrumentType.SolratoEvaluation)
            {
                // Shelves are numbered 1 to MaxTrays and stored at index number minus one, the
                // mapping both shelf updaters rely on.
                for (var shelfNumber = 1; shelfNumber <= controlSoftware.Hotel.MaxTrays; shelfNumber++)
                {
                    ShelfStatusViewModels.Add(new ShelfStatusViewModel(string.Empty, ShelfStatus.NotUsed, PlateUsage.None));
                }
            }

            // Placeholder text until the owner assigns an estimated ready time through the setter.
            EstimatedReadyTime = "Not started";
        }

        /// <summary>
        /// Maps a tray to the 1-based shelf number the callback compares against: an unused tray
        /// gives -1, which matches no shelf; otherwise a positive TrayPositionInHotel wins and zero
        /// or less falls back to the tray Id. A used tray with Id 3 and position 0 lands on shelf
        /// 3; with position 5 it lands on shelf 5.
        /// </summary>
        private static int GetRackTrayShelfPosition(IRackTray tray)
        {
            if (!tray.IsUsed)
            {
                return -1;
            }
            return tray.TrayPositionInHotel > 0 ? tray.TrayPositionInHotel : tray.Id;
        }

        /// <summary>
        /// Rewrites each shelf entry from the given trays: sets its number text, takes the first
        /// tray whose shelf position matches and marks the shelf Used or NotUsed. The trays are
        /// enumerated once per shelf, a second tray mapped to the same shelf is ignored, and trays
        /// whose position exceeds the shelf count are never shown.
        /// </summary>
        public void TrayPositioningUpdatedCallback(IEnumerable<IRackTray> trays)
        {
            for (var shelfNumber = 1; shelfNumber <= ShelfStatusViewModels.Count; shelfNumber++)
            {
                ShelfStatusViewModels[shelfNumber - 1].Number = shelfNumber.ToString(NumberFormatInfo.CurrentInfo);
                var t = trays.FirstOrDefault(rT => GetRackTrayShelfPosition(rT) == shelfNumber);
                // No matching tray, so the shelf is marked NotUsed; its PlateUsage keeps whatever
                // value it had before.
                if (t == null)
                {
                    ShelfStatusViewModels[shelfNumber - 1].ShelfStatus = ShelfStatus.NotUsed;
                }
                else
                {
                    ShelfStatusViewModels[shelfNumber - 1].ShelfStatus = t.IsUsed ? ShelfStatus.Used : ShelfStatus.NotUsed;
                    // Plate usage is only set for used shelves; if neither rack is used, the
                    // previous PlateUsage stays in place.
                    if (t.IsUsed)
                    {
                        // The two instrument types checked here use the EightNeedle plate-usage
                        // values; every other type falls through to the OneNeedle values below.
                        if (_controlSoftware.Instrument.CurrentInstrument.Type == InstrumentType.Solrato8K ||
                            _controlSoftware.Instrument.CurrentInstrument.Type == InstrumentType.Solrato8KPlus)
                        {
                            if (t.SampleRack.IsUsed && t.ReagentRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.EightNeedleBoth;
                            }
                            else if (t.SampleRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.EightNeedleLeftOnly;
                            }
                            else if (t.ReagentRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.EightNeedleRightOnly;
                            }
                        }
                        else
                        {
                            if (t.SampleRack.IsUsed && t.ReagentRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.OneNeedleBoth;
                            }
                            else if (t.SampleRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.OneNeedleLeftOnly;
                            }
                            else if (t.ReagentRack.IsUsed)
                            {
                                ShelfStatusViewModels[shelfNumber - 1].PlateUsage = PlateUsage.OneNeedleRightOnly;
                            }
                        }
                    }
                }
            }

            // Both properties are computed from the shelf entries just changed, which raise no
            // notification on this view model by themselves.
            RaisePropertyChanged(() => ShowShelfStatus);
            RaisePropertyChanged(() => HotelStatusTooltip);
        }

        public object WorkspaceViewModelPending { get; set; }

        public object WorkspaceViewModelRunning { get; set; }

        public object WorkspaceViewModelBlocking { get; set; }

        /// <summary>
        /// Only the temperature event is attached at construction; the hotel state event is
        /// attached later by UpdateControls while the activity is ongoing.
        /// </summary>
        private void AddControlSoftwareEventHandlers()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.TemperatureChanged += ControlSoftwareTemperatureChanged;
            }
        }

        /// <summary>
        /// Called from Dispose; also detaches the hotel handler through its helper, which does
        /// nothing if it was never attached.
        /// </summary>
        private void RemoveControlSoftwareEventHandlers()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.TemperatureChanged -= ControlSoftwareTemperatureChanged;
            }

            RemoveHotelRunStateEventHandlerIfNeeded();
        }

        private void AddHotelRunStateEventHandlerIfNeeded()
        {
            if (_controlSoftware != null && !_hotelRunStateMonitored)
            {
                _controlSoftware.Hotel.StateChanged += HotelRunStateChanged;
                _hotelRunStateMonitored = true;
            }
        }

        private void RemoveHotelRunStateEventHandlerIfNeeded()
        {
            if (_controlSoftware != null && _hotelRunStateMonitored)
            {
                _controlSoftware.Hotel.StateChanged -= HotelRunStateChanged;
                _hotelRunStateMonitored = false;
            }
        }

        public IInstrumentActivityQueuedRequest InstrumentActivityListItem => _instrumentActivityListItem;

        /// <summary>
        /// Most bound properties read straight from the request and have no notification of their
        /// own, so this must be called after every change to the request. Properties with their own
        /// setters (progress value, remaining runtime, ready time) are not raised here.
        /// </summary>
        public void UpdateControls()
        {
            AbortRunCommand.RaiseCanExecuteChanged();
            RemoveActionCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => RunState);
            RaisePropertyChanged(() => NeedAttention);
            RaisePropertyChanged(() => NeedAttentionBetweenSteps);
            RaisePropertyChanged(() => RunName);
            RaisePropertyChanged(() => EstimatedRuntimeContainsHours);
            RaisePropertyChanged(() => EstimatedRuntimeHoursTotal);
            RaisePropertyChanged(() => EstimatedRuntimeMinutesPart);
            RaisePropertyChanged(() => RemoveButtonVisible);
            RaisePropertyChanged(() => AbortButtonVisible);
            RaisePropertyChanged(() => ProgressBarRunningVisible);
            RaisePropertyChanged(() => ProgressBarAbortingVisible);
            RaisePropertyChanged(() => ProgressBarPausedVisible);
            RaisePropertyChanged(() => RemainingRuntimeVisible);
            RaisePropertyChanged(() => TemperatureChangeWillExtendRuntimeVisible);
            RaisePropertyChanged(() => BufferBottle);
            RaisePropertyChanged(() => ShowBuffer);

            _abortConfirmationViewModel?.UpdateControls();

            // Hotel shelf states are only followed while the activity is ongoing; once it ends the
            // handler is detached, so the shelf display keeps its last values.
            if (_instrumentActivityListItem.IsInstrumentActivityOngoing())
            {
                AddHotelRunStateEventHandlerIfNeeded();
            }
            else
            {
                RemoveHotelRunStateEventHandlerIfNeeded();
            }
        }

        /// <summary>
        /// Created on first read and cached; Dispose disposes the cached instance and clears the
        /// field.
        /// </summary>
        public object InstrumentActionRemoveConfirmationViewModel =>
            _removeConfirmationViewModel ?? (_removeConfirmationViewModel =
                new InstrumentActionRemoveConfirmationViewModel(_logHandler, _controlSoftware, _instrumentActivityListItem));

        public object InstrumentActionAbortConfirmationViewModel =>
            _abortConfirmationViewModel ?? (_abortConfirmationViewModel =
                new InstrumentActionAbortConfirmationViewModel(_logHandler, _controlSoftware, _instrumentActivityListItem));

        #region AbortRunCommand

        /// <summary>
        /// Command To Abort Run
        /// </summary>
        public DelegateCommand AbortRunCommand => _abortRunCommand ?? (_abortRunCommand = new DelegateCommand(AbortRun, CanAbortRun));

        /// <summary>
        /// Only opens the abort confirmation by setting IsOpen on the cached confirmation view
        /// model; nothing is aborted by this method itself.
        /// </summary>
        public void AbortRun()
        {
            _abortConfirmationViewModel.IsOpen = true;
        }

        public bool CanAbortRun()
        {
            return true;
        }

        /// <summary>
        /// Whether the abort is offered is decided by the button's visibility, taken from the
        /// request, rather than by CanAbortRun.
        /// </summary>
        public bool AbortButtonVisible => _instrumentActivityListItem.CanAbort;

        #endregion

        #region RemoveActionCommand

        /// <summary>
        /// Command To Remove Run
        /// </summary>
        public DelegateCommand RemoveActionCommand => _removeActionCommand
                                                      ?? (_removeActionCommand = new DelegateCommand(RemoveAction, CanRemoveAction));

        public void RemoveAction()
        {
            _removeConfirmationViewModel.IsOpen = true;
        }

        public bool CanRemoveAction()
        {
            return true;
        }

        /// <summary>
        /// As with abort, the request's CanRemove drives visibility, while CanRemoveAction permits
        /// execution unconditionally.
        /// </summary>
        public bool RemoveButtonVisible => _instrumentActivityListItem.CanRemove;

        #endregion

        #region IsSelected

        /// <summary>
        /// Assigning the current value does nothing, so IsSelectedChanged fires only on a real
        /// change, and always before the PropertyChanged notification.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaiseIsSelectedChanged();
            }
        }

        private void RaiseIsSelectedChanged()
        {
            IsSelectedChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => IsSelected);
        }

        #endregion

        /// <summary>
        /// Name is shown as it is, without formatting.
        /// </summary>
        public string RunName => _instrumentActivityListItem.Name;

        /// <summary>
        /// Multi-step requests are described by their overall multi-step state together with the
        /// current step's state; single-step requests use only their own state.
        /// </summary>
        public string RunState
        {
            get
            {
                string state;
                if (_instrumentActivityListItem is InstrumentActivityQueuedRequestMultiStep request)
                {
                    state = MultistepActionStateToString(request.MultiStepState, request.State, request.ActivityPaused);
                }
                else
                {
                    state = SingleStepActionStateToString(_instrumentActivityListItem.State, _instrumentActivityListItem.ActivityPaused);
                }

                return state;
            }
        }

        public int ProgressBarValue
        {
            get => _progressBarValue;
            set => SetAndRaise(value, () => ProgressBarValue, ref _progressBarValue);
        }

        /// <summary>
        /// A change here also re-raises RemainingRuntimeContainsHours, which is derived from this
        /// string.
        /// </summary>
        public string RemainingRuntimeHoursTotal
        {
            get => _remainingRuntimeHoursTotal;
            set
            {
                if (_remainingRuntimeHoursTotal == value)
                {
                    return;
                }

                _remainingRuntimeHoursTotal = value;
                RaisePropertyChanged(() => RemainingRuntimeHoursTotal);
                RaisePropertyChanged(() => RemainingRuntimeContainsHours);
            }
        }

        /// <summary>
        /// False for null or for the current culture's zero text, so "0" shows minutes only while
        /// "2" shows hours as well.
        /// </summary>
        public bool RemainingRuntimeContainsHours
        {
            get
            {
                return RemainingRuntimeHoursTotal != null && !IsCultureDependentZeroString(RemainingRuntimeHoursTotal);
            }
        }

        public string RemainingRuntimeMinutesPart
        {
            get => _remainingRuntimeMinutesPart;
            set
            {
                if (_remainingRuntimeMinutesPart == value)
                {
                    return;
                }

                _remainingRuntimeMinutesPart = value;
                RaisePropertyChanged(() => RemainingRuntimeMinutesPart);
            }
        }

        /// <summary>
        /// Whole hours of the estimated runtime, truncated: 2 h 50 min gives "2", 45 min gives "0".
        /// Without estimates it returns an empty string.
        /// </summary>
        public string EstimatedRuntimeHoursTotal
        {
            get 
            {
                if (_instrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return string.Empty;
                }
                return ((int)_instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime.TotalHours).ToString(CultureInfo.CurrentCulture);
            }
        }

        public bool EstimatedRuntimeContainsHours
        {
            get
            {
                return EstimatedRuntimeHoursTotal != null && !IsCultureDependentZeroString(EstimatedRuntimeHoursTotal);
            }

        }

        /// <summary>
        /// Compares ordinally with zero formatted in the current culture, the same formatting the
        /// hour strings use; null gives false.
        /// </summary>
        private static bool IsCultureDependentZeroString(string str)
        {
            return str?.Equals(0.ToString(CultureInfo.CurrentCulture), StringComparison.Ordinal) == true;
        }

        /// <summary>
        /// Minutes component of the estimate (not total minutes), rounded up when seconds exceed
        /// 30: 1:12:31 gives "13", 0:12:30 gives "12", and anything under one minute gives "&lt;
        /// 1". Without estimates it returns an empty string.
        /// </summary>
        public string EstimatedRuntimeMinutesPart
        {
            get
            {
                if (_instrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return string.Empty;
                }
                if (_instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime.TotalMinutes < 1)
                {
                    return "< 1";
                }
                if (_instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime.Seconds > 30)
                {
                    return (_instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime.Minutes + 1).ToString(CultureInfo.CurrentCulture);
                }
                return _instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime.Minutes.ToString(CultureInfo.CurrentCulture);
            }
        }

        public string EstimatedReadyTime
        {
            get => _estimatedReadyTime;
            set
            {
                if (_estimatedReadyTime == value)
                {
                    return;
                }

                _estimatedReadyTime = value;
                RaisePropertyChanged(() => EstimatedReadyTime);
            }
        }


        /// <summary>
        /// False without temperature changes in the estimates. With exactly one change it is true
        /// while the analysis temperature is not yet stable, or when the planned maximum lies
        /// outside the tolerance of the current analysis temperature; with more than one change it
        /// is always true. Re-raised on each temperature event and by UpdateControls.
        /// </summary>
        public bool TemperatureChangeWillExtendRuntimeVisible
        {
            get
            {
                var temperatureChanges = GetTemperatureChanges();
                if (temperatureChanges == null)
                {
                    return false;
                }

                if (temperatureChanges.Count == 1)
                {
                    if (!_controlSoftware.Instrument.AnalysisTemperatureStable)
                    {
                        return true;
                    }

                    return !IsTemperatureWithinToleranceToCurrentAnalysisTemperature(temperatureChanges.TemperatureMax);
                }
                return temperatureChanges.Count > 0;
            }
        }

        /// <summary>
        /// Without an instrument this returns false, which makes the single-change case above
        /// report the hint as visible.
        /// </summary>
        private bool IsTemperatureWithinToleranceToCurrentAnalysisTemperature(float temperature)
        {
            if (_controlSoftware?.Instrument == null)
            {
                return false;
            }

            float targetTemperature = _controlSoftware.Instrument.AnalysisTemperature;
            return Math.Abs(targetTemperature - temperature) <= AllowedTemperatureDifference;
        }

        private TemperatureChanges GetTemperatureChanges()
        {
            return _instrumentActivityListItem.RuntimeAndConsumptionEstimates?.TemperatureChanges;
        }

        /// <summary>
        /// Running and paused bars exclude each other through ActivityPaused; both cover the
        /// Running and RequestSentToInstrument states.
        /// </summary>
        public bool ProgressBarRunningVisible =>
            (_instrumentActivityListItem.State == InstrumentActivityRequestState.Running ||
             _instrumentActivityListItem.State == InstrumentActivityRequestState.RequestSentToInstrument) &&
            !_instrumentActivityListItem.ActivityPaused;

        /// <summary>
        /// The aborting bar ignores ActivityPaused and covers both aborting states.
        /// </summary>
        public bool ProgressBarAbortingVisible =>
            (_instrumentActivityListItem.State == InstrumentActivityRequestState.Aborting ||
             _instrumentActivityListItem.State == InstrumentActivityRequestState.AbortingWashing);

        public bool ProgressBarPausedVisible =>
            (_instrumentActivityListItem.State == InstrumentActivityRequestState.Running ||
             _instrumentActivityListItem.State == InstrumentActivityRequestState.RequestSentToInstrument) &&
            _instrumentActivityListItem.ActivityPaused;

        public bool FastAction => _instrumentActivityListItem.FastAction;

        /// <summary>
        /// Remaining runtime is shown in the running and sent states, paused or not.
        /// </summary>
        public bool RemainingRuntimeVisible => ProgressBarRunningVisible || ProgressBarPausedVisible;

        /// <summary>
        /// A zero runtime counts the same as having no estimates at all.
        /// </summary>
        public bool NoEstimatedRunTimeExist => _instrumentActivityListItem?.RuntimeAndConsumptionEstimates == null ||
                                               _instrumentActivityListItem.RuntimeAndConsumptionEstimates.Runtime == TimeSpan.Zero;

        /// <summary>
        /// Gets a value indicating whether the activity needs user input,
        /// either before the activity begins or in between steps of an activity.
        /// </summary>
        public bool NeedAttention => _instrumentActivityListItem.InstrumentActivityNeedsUserInput();

        public bool NeedAttentionBetweenSteps => _instrumentActivityListItem.InstrumentActivityNeedsUserInputBetweenSteps();

        public ActionListItemType ActionListItemType { get; }

        public List<ShelfStatusViewModel> ShelfStatusViewModels { get; }

        /// <summary>
        /// True as soon as any shelf is not NotUsed; an empty shelf list gives false.
        /// </summary>
        public bool ShowShelfStatus => ShelfStatusViewModels.Any(shelfStatusViewModel => shelfStatusViewModel.ShelfStatus != ShelfStatus.NotUsed);

        /// <summary>
        /// Needs both a buffer selector option on the instrument and a non-zero bottle position on
        /// the request.
        /// </summary>
        public bool ShowBuffer => (_controlSoftware.Buffer.SelectorOption != BufferSelectorOption.None)
                                  && (_instrumentActivityListItem.BufferPosition != 0);

        /// <summary>
        /// Position 0 means no bottle and is shown as an empty string.
        /// </summary>
        public string BufferBottle => _instrumentActivityListItem.BufferPosition == 0 ? "" : _instrumentActivityListItem.BufferPosition.ToString();

        /// <summary>
        /// One line per shelf in "Shelf n: status" form; n is the number text set by the tray
        /// callback, so it stays empty until the first callback.
        /// </summary>
        public string HotelStatusTooltip
        {
            get
            {
                var tooltip = new StringBuilder();
                foreach (ShelfStatusViewModel shelfStatusViewModel in ShelfStatusViewModels)
                {
                    tooltip.AppendLine("Shelf " + shelfStatusViewModel.Number + ": " + shelfStatusViewModel.ShelfStatusPresentationString);
                }
                return tooltip.ToString();
            }
        }

        /// <summary>
        /// Failed and UserActionRequired share the same text; Running gives an empty string unless
        /// paused, and paused has no effect on any other state.
        /// </summary>
        public static string SingleStepActionStateToString(InstrumentActivityRequestState state, bool paused)
        {
            var returnedState = string.Empty;
            switch (state)
            {
                case InstrumentActivityRequestState.UserActionRequired:
                case InstrumentActivityRequestState.Failed:
                    returnedState = "Action required";
                    break;
                case InstrumentActivityRequestState.Running:
                    if (paused)
                    {
                        returnedState = "Paused";
                    }
                    break;
                case InstrumentActivityRequestState.Aborting:
                    returnedState = "Aborting";
                    break;
                case InstrumentActivityRequestState.AbortingWashing:
                    returnedState = "Washing";
                    break;
                default:
                    returnedState = string.Empty;
                    break;
            }
            return returnedState;
        }

        /// <summary>
        /// A Running or UserInputRequired multi-step reports "Action required" when its current
        /// step needs user action or has completed. Paused overrides every result, so an aborting,
        /// paused activity shows "Paused".
        /// </summary>
        public static string MultistepActionStateToString(MultiStepActivityState multiStepState, InstrumentActivityRequestState runStepState,
            bool paused)
        {
            var returnedState = string.Empty;
            switch (multiStepState)
            {
                case MultiStepActivityState.Running:
                case MultiStepActivityState.UserInputRequired:
                    if (runStepState == InstrumentActivityRequestState.UserActionRequired || runStepState == InstrumentActivityRequestState.Completed)
                    {
                        returnedState = "Action required";
                    }

                    break;
                case MultiStepActivityState.Aborting:
                    returnedState = "Aborting";
                    break;
                case MultiStepActivityState.AbortingWashing:
                    returnedState = "Washing";
                    break;
                default:
                    returnedState = string.Empty;
                    break;
            }

            if (paused)
            {
                returnedState = "Paused";
            }
            return returnedState;
        }

        /// <summary>
        /// The analysis temperature or its stability may have changed, either of which alters the
        /// extended-runtime hint.
        /// </summary>
        private void ControlSoftwareTemperatureChanged(object sender, TemperatureChangedEventArgs args)
        {
            RaisePropertyChanged(() => TemperatureChangeWillExtendRuntimeVisible);
        }

        /// <summary>
        /// Maps hotel shelf states to display states; a finished shelf is shown as Used, and any
        /// unlisted state as NotUsed.
        /// </summary>
        public static ShelfStatus HotelShelfStatusToShelfStatus(HotelShelfStatus status)
        {
            switch (status)
            {
                case HotelShelfStatus.Finished:
                    return ViewModels.ShelfStatus.Used;
                case HotelShelfStatus.Loaded:
                    return ViewModels.ShelfStatus.Running;
                case HotelShelfStatus.Pending:
                    return ViewModels.ShelfStatus.Reserved;
                case HotelShelfStatus.Alerted:
                    return ViewModels.ShelfStatus.AlertMedium;
                default:
                    return ViewModels.ShelfStatus.NotUsed;
            }
        }

        /// <summary>
        /// Shelf states are matched to entries by index; entries without a corresponding run shelf
        /// state become NotUsed, and extra states beyond the entry count are ignored. Shelf numbers
        /// are left unchanged.
        /// </summary>
        private void HotelRunStateChanged(object sender, SampleHotelStateChangedEventArgs e)
        {
            for (var i = 0; i < ShelfStatusViewModels.Count; i++)
            {
                ShelfStatus shelfStatus = ShelfStatus.NotUsed;
                if (i < e.RunShelfStates.Count)
                {
                    shelfStatus = HotelShelfStatusToShelfStatus(e.RunShelfStates[i].Status);
                }

                ShelfStatusViewModels[i].ShelfStatus = shelfStatus;
            }
            RaisePropertyChanged(() => HotelStatusTooltip);
        }

        #region IItemsControlDropTargetViewModel Members

        /// <summary>
        /// Accepts another item of this type as a drop source, but not this item itself; null and
        /// other types are rejected.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            var dragInstrumentActionListItemViewModel = dragViewModel as InstrumentActionListItemViewModel;
            return dragInstrumentActionListItemViewModel != null && !ReferenceEquals(dragInstrumentActionListItemViewModel, this);
        }

        #endregion

        /// <summary>
        /// Handlers and the tray callback are detached before _controlSoftware is cleared, because
        /// the helpers check it for null and would do nothing afterwards. The _disposed flag makes
        /// repeated calls skip straight to the base class. Workspace view models are disposed only
        /// when they implement IDisposable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEventHandlers();
                    _controlSoftware?.RemoveTrayPositioningUpdateCallback(_instrumentActivityListItem.RequestId,
                        TrayPositioningUpdatedCallback);
                    _controlSoftware = null;

                    if (_abortConfirmationViewModel != null)
                    {
                        _abortConfirmationViewModel.Dispose();
                        _abortConfirmationViewModel = null;
                    }

                    if (_removeConfirmationViewModel != null)
                    {
                        _removeConfirmationViewModel.Dispose();
                        _removeConfirmationViewModel = null;
                    }


                    (WorkspaceViewModelPending as IDisposable)?.Dispose();
                    WorkspaceViewModelPending = null;

                    (WorkspaceViewModelRunning as IDisposable)?.Dispose();
                    WorkspaceViewModelRunning = null;

                    (WorkspaceViewModelBlocking as IDisposable)?.Dispose();
                    WorkspaceViewModelBlocking = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
