using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    /// <summary>
    /// Represents an editor for a given tray.
    /// </summary>
    public class TrayEditorViewModel : TrayViewModel, IElementDragOverViewModel
    {
        private bool _disposed;

        private bool _isTimerStarted;
        private bool _isDragInProgress;
        private readonly IHotelEditorViewModel _hotelEditorViewModel;
        private bool _isExpanded;
        private bool _isPinned;

        public event EventHandler<EventArgs> ExpandedChanged;
        public event EventHandler<EventArgs> PinningChanged;


        /// <summary>
        /// Gets or sets a value indicating whether this view is a Solrato 1.
        /// </summary>
        public bool Solrato1Series { get; set; }

        /// <summary>
        /// The tray index in the tray pan holder, top tray is index 0.
        /// </summary>
        public int TrayIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tray should display its plates.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // When pinned, every assignment goes through even if the value is unchanged, so
                // setting false unpins and collapses the tray.
                if (_isPinned || _isExpanded != value)
                {
                    _isExpanded = value;
                    // Pinning follows expansion: expanding marks the tray pinned and collapsing
                    // unpins it, so the two flags only differ while the IsPinned setter runs.
                    _isPinned = IsExpanded;
                    RaisePropertyChanged(() => IsExpanded);
                    RaisePropertyChanged(() => IsPinned);
                    RaisePropertyChanged(() => IsExpandedOrPinned);
                    ExpandedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a drag event is in progress within the hotel (e.g. about to drop a microplate)
        /// </summary>
        public bool IsDragInProgress
        {
            get { return _isDragInProgress; }
            set
            {
                if (_isDragInProgress == value)
                {
                    return;
                }
                _isDragInProgress = value;
                RaisePropertyChanged(() => IsDragInProgress);
            }
        }

        public ICommand ExpandTrayCommand { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the tray is pinned.
        /// </summary>
        public bool IsPinned
        {
            get => _isPinned;
            set
            {
                _isPinned = value;
                // Routes through IsExpanded so that both flags end up equal and ExpandedChanged
                // fires; because _isPinned is already set, the IsExpanded setter never skips here.
                IsExpanded = _isPinned;
                RaisePropertyChanged(() => IsExpandedOrPinned);
                PinningChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Summary method to return the state of if the tray should be shown as expanded or not
        /// </summary>
        public bool IsExpandedOrPinned => IsExpanded || IsPinned;

        /// <summary>
        /// TrayIndex is zero-based, so the top tray gets the id Hotel.Tray1.
        /// </summary>
        public string AutomationId => FormattableString.Invariant($"Hotel.Tray{TrayIndex + 1}");

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayEditorViewModel" /> class.
        /// </summary>
        /// <param name="method">The method being edited.</param>
        /// <param name="tray">The tray represented by this editor.</param>
        /// <param name="plateFactory">The factory to use to create plates.</param>
        /// <param name="trayIndex">The index of the tray in the hotel.</param>
        /// <param name="trayCapabilities">The tray <see cref="InstrumentHotelTrayCapabilities"/>.</param>
        /// <param name="availableRackDefinitions">List of <see cref="RackDefinition"/>.</param>
        /// <param name="positioningHandler">The <see cref="IPositioningHandler"/> containing the list of rack definitions.</param>
        /// <param name="dialogService">Access to dialog service to notify user of delayed rack selection.</param>
        /// <param name="hotelEditorViewModel">The <see cref="IHotelEditorViewModel"/> of this editor.</param>
        /// <param name="gxPPublishedMode">The state of the published gxp method</param>
        /// <param name="isGxPmode">The state of the GxPMode</param>
        public TrayEditorViewModel(Method method, PositioningTray tray, IPlateViewModelFactory plateFactory, int trayIndex, InstrumentHotelTrayCapabilities trayCapabilities, System.Collections.Generic.IEnumerable<RackDefinition> availableRackDefinitions, IPositioningHandler positioningHandler, IDialogService dialogService, IHotelEditorViewModel hotelEditorViewModel, bool gxPPublishedMode, bool isGxPmode)
        {
            TrayIndex = trayIndex;
            _hotelEditorViewModel = hotelEditorViewModel;

            // Plate index i is the position index in the tray; each plate is offered only the rack
            // definitions its position capability allows.
            Plates = tray.Select((p, i) => new PlateViewModel(method, tray, plateFactory, trayIndex, i, availableRackDefinitions
                    .Where(rackId => trayCapabilities.GetPlatePositionCapabilities(i).IsAllowed(rackId.FileNameWithoutExtension))
                    .ToList(), positioningHandler, dialogService, hotelEditorViewModel, gxPPublishedMode, isGxPmode))
                .ToList();
            // A method with exactly one channel selection is treated as the Solrato 1 series.
            Solrato1Series = method.ChannelSelections.Count == 1;

            ExpandTrayCommand = new DelegateCommand(() => IsExpanded = true);
        }

        /// <summary>
        /// On setting default the state should be IsExpanded
        /// </summary>
        public void SetDefaultExpanded()
        {
            IsExpanded = true;
            RaisePropertyChanged(() => IsPinned);
        }
        
        public new void PositioningUpdated()
        {
            Plates.ForEach(p => p.PositioningUpdated());
            RaisePropertyChanged(() => IsPinned);
            RaisePropertyChanged(() => IsExpandedOrPinned);
            // Run after raising property changes so the hotel sees this tray's current state when
            // collapsing the others.
            _hotelEditorViewModel.CollapseAllTraysExceptLast(this);
        }

        public void DragEnter(object dragViewModel)
        {
            IsDragInProgress = true;
            // If the drag has not left this tray within 300 ms, then expand this tray
            if (_isTimerStarted)
            {
                return;
            }

            _isTimerStarted = true;
            // A new timer is created for each hover; it is stopped in the tick handler, which
            // keeps it from firing again.
            var hoverTimer = new DispatcherTimer();
            hoverTimer.Tick += DispatcherTimerOnTick;
            hoverTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            hoverTimer.Start();
        }

        private void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
            var hoverTimer = sender as DispatcherTimer;
            if (hoverTimer == null)
            {
                return;
            }

            hoverTimer.Stop();
            _isTimerStarted = false;

            // If DragLeave ran before the timer fired, the tray stays collapsed.
            if (!IsDragInProgress)
            {
                return;
            }

            IsExpanded = true;
            // Cleared after expanding so that a later drag over this tray starts a new hover
            // timer.
            IsDragInProgress = false;
        }

        public void DragLeave(object dragViewModel)
        {
            IsDragInProgress = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Free managed resources
                if (disposing)
                {
                    foreach (var plate in Plates)
                    {
                        plate.Dispose();
                    }
                    // The list is emptied after disposal, so later calls such as
                    // RefreshGxPPlateTypeLocks do nothing.
                    Plates.Clear();
                }
            }
            // Set even when called from the finalizer path, so a later Dispose(true) skips plate
            // disposal.
            _disposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// When the GxP mode is toggled all plates may need to be locked or unlocked
        /// </summary>
        public void RefreshGxPPlateTypeLocks()
        {
            foreach (var plate in Plates)
            {
                plate.RefreshGxPPlateTypeLock();
            }
        }
    }
}
