/*
 * Drives the chip details form of the chip change tool for either docking a new chip or undocking
 * the current one, as set by the constructor flag. The form is first filled from the instrument's
 * current chip, or with defaults when there is none. Each setter validates its input and
 * re-queries the send command, so the command becomes available only once all three input flags
 * hold and the activity step is waiting for input. Sending checks the connection and chip state
 * before asking the control software to start the dock or undock step. Owners call Update when the
 * activity state changes, because this class does not observe that state itself.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Formatting;
    using Solrato.Platform20.Common.Validation;
    using DAL.Entity.Models;
    using Interfaces;
    using Interfaces.Defines;
    using Interfaces.InstrumentActivityQueue;

    public class ChangeChipToolChipDetailsViewModel : ValidationBase
    {
        private readonly IControlSoftware _controlSoftware;

        private readonly IDialogService _dialogService;

        /// <summary>
        /// Shared multi-step activity whose state decides whether input is enabled and whether
        /// sending is allowed; its RequestId ties the dock or undock step to this activity.
        /// </summary>
        private readonly InstrumentActivityQueuedRequestMultiStep _instrumentActivity;

        /// <summary>
        /// One flag per field, set by the matching setter; CanSendToInstrument requires all three
        /// only when docking.
        /// </summary>
        private bool _inputOkType;

        private bool _inputOkId;

        private bool _inputOkLotNumber;

        private IChipType _selectedType;

        private string _id;

        private string _lotNumber;

        private DelegateCommand _sendToInstrumentCommand;

        private bool _isDisposed;

        public ReadOnlyCollection<IChipType> SupportedTypes { get; private set; }

        public bool IsDock { get; }

        /// <summary>
        /// Length limits passed to ValidateString for the lot number and Id fields.
        /// </summary>
        public static int MaxTextFieldLengthLotNumber => 50;
        public static int MaxTextFieldLengthId => 50;
        
        public OpenChipDoorViewModel OpenChipDoorViewModel { get; }

        public bool OpenChipDoorViewModelVisible => OpenChipDoorViewModel != null;

        public ChangeChipToolChipDetailsViewModel(bool dockChip,
            InstrumentActivityQueuedRequestMultiStep instrumentActivityListItem,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            OpenChipDoorViewModel openChipDoorViewModel)
        {
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            IsDock = dockChip;
            OpenChipDoorViewModel = openChipDoorViewModel;

            _instrumentActivity = instrumentActivityListItem;

            // Must run before UpdateUserControlsWithInstrumentSettings, which calls
            // SupportedTypes.ToList() and would fail on a null collection.
            PopulateChipTypeControl();

            // The flags start false and are then set again by the setters that
            // UpdateUserControlsWithInstrumentSettings calls.
            _inputOkType = false;
            _inputOkId = false;
            _inputOkLotNumber = false;

            UpdateUserControlsWithInstrumentSettings();
        }

        /// <summary>
        /// Re-evaluates the send command and InputEnabled, both of which read the activity's state,
        /// which can change outside this class.
        /// </summary>
        public void Update()
        {
            SendToInstrumentCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => InputEnabled);
        }

        private void RestoreChipValues(bool resetInputValues)
        {
            if (resetInputValues)
            {
                UpdateUserControlsWithInstrumentSettings();
            }
            else
            {
                // Assigning each field back through its own setter reruns validation, recomputes
                // the input flags and raises change notifications, without changing any value.
                SelectedType = _selectedType;
                Id = _id;
                LotNumber = _lotNumber;
            }
        }
      
        /// <summary>
        /// With true, the form is reloaded from the instrument's current chip; with false, the
        /// values already entered are kept and validated again.
        /// </summary>
        public void ResetToUserInputRequired(bool resetInputValues)
        {
            RestoreChipValues(resetInputValues);
            Update();
        }

        private void PopulateChipTypeControl()
        {
            SupportedTypes = _controlSoftware.SupportedChipTypes;
            RaisePropertyChanged(() => SupportedTypes);
        }

        private void UpdateUserControlsWithInstrumentSettings()
        {
            var chip = _controlSoftware.CurrentChip;

            if (chip != null)
            {
                // Matches the chip type case-insensitively by upper-casing both Ids with the
                // invariant culture, so "abc" matches "ABC"; if nothing matches, Find returns null
                // and the type flag stays false.
                SelectedType = SupportedTypes.ToList().Find(x => x.Id.ToUpper(CultureInfo.InvariantCulture) == chip.ChipType.ToUpper(CultureInfo.InvariantCulture));
                Id = chip.Name;
                LotNumber = chip.LotNumber;
            }
            else
            {
                SelectedType = null;
                // With no current chip, the Id defaults to the current UTC date as formatted by
                // Formatter, the lot number is left empty and no type is selected.
                Id = Formatter.FormatDate(System.DateTime.UtcNow);
                LotNumber = string.Empty;
            }

            RaisePropertyChanged(() => SendToInstrumentButtonLabel);
            SendToInstrumentCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => DockType);
            RaisePropertyChanged(() => InputEnabled);
        }

        public string DockType
        {
            get
            {
                // "New chip" when docking, "Current chip" when undocking.
                var dockType = "New chip";

                if (!IsDock)
                {
                    dockType = "Current chip";
                }

                return dockType;
            }
        }

        public IChipType SelectedType
        {
            get
            {
                return _selectedType;
            }

            set
            {
                _selectedType = value;
                // A null selection, such as no match being found in SupportedTypes, marks the type
                // input as not valid.
                _inputOkType = value != null;
                RaisePropertyChanged(() => SelectedType);
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Empty string when no type is selected; otherwise the type's DisplayName.
        /// </summary>
        public string SelectedTypeName 
        {
            get
            {
                if (SelectedType != null)
                {
                    return SelectedType.DisplayName;
                }

                return string.Empty;
            }
        }

        //  ReSharper disable once MemberCanBePrivate.Global
        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                // A null Id is treated as invalid without running validation; otherwise the
                // validation result is passed through HandleStringValidation, which returns the
                // flag.
                _inputOkId = false;
                if(_id != null)
                {
                    // Validated with canBeEmpty false, unlike the lot number, and limited to
                    // MaxTextFieldLengthId characters.
                    _inputOkId = HandleStringValidation(() => Id, ValidateString(false, value, MaxTextFieldLengthId));
                }
               
                RaisePropertyChanged(() => Id);
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        public string LotNumber
        {
            get
            {
                return _lotNumber;
            }

            set
            {
                _lotNumber = value;
                _inputOkLotNumber = false;
                if (_lotNumber != null)
                {
                    // Validated with canBeEmpty true, so an empty lot number can still count as
                    // valid within the length limit.
                    _inputOkLotNumber = HandleStringValidation(() => LotNumber, ValidateString(true, value, MaxTextFieldLengthLotNumber));
                }
              
                RaisePropertyChanged(() => LotNumber);
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Builds a ValidationString with the given empty rule and maximum length, then returns its
        /// result for the value.
        /// </summary>
        public static StringValidationResult ValidateString(bool canBeEmpty, string toValidate, int maxLength)
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            var stringValidation = new ValidationString(canBeEmpty, maxLength);
            return stringValidation.Validate(toValidate);
        }

        public string SendToInstrumentButtonLabel
        {
            get
            {
                var sendToInstrumentButtonLabel = "Undock chip";

                if (IsDock)
                {
                    sendToInstrumentButtonLabel = "Dock chip";
                }

                return sendToInstrumentButtonLabel;
            }
        }

        public bool InputEnabled
        {
            get
            {
                // Editing is possible only in dock mode, and only while the activity is waiting
                // for input, has not started its first action, or has been aborted; undock mode is
                // always read-only.
                return IsDock && (_instrumentActivity.MultiStepState == MultiStepActivityState.UserInputRequired ||
                                  _instrumentActivity.MultiStepState == MultiStepActivityState.FirstActionNotStarted ||
                                  _instrumentActivity.MultiStepState == MultiStepActivityState.Aborted);
            }
        }

        public DelegateCommand SendToInstrumentCommand
        {
            // Created lazily on first access; the setters touch this property, so the command
            // already exists by the end of the constructor.
            get { return _sendToInstrumentCommand ?? (_sendToInstrumentCommand = new DelegateCommand(SendToInstrument, CanSendToInstrument)); }
        }

        public bool CanSendToInstrument()
        {
            // Both modes require the activity to need input, have no completed input and not be
            // running unless aborting; docking also requires all three inputs to be valid.
            if (IsDock)
            {
                return _instrumentActivity.InstrumentActivityNeedsUserInput() &&
                       !_instrumentActivity.IsInstrumentActivityInputCompleted() &&
                       !_instrumentActivity.IsInstrumentActivityStateRunningNotAborting() &&
                       _inputOkType &&
                       _inputOkId &&
                       _inputOkLotNumber;
            }

            return !IsDock && (_instrumentActivity.InstrumentActivityNeedsUserInput() &&
                               !_instrumentActivity.IsInstrumentActivityInputCompleted() &&
                               !_instrumentActivity.IsInstrumentActivityStateRunningNotAborting());
        }

        private bool ValidateConnectionAndChipState(bool dock)
        {
            // The connection is checked first, so an offline instrument reports only that error,
            // whatever the chip state.
            if (_controlSoftware.ConnectionState != ConnectionState.Online)
            {
                _dialogService.ShowMessageBoxError("You are not connected to the instrument. Please get connected before attempting to dock chip.");
                return false;
            }

            // Docking needs the Undocked state; Docked gets the unknown-chip message and any other
            // state gets the undefined-state message.
            if (dock && _controlSoftware.ChipState != ChipState.Undocked)
            {
                if (_controlSoftware.ChipState == ChipState.Docked)
                {
                    _dialogService.ShowMessageBoxError("The current chip is unknown. Please restart the software and wait for the chip to be ejected.");
                }
                else
                {
                    _dialogService.ShowMessageBoxError("The chip is in an undefined state. Please restart the instrument to rectify the problem." + 
                                                       "\n" +"Call service if the problem persists");
                }

                return false;
            }

            // Undocking needs the Docked state.
            if (!dock && _controlSoftware.ChipState != ChipState.Docked)
            {
                _dialogService.ShowMessageBoxError("There is no chip to undock.");
                return false;
            }
            
            return true;
        }
        
        public void SendToInstrument()
        {
            if (!ValidateConnectionAndChipState(IsDock))
            {
                return;
            }

            InstrumentActivityRequestResult result;

            if (IsDock)
            {
                // Sends the selected type's Id together with the entered Id and lot number for
                // this activity's request.
                result = _controlSoftware.StartChipChangeStepDock(_instrumentActivity.RequestId, SelectedType.Id, Id, LotNumber, null);
            }
            else
            {
                result = _controlSoftware.StartChipChangeStepUnDock(_instrumentActivity.RequestId);
            }

            // On error the message is shown and the command and input state are not refreshed.
            if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError(result.ErrorText);
                return;
            }
            
            // After a successful start the activity state may have moved on, so the command and
            // InputEnabled are evaluated again.
            SendToInstrumentCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => InputEnabled);
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
        #endregion
    }
}
