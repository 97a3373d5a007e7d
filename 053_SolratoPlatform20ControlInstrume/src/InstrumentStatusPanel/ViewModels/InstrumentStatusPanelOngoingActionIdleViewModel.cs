/*
 * Backs the idle view of the instrument status panel: it shows the instrument's estimated daily
 * standby consumption in millilitres, whether standby is allowed, a matching title, and a command
 * that starts standby. The constructor subscribes to the instrument's standby-state and chip-state
 * events; chip changes only requery the command, while standby changes also re-raise the enabled
 * flag and the title. A start request that comes back as an error is reported by opening a popup
 * with a header message. Dispose unsubscribes from both events and disposes the popup.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class InstrumentStatusPanelOngoingActionIdleViewModel : ValidatingViewModel
    {
        private IControlSoftware _controlSoftware;
        private PopupWindowWithTextViewModel _validationView;
        private bool _isDisposed;

        /// <summary>
        /// Read through the instrument on every access, so each consumption property reflects the
        /// current estimates rather than a stored copy.
        /// </summary>
        private Estimates StandbyConsumptionEstimates 
        {
            get
            {
                return _controlSoftware.Instrument.RuntimeAndConsumption.StandbyEstimates;
            }
        }

        public InstrumentStatusPanelOngoingActionIdleViewModel(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
            // Needs _controlSoftware assigned first, since the subscription goes through its
            // Instrument.
            AddControlSoftwareEventListners();
     

            _validationView = new PopupWindowWithTextViewModel(
                System.Windows.Controls.Primitives.PlacementMode.Right,
                false,
                null,
                null,
                false,
                null,
                null);

            StartStandbyCommand = new DelegateCommand(StartStandby, CanStartStandby);

            // Must run after StartStandbyCommand is created, because UpdateProperties calls
            // RaiseCanExecuteChanged on it; swapping the order would dereference a null command.
            UpdateProperties();
        }

        private void InstrumentOnChipStateChanged(object sender, ChipStateChangedEventArgs chipStateChangedEventArgs)
        {
            StartStandbyCommand.RaiseCanExecuteChanged();
        }

        public PopupWindowWithTextViewModel ValidationViewModel
        {
            get
            {
                return _validationView;
            }
        }

        public DelegateCommand StartStandbyCommand { get; set; }

        public int BufferConsumptionPerDayInMl
        {
            get
            {
                // Integer division truncates: an estimate of 1500 uL yields 1 mL, and anything
                // under 1000 uL shows as 0.
                return StandbyConsumptionEstimates.BufferVolume / 1000; // uL to mL
            }
        }

        public int WaterConsumptionPerDayInMl
        {
            get
            {
                return StandbyConsumptionEstimates.WaterVolume / 1000; // uL to mL
            }
        }

        public int ReagentConsumptionPerDayInMl
        {
            get
            {
                return StandbyConsumptionEstimates.ReagentVolume / 1000; // uL to mL
            }
        }
        
        public bool StandbyEnabled
        {
            get
            {
                return _controlSoftware.StandbyEnabled;
            }
        }

        public bool HasReagentPosition
        {
            get
            {
                return StandbyConsumptionEstimates.HasReagentPosition;
            }
        }

        public string TitleText
        {
            get
            {
                return StandbyEnabled ? "Idle" : "Standby disabled during service";
            }
        }

        private void UpdateProperties()
        {
            RaisePropertyChanged(() => StandbyEnabled);
            RaisePropertyChanged(() => TitleText);
            StartStandbyCommand.RaiseCanExecuteChanged();
        }

        private void StartStandby()
        {
            // Only an Error result produces feedback; any other result type leaves the popup as it
            // was.
            var resultType = _controlSoftware.StartStandby("0").Result;
            if (resultType == InstrumentActivityRequestResult.ResultType.Error)
            {
                ValidationViewModel.HeaderText = "Failed to start standby mode.";
                ValidationViewModel.IsOpen = true;
            }
        }

        private bool CanStartStandby()
        {
            // Both must hold: a docked chip and standby enabled; the chip-state event handler
            // requeries this so the command's enabled state stays current.
            return _controlSoftware.ChipState == ChipState.Docked && StandbyEnabled;
        }

        private void AddControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                // These handlers are detached in Dispose; as long as they stay attached the
                // instrument holds a reference to this view model and keeps calling it.
                _controlSoftware.Instrument.StandbyStateChanged += InstrumentStandbyStateChanged;
                _controlSoftware.Instrument.ChipStateChanged += InstrumentOnChipStateChanged;
            }
        }

        private void RemoveControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.Instrument.StandbyStateChanged -= InstrumentStandbyStateChanged; ;
                _controlSoftware.Instrument.ChipStateChanged -= InstrumentOnChipStateChanged;
            }
        }

        private void InstrumentStandbyStateChanged(object sender, StandbyStateChangedEventArgs e)
        {
            UpdateProperties();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeat Dispose calls skip unsubscribing and popup disposal, while the
            // base Dispose still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEventListners();

                    if (_validationView != null)
                    {
                        _validationView.Dispose();
                    }

                    _validationView = null;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
