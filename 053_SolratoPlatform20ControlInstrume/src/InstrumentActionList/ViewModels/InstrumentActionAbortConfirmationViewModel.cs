/*
 * Backs the dialog that asks how to abort one queued instrument activity request. The header text
 * and which options show are computed from the item's current state, and UpdateControls must be
 * called to push them to bindings when that state changes. Each abort command sends a multi-step
 * item to its own driver callback and any other item to the control software's abort, then closes
 * the dialog by clearing IsOpen.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    public class InstrumentActionAbortConfirmationViewModel : ValidatingViewModel
    {
        private readonly IControlSoftware _controlSoftware;

        private readonly ILogger _logger;

        /// <summary>
        /// The one request this dialog acts on. It is stored as passed without a null check, yet
        /// WashIsVisible and both abort handlers read it directly.
        /// </summary>
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;

        private DelegateCommand _abortWithWashCommand;
        private DelegateCommand _abortWithoutWashCommand;
        private DelegateCommand _stopCommand;

        /// <summary>
        /// Each command is built on first read and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand AbortWithWashCommand =>
            _abortWithWashCommand ?? (_abortWithWashCommand = new DelegateCommand(AbortWithWash));

        public DelegateCommand AbortWithoutWashCommand =>
            _abortWithoutWashCommand ?? (_abortWithoutWashCommand = new DelegateCommand(AbortWithoutWash));

        public DelegateCommand StopCommand =>
            _stopCommand ?? (_stopCommand = new DelegateCommand(StopRun));

        public string HeaderText
        {
            get
            {
                // Example: an item in the Aborting state shows the wash choices, so the header
                // asks how to abort. Any other state gets the single abort question.
                if (!WashIsVisible)
                {
                    return "Abort selected item?";
                }

                return "Please select how to abort";
            }
        }

        public bool WashIsVisible
        {
            get
            {
                return _instrumentActivityListItem.State == InstrumentActivityRequestState.Aborting;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool StopIsVisible
        {
            get
            {
                // Returns false in every case, so views bound to it never show the stop option
                // through this property.
                return false;
            }
        }

        private bool _isOpen;
        
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }

            set
            {
                // Skips the notification when the value is unchanged, so setting false in the
                // constructor raises nothing.
                if (_isOpen == value)
                {
                    return;
                }

                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public InstrumentActionAbortConfirmationViewModel(ILogHandler logHandler, IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem)
        {
            // Only logHandler is checked; controlSoftware and listItem are stored as passed.
            if (logHandler == null)
            {
                throw new ArgumentNullException("logHandler");
            }

            _logger = logHandler.GetLogger(GetType());
            _controlSoftware = controlSoftware;
            _instrumentActivityListItem = listItem;
            IsOpen = false;
        }

        public void UpdateControls()
        {
            RaisePropertyChanged(() => WashIsVisible);
            RaisePropertyChanged(() => StopIsVisible);
            RaisePropertyChanged(() => HeaderText);
        }

        private void AbortWithWash()
        {
            var multiStepItem = _instrumentActivityListItem as InstrumentActivityQueuedRequestMultiStep;
            if (multiStepItem != null)
            {
                // Passes the request id and true to ask for a wash. If the item has no callback,
                // nothing is aborted, but the dialog still closes below.
                multiStepItem.MultiStepDriverCallback?.AbortActivity(_instrumentActivityListItem.RequestId, true);
            }
            else
            {
                // A failure is only logged, with the item's name. The dialog closes whatever the
                // result.
                var result = _controlSoftware.Abort(true).Result;
                if (result == InstrumentActivityRequestResult.ResultType.Error )
                {
                    _logger.Error(String.Format(CultureInfo.InvariantCulture, "Failed to abort abortable action: {0}.", _instrumentActivityListItem.Name));
                }
            }

            IsOpen = false;
        }

        private void AbortWithoutWash()
        {
            var multiStepItem = _instrumentActivityListItem as InstrumentActivityQueuedRequestMultiStep;

            if (multiStepItem != null)
            {
                // Same routing as AbortWithWash, but false asks the driver to skip the wash.
                multiStepItem.MultiStepDriverCallback?.AbortActivity(_instrumentActivityListItem.RequestId, false);
            }
            else
            {
                var result = _controlSoftware.Abort(false).Result;
                if (result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    _logger.Error("Failed to abort abortable action.");
                }
            }

            IsOpen = false;
        }

        private void StopRun()
        {
            // Does nothing if the item or its activity is null. Unlike the abort handlers, it
            // leaves IsOpen unchanged.
            _instrumentActivityListItem?.InstrumentActivity?.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // Adds no cleanup of its own; all disposal is left to the base class.
            base.Dispose(disposing);
        }
    }
}
