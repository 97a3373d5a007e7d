/*
 * Lets the user enter a target temperature for a queued set-temperature request and complete it.
 * The constructor picks the tray or the general temperature range from configuration, and
 * ValidateTemperature checks the typed text against that range. The command is enabled only while
 * the request waits for user action and the text is valid. Sending completes the request as a tray
 * or analysis temperature, depending on the request's action type.
 */
using System;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    /// <summary>
    /// ViewModel to let the user enter the target temperature of a pending set temperature action
    /// </summary>
    public class InstrumentActionPendingSetTemperatureViewModel : ValidationBase
    {
        /// <summary>
        /// Holds the allowed minimum and maximum, fixed at construction from the range chosen by
        /// temperatureType.
        /// </summary>
        readonly ValidationDouble _tempValidationDouble;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;

        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private string _targetTemperatureString;

        private DelegateCommand _sendToInstrumentCommand;
        private bool _disposed;

        /// <summary>
        /// Throws for a null configuration before any field is set. The range comes from the
        /// temperatureType argument, while SendToInstrument later chooses the target from the
        /// request's ActionType.
        /// </summary>
        public InstrumentActionPendingSetTemperatureViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem,
            IControlSoftware controlSoftware, IDialogService dialogService, IInstrumentCommandConfiguration configuration, TemperatureType temperatureType)
        {
            if(configuration == null) throw new ArgumentNullException("configuration");
            if (temperatureType == TemperatureType.Tray)
            {
                _tempValidationDouble =
                    new ValidationDouble(configuration.TempsConfiguration.TempTrayRange.CurrentMinConfigurationValue,
                        configuration.TempsConfiguration.TempTrayRange.CurrentMaxConfigurationValue);
            }
            else
            {
                _tempValidationDouble =
                    new ValidationDouble(configuration.TempsConfiguration.TempRange.CurrentMinConfigurationValue,
                        configuration.TempsConfiguration.TempRange.CurrentMaxConfigurationValue);
                
            }
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _instrumentActivityListItem = instrumentActivityListItem;
        }

        public void UpdateUserControls()
        {
            RaisePropertyChanged(() => TemperatureTypeTitle);
            RaisePropertyChanged(() => TargetTemperature);
            RaisePropertyChanged(() => TargetTemperatureEnabled);
            SendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Titles every action type as flow cell temperature except SetTrayTemperature.
        /// </summary>
        public string TemperatureTypeTitle
        {
            get
            {
                string result = "Set flow cell temperature";
                if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetTrayTemperature)
                {
                    result = "Set sample compartment temperature";
                }
                return result;
            }
        }
       
        /// <summary>
        /// The parsed value that is sent. It is set through the delegate given to
        /// SetViewModelIntProperty, so it can hold a previous value while the text is invalid.
        /// </summary>
        private int TargetTemperatureInt { get; set; }

        public string TargetTemperature
        {
            get { return _targetTemperatureString; }
            // Stores the raw text and passes it, together with the parsed-value setter and the
            // range check, to the base helper. The command is then re-evaluated, so each edit
            // enables or disables sending.
            set
            {
                SetViewModelIntProperty(value, out _targetTemperatureString, () => TargetTemperature,
                    v => TargetTemperatureInt = v, ValidateTemperature, shallValidate: true);
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        public DoubleValidationResult ValidateTemperature(string targetTemperature)
        {
            return _tempValidationDouble.Validate(targetTemperature);
        }

        public bool TargetTemperatureEnabled
        {
            get
            {
                return (_instrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired);
            }
        }

        public DelegateCommand SendToInstrumentCommand
        {
            get { return _sendToInstrumentCommand ?? (_sendToInstrumentCommand = new DelegateCommand(SendToInstrument, CanSendToInstrument)); }
        }

        /// <summary>
        /// Validates the stored text again rather than relying on the last setter result. For
        /// example, text outside the configured range keeps the command disabled.
        /// </summary>
        public bool CanSendToInstrument()
        {
            return ((_instrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired) &&
                    _tempValidationDouble.Validate(TargetTemperature).IsValid);
        }

        public void SendToInstrument()
        {
            InstrumentActivityRequestResult result;
            if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetTrayTemperature)
            {
                result = _controlSoftware.CompleteSetTrayTemperatureWithUserInput(
                    _instrumentActivityListItem.RequestId, TargetTemperatureInt);
            }
            else
            {
                result = _controlSoftware.CompleteSetAnalysisTemperatureWithUserInput(
                    _instrumentActivityListItem.RequestId, TargetTemperatureInt);
            }
            // On error the message is shown and the method returns early, so the command and the
            // enabled state are not refreshed.
            if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError(result.ErrorText);
                return;
            }
            // A successful completion can change the request state, so both the command and
            // TargetTemperatureEnabled are re-evaluated.
            SendToInstrumentCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => TargetTemperatureEnabled);
        }

        /// <summary>
        /// Only records that disposal happened and then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
