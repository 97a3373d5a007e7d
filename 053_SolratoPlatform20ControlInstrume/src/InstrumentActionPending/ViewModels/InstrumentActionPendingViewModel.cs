/*
 * Builds the pending-action panel for an entry in the instrument activity queue, along with the
 * tray, shelf and hotel view models that show where racks sit. At construction,
 * InstrumentActionPendingViewModel picks one child view model from the request's state, action
 * type and instrument series, and exposes it through UserInteractionViewModel; UpdateUserControls
 * and Dispose then fan out to whichever children exist. MdlTrayViewModel and MethodTrayViewModel
 * describe one tray, and ShelfViewModel holds one tray slot and relays drag-and-drop events from
 * its content. SmallHotelViewModel lays out one or two shelves, swaps their trays on request and
 * pushes the new positions to the control software.
 */
using System;
using Solrato.Platform20.Common.AssayManagement;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;
using JetBrains.Annotations;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    /// <summary>
    /// Hosts the user interaction panel of one queued instrument request, choosing which child view
    /// model to build from the request's action type and the current instrument's series.
    /// </summary>
    public class InstrumentActionPendingViewModel : ValidatingViewModel
    {
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        public InstrumentActionPendingSeries8TrayPositionSelectionViewModel TrayPositionSelection8KViewModel { get; set; }
        public InstrumentActionPendingSeries1TrayPositionSelectionViewModel TrayPositionSelectionSeries1ViewModel { get; set; }

        public InstrumentActionPendingSetTemperatureViewModel SetTemperatureViewModel { get; set; }
        public InstrumentActionPendingImmobilizationCheckpointViewModel ImmobilizationCheckpointViewModel { get; set; }
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        private readonly AssayManager _assayManager;
        private readonly IInstrumentCommandConfiguration _configuration;
        private readonly IImmobilizationLevelProvider _immobilizationLevelProvider;
        private readonly InstrumentActionDataProvider _instrumentActionDataProvider;
        private readonly MethodBuilderConfiguration _methodBuilderConfiguration;
        private object _userActionViewModel;
        /// <summary>
        /// Holds whichever child view model was built for the request, typed as object so a single
        /// view can present any of them. It stays null when the state or action type calls for no
        /// panel.
        /// </summary>
        public object UserInteractionViewModel
        {
            get => _userActionViewModel;
            set
            {
                // Compares by reference and skips the notification when the same child is assigned
                // again.
                if (_userActionViewModel == value) return;
                _userActionViewModel = value;
                RaisePropertyChanged(() => UserInteractionViewModel);
            }
        }
        
        /// <summary>
        /// Every dependency is stored before ProcessUserInteractionViewModel runs, because the
        /// child constructors receive these fields. UpdateUserControls then refreshes whichever
        /// child was just created.
        /// </summary>
        public InstrumentActionPendingViewModel(IControlSoftware controlSoftware, 
                                                IDialogService dialogService, 
                                                AssayManager assayManager, 
                                                IInstrumentActivityQueuedRequest listItem,
                                                IInstrumentCommandConfiguration configuration,
                                                IImmobilizationLevelProvider immobilizationLevelProvider,
                                                InstrumentActionDataProvider instrumentActionDataProvider,
                                                MethodBuilderConfiguration methodBuilderConfiguration)
        {
            _configuration = configuration;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _assayManager = assayManager;
            _instrumentActivityListItem = listItem;
            _immobilizationLevelProvider = immobilizationLevelProvider;
            _instrumentActionDataProvider = instrumentActionDataProvider;
            _methodBuilderConfiguration = methodBuilderConfiguration;
            ProcessUserInteractionViewModel();
            UpdateUserControls();
        }

        /// <summary>
        /// The null-conditional calls let this run with any mix of children present; the
        /// constructor creates at most one of them.
        /// </summary>
        public void UpdateUserControls()
        {
            TrayPositionSelection8KViewModel?.UpdateUserControls();
            TrayPositionSelectionSeries1ViewModel?.UpdateUserControls();
            SetTemperatureViewModel?.UpdateUserControls();
            ImmobilizationCheckpointViewModel?.UpdateUserControls();
            _interactiveRunActionPendingViewModel?.UpdateUserControls();
        }


        private void ProcessUserInteractionViewModel()
        {
            // With no request there is nothing to act on, so UserInteractionViewModel stays null.
            if (_instrumentActivityListItem == null) return;
            // Only requests that need user action, are ready to be sent, or sit in a stopped queue
            // get a panel; for any other state no child is created.
            if (_instrumentActivityListItem.State != InstrumentActivityRequestState.UserActionRequired 
                && _instrumentActivityListItem.State != InstrumentActivityRequestState.ReadyToBeSent 
                && _instrumentActivityListItem.State != InstrumentActivityRequestState.QueueStopped) return;

            // The four method-type runs share the tray position selection panel. ToolDriver, and
            // any action type not listed, gets no panel.
            switch (_instrumentActivityListItem.ActionType)
            {
                case RunTypeEnumeration.Mdl:
                case RunTypeEnumeration.MethodBuilder:
                case RunTypeEnumeration.Immobilization:
                case RunTypeEnumeration.Griffin:
                    CreateUserInteractionViewModelMethod();
                    break;
                case RunTypeEnumeration.SetAnalysisTemperature:
                    CreateUserInteractionViewModelSetTemperature(TemperatureType.Analysis);
                    break;
                case RunTypeEnumeration.SetTrayTemperature:
                    CreateUserInteractionViewModelSetTemperature(TemperatureType.Tray);
                    break;
                case RunTypeEnumeration.InteractiveRun:
                    CreateUserInteractionViewModelInteractiveRun();
                    break;
                case RunTypeEnumeration.ToolDriver:
                    break;
                case RunTypeEnumeration.ImmobilizationCheckpoint:
                    CreateUserInteractionViewModelImmobilizationCheckpoint();
                    break;
            }
        }

        private void CreateUserInteractionViewModelMethod()
        {
            // Series 8 is checked first. An instrument that is neither series 8 nor series 1
            // leaves both tray selectors and UserInteractionViewModel unset.
            if (_controlSoftware.Instrument.CurrentInstrument.Type.IsSeries8InstrumentType())
            {
                TrayPositionSelection8KViewModel = new InstrumentActionPendingSeries8TrayPositionSelectionViewModel(_instrumentActivityListItem, _controlSoftware, _assayManager, _dialogService);
                UserInteractionViewModel = TrayPositionSelection8KViewModel;
            }
            else if (_controlSoftware.Instrument.CurrentInstrument.Type.IsSeries1InstrumentType())
            {
                TrayPositionSelectionSeries1ViewModel = new InstrumentActionPendingSeries1TrayPositionSelectionViewModel(_instrumentActivityListItem, _controlSoftware, _assayManager, _dialogService);
                UserInteractionViewModel = TrayPositionSelectionSeries1ViewModel;
            }
        }

        /// <summary>
        /// Kept in a field, not a public property, but still included in UpdateUserControls.
        /// </summary>
        private InstrumentActionInteractiveRunActionPendingViewModel _interactiveRunActionPendingViewModel;
        private void CreateUserInteractionViewModelInteractiveRun()
        {
            // The flow paths listed in the instrument's flow system capabilities are handed to the
            // interactive run panel together with the shared services.
            var availableFlowPaths = _controlSoftware.Instrument.SystemConfiguration.Capabilities.FlowSystemCapabilities.FlowPaths;
            _interactiveRunActionPendingViewModel = new InstrumentActionInteractiveRunActionPendingViewModel(_controlSoftware, _assayManager, _instrumentActivityListItem, _methodBuilderConfiguration, availableFlowPaths, _dialogService);
            UserInteractionViewModel = _interactiveRunActionPendingViewModel;
        }

        private void CreateUserInteractionViewModelSetTemperature(TemperatureType temperatureType)
        {
            SetTemperatureViewModel = new InstrumentActionPendingSetTemperatureViewModel(_instrumentActivityListItem, _controlSoftware, _dialogService, _configuration, temperatureType);
            UserInteractionViewModel = SetTemperatureViewModel;
        }

        private void CreateUserInteractionViewModelImmobilizationCheckpoint()
        {
            // The checkpoint data provider is fetched by the request id and sized by the
            // instrument's channel count and flow cells per channel.
            var immobilizationCheckpointDataProvider = _instrumentActionDataProvider.GetImmobilizationCheckpointDataProvider(_instrumentActivityListItem.RequestId, _controlSoftware.Instrument.MaxChannels, _controlSoftware.Instrument.MaxFlowCellsPerChannel);
            ImmobilizationCheckpointViewModel = new InstrumentActionPendingImmobilizationCheckpointViewModel(_instrumentActivityListItem, _controlSoftware, _immobilizationLevelProvider, immobilizationCheckpointDataProvider);
            UserInteractionViewModel = ImmobilizationCheckpointViewModel;
        }

        private bool _isDisposed;
        /// <summary>
        /// Disposes and clears the child properties only on the first call with disposing true,
        /// since _isDisposed then guards repeats; base.Dispose still runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    TrayPositionSelection8KViewModel?.Dispose();
                    TrayPositionSelection8KViewModel = null;
                    TrayPositionSelectionSeries1ViewModel?.Dispose();
                    TrayPositionSelectionSeries1ViewModel = null;
                    SetTemperatureViewModel?.Dispose();
                    SetTemperatureViewModel = null;
                    ImmobilizationCheckpointViewModel?.Dispose();
                    ImmobilizationCheckpointViewModel = null;
                }

                _isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Describes one rack tray for MDL runs: LeftRackInfo reports the sample rack and RightRackInfo
    /// the reagent rack.
    /// </summary>
    public class MdlTrayViewModel : TrayViewModelBase
    {
        public MdlTrayViewModel(IRackTray rackTray, IInstrumentActivityQueuedRequest instrumentActivityListItem) : base(rackTray, instrumentActivityListItem)
        {
            
        }
        public string LeftRackInfo
        {
            get
            {
                var noInfo = "Not used";
                // A tray with no sample rack reads "Not used".
                if (RackTray.SampleRack == null) return noInfo;

                // Joins the user-defined id and the name with ", ". For example, id R1 and name
                // Plasma give "R1, Plasma", no id gives just "Plasma", and an id with an empty
                // name gives "R1, ".
                var rackInfo = string.IsNullOrEmpty(RackTray.SampleRack.UserDefinedId) ? string.Empty : RackTray.SampleRack.UserDefinedId + ", ";
                var rackName = string.IsNullOrEmpty(RackTray.SampleRack.Name) ? string.Empty : RackTray.SampleRack.Name;
                noInfo = rackInfo + rackName;
                return noInfo;
            }
        }
        
        public string RightRackInfo
        {
            get
            {
                var noInfo = "Not used";
                // Same rule as LeftRackInfo, applied to the reagent rack.
                if (RackTray.ReagentRack == null) return noInfo;
                
                var rackInfo = string.IsNullOrEmpty(RackTray.ReagentRack.UserDefinedId) ? string.Empty : RackTray.ReagentRack.UserDefinedId + ", ";
                var rackName = string.IsNullOrEmpty(RackTray.ReagentRack.Name) ? string.Empty : RackTray.ReagentRack.Name;
                noInfo = rackInfo + rackName;
                return noInfo;
            }
        }

        public int TrayNumber
        {
            get { return RackTray.Id; }
        }

    }

    /// <summary>
    /// Tray for method runs; it builds a hotel TrayViewModel from the method model stored in the
    /// request's queue manager.
    /// </summary>
    public class MethodTrayViewModel : TrayViewModelBase
    {
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;

        public MethodTrayViewModel(IRackTray rackTray, IPlateViewModelFactory plateFactory, IInstrumentActivityQueuedRequest instrumentActivityListItem)
            : base(rackTray, instrumentActivityListItem)
        {
            _instrumentActivityListItem = instrumentActivityListItem;
            // The explicit cast needs the MethodModel to be the common Method type, otherwise it
            // throws InvalidCastException. A missing run parameter yields a null method.
            var method = (Solrato.Platform20.Common.MethodBuilderModel.Models.Method)_instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun()?.MethodModel;
            // Any missing piece (no method, no tray list, an empty list or a null entry) returns
            // early and leaves TrayViewModel null, hence CanBeNull.
            if (method?.Hotel.Trays == null) return;
            if (method.Hotel.Trays.Count == 0) return;
            // RackTray.Id is 1-based, so tray 1 maps to Trays[0].
            if (method.Hotel.Trays[RackTray.Id - 1] == null) return;

            // TrayPositionInHotel is also 1-based and is passed here zero-based, so shelf 2
            // becomes index 1.
            TrayViewModel = new HotelPresentation.ViewModels.TrayViewModel(method, method.Hotel.Trays[RackTray.Id - 1], plateFactory, RackTray.TrayPositionInHotel - 1, false, false);

        }

        /// <summary>
        /// Trays can be repositioned only while the request waits for user action.
        /// </summary>
        public bool TrayPositionEnabled { get { return _instrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired; } }
        [CanBeNull]
        public HotelPresentation.ViewModels.TrayViewModel TrayViewModel { get; }

    }

    /// <summary>
    /// One shelf slot in a hotel. It holds a tray view model, re-raises drops from that tray as its
    /// own TrayDroppedEvent, and tracks drag hover and preview state.
    /// </summary>
    public class ShelfViewModel : ValidatingViewModel
    {
        public DelegateCommand CloseDetailsCommand { get; }

        /// <summary>
        /// 1-based shelf number, written into each tray placed on this shelf.
        /// </summary>
        private readonly int _shelfNumber;

        public string ShelfName { get; set; }
        public bool HasShelfName => !string.IsNullOrEmpty(ShelfName);

        private TrayViewModelBase _content;
        public TrayViewModelBase Content
        {
            get => _content;
            set
            {
                if (ReferenceEquals(value, _content))
                    return;

                // Handlers move from the old content to the new one, so only the tray currently on
                // this shelf reports to it.
                _content.TrayDroppedEvent -= OnTrayDroppedEvent;
                _content.TrayDragEnterEvent -= OnTrayDragEnterEvent;
                _content.TrayDragLeaveEvent -= OnTrayDragLeaveEvent;

                _content = value;

                // Placing a tray here rewrites its TrayPositionInHotel to this shelf's number; for
                // example, a tray dropped on the Lower shelf gets position 2.
                if (_content.RackTray != null)
                    _content.RackTray.TrayPositionInHotel = _shelfNumber; //keep the internal tray position in positioning sync. 

                _content.TrayDroppedEvent += OnTrayDroppedEvent;
                _content.TrayDragEnterEvent += OnTrayDragEnterEvent;
                _content.TrayDragLeaveEvent += OnTrayDragLeaveEvent;
                RaisePropertyChanged(() => Content);
                // IsEmpty depends on Content, so it is announced as well.
                RaisePropertyChanged(() => IsEmpty);
            }
        }

        /// <summary>
        /// A shelf holding the EmptyTrayViewModel placeholder counts as empty, the same as no
        /// content at all.
        /// </summary>
        public bool IsEmpty => Content == null || Content is EmptyTrayViewModel;

        private TrayViewModelBase _dragAndDropContent;
        /// <summary>
        /// The tray currently dragged over this shelf; it is set on drag enter and cleared on leave
        /// or drop.
        /// </summary>
        public TrayViewModelBase DragAndDropContent
        {
            get => _dragAndDropContent;
            set
            {
                if (ReferenceEquals(value, _dragAndDropContent)) return;
                _dragAndDropContent = value;
                RaisePropertyChanged(() => DragAndDropContent);
            }
        }

        private bool _isDragOver;
        public bool IsDragOver
        {
            get => _isDragOver;
            set
            {
                if (value == _isDragOver) return;
                _isDragOver = value;
                RaisePropertyChanged(() => IsDragOver);
            }
        }

        private bool _showPreview;

        public bool ShowPreview
        {
            get => _showPreview;
            set
            {
                if (_showPreview == value) return;

                _showPreview = value;
                RaisePropertyChanged(() => ShowPreview);

                // Listeners are told of every real change of ShowPreview, with null event
                // arguments.
                PreviewToggled?.Invoke(this, null);
            }
        }

        public event EventHandler<TrayDroppedEventArgs> TrayDroppedEvent;
        public event EventHandler PreviewToggled;

        /// <summary>
        /// Starts with an EmptyTrayViewModel assigned straight to the field and wired by hand,
        /// bypassing the Content setter, which would first unsubscribe from the previous content.
        /// </summary>
        public ShelfViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem, string name, int shelfNumber)
        {
            _shelfNumber = shelfNumber;
            ShelfName = name;

            // Closing the details only hides the preview.
            CloseDetailsCommand = new DelegateCommand(() =>
            {
                ShowPreview = false;
            });

            _content = new EmptyTrayViewModel(instrumentActivityListItem);
            _content.TrayDroppedEvent += OnTrayDroppedEvent;
            _content.TrayDragEnterEvent += OnTrayDragEnterEvent;
            _content.TrayDragLeaveEvent += OnTrayDragLeaveEvent;
        }

        private void OnTrayDragLeaveEvent(object sender, TrayDroppedEventArgs trayDroppedEventArgs)
        {
            IsDragOver = false;
            DragAndDropContent = null;
        }

        /// <summary>
        /// Shows which tray is hovering so the view can display it before the drop.
        /// </summary>
        private void OnTrayDragEnterEvent(object sender, TrayDroppedEventArgs trayDroppedEventArgs)
        {
            IsDragOver = true;
            DragAndDropContent = trayDroppedEventArgs.DroppedTray;
        }

        /// <summary>
        /// Clears the hover state before passing the drop upward with this shelf as the sender, so
        /// the listener knows which shelf received it.
        /// </summary>
        private void OnTrayDroppedEvent(object sender, TrayDroppedEventArgs trayDroppedEventArgs)
        {
            IsDragOver = false;
            DragAndDropContent = null;
            TrayDroppedEvent?.Invoke(this, trayDroppedEventArgs);
        }

        private bool _disposed;

        /// <summary>
        /// Detaches and disposes the current content once. The hovered tray is only released
        /// through its setter, which raises a change notification; it is not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_content != null)
                    {
                        _content.TrayDroppedEvent -= OnTrayDroppedEvent;
                        _content.TrayDragEnterEvent -= OnTrayDragEnterEvent;
                        _content.TrayDragLeaveEvent -= OnTrayDragLeaveEvent;
                        _content.Dispose();
                        _content = null;
                    }

                    if (_dragAndDropContent != null)
                        DragAndDropContent = null;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A hotel of either a single unnamed shelf numbered 1, or an Upper shelf (1) and a Lower shelf
    /// (2).
    /// </summary>
    public class SmallHotelViewModel : HotelViewModelBase
    {
        private bool _isSingleShelf;
        public SmallHotelViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem, IControlSoftware controlSoftware, bool isSingleShelf)
            : base(instrumentActivityListItem, controlSoftware)
        {
            _isSingleShelf = isSingleShelf;

            if (_isSingleShelf)
                AddShelf(new ShelfViewModel(instrumentActivityListItem, string.Empty, 1));
            else
            {
                AddShelf(new ShelfViewModel(instrumentActivityListItem, "Upper", 1));
                AddShelf(new ShelfViewModel(instrumentActivityListItem, "Lower", 2));
            }

            DisplayRackTrayInfo(instrumentActivityListItem);

            // The command's enabled state comes from CanSwitchPositions and is re-queried in
            // UpdatePositioning.
            SwitchPositionsCommand = new DelegateCommand(SwitchPositions, () => CanSwitchPositions);
        }

        public ShelfViewModel UpperShelf
        {
            // Always present, since the constructor adds at least one shelf.
            get { return Shelves[0]; }
        }

        public ShelfViewModel LowerShelf
        {
            // Null on a single-shelf hotel.
            get { return Shelves.Count > 1 ? Shelves[1] : null; }
        }

        public DelegateCommand SwitchPositionsCommand { get; }

        public bool IsSingleShelf => _isSingleShelf;

        /// <summary>
        /// Swapping needs a two-shelf hotel and a request awaiting user action.
        /// </summary>
        public bool CanSwitchPositions => InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired && !_isSingleShelf;

        private void SwitchPositions()
        {
            // Shows the busy cursor for the swap and the control-software update that follows.
            BusyMouseCursor.Show();
            // Swaps through the Content setters, which also rewrite each tray's
            // TrayPositionInHotel: the tray that was upper becomes 2 and the one that was lower
            // becomes 1.
            var tempContent = UpperShelf.Content;
            UpperShelf.Content = LowerShelf.Content;
            LowerShelf.Content = tempContent;
            // only need to change the tray positioning of trays, not anything in the methods. The rest of the methodrun is already in the queue. 
            ControlSoftware.UpdateTrayPositioning(InstrumentActivityListItem.RequestId, TraysUsedInMethod);
        }

        /// <summary>
        /// Only re-evaluates whether switching is allowed; the tray positions themselves are not
        /// touched here.
        /// </summary>
        public override void UpdatePositioning()
        {
            SwitchPositionsCommand.RaiseCanExecuteChanged();
        }
    }
}
