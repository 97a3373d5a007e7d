/*
 * Backs a confirmation for removing one queued instrument activity. The lazily built command runs
 * RemoveAction, which sends multi-step activities to their driver callback. For other activities
 * it may first offer to save an unsaved MethodBuilder or InteractiveRun method, then asks the
 * control software to remove the item from the list. IsOpen carries the visibility state with
 * change notification; it is false after construction and after any removal attempt that is not
 * cancelled.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;

using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    public class InstrumentActionRemoveConfirmationViewModel : ValidatingViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly ILogger _logger;
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private DelegateCommand _removeActionCommand;
        private bool _isOpen;

        /// <summary>
        /// Created on first access and reused afterwards, so bindings always see the same command
        /// instance.
        /// </summary>
        public DelegateCommand RemoveActionCommand => _removeActionCommand ?? (_removeActionCommand = new DelegateCommand(RemoveAction));

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Skipping unchanged values avoids raising a redundant PropertyChanged
                // notification.
                if (_isOpen == value) return;
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public InstrumentActionRemoveConfirmationViewModel(ILogHandler logHandler, IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem)
        {
            // Only logHandler is checked here; controlSoftware and listItem are stored as given.
            if (logHandler == null)
            {
                throw new ArgumentNullException(nameof(logHandler));
            }

            _logger = logHandler.GetLogger(GetType());
            _controlSoftware = controlSoftware;
            _instrumentActivityListItem = listItem;
            IsOpen = false; // can be opened only through a context menu on the selected activity
        }

        private void RemoveAction()
        {
            // Multi-step activities bypass the save prompt and the list-removal call. If the
            // callback is null, nothing is removed, but IsOpen is still cleared.
            if (_instrumentActivityListItem is InstrumentActivityQueuedRequestMultiStep multiStepActivity)
            {
                multiStepActivity.MultiStepDriverCallback?.RemoveActivity(_instrumentActivityListItem.RequestId);
            }
            else
            {
                // The save prompt only applies to unsaved items whose type is MethodBuilder or
                // InteractiveRun; every other item goes straight to removal.
                if (!_instrumentActivityListItem.IsMethodSaved &&
                    (
                        (_instrumentActivityListItem.ActionType == RunTypeEnumeration.MethodBuilder)||
                        (_instrumentActivityListItem.ActionType == RunTypeEnumeration.InteractiveRun)
                    ))
                {
                    // Check whether unsaved method run
                    var methodParametersMethodRun = _instrumentActivityListItem?.QueueManager.GetInstrumentActivityParametersMethodRun();
                    // Without a method template there is nothing to save or remove, so the method
                    // returns and leaves IsOpen unchanged.
                    if (methodParametersMethodRun?.MethodTemplate == null)
                    {
                        return;
                    }

                    // A null PublishedVersionId marks a method that was never published, so the
                    // user is asked what to do with it.
                    if (methodParametersMethodRun.PublishedVersionId == null)
                    {
                        // Unsaved method.
                        var dialogResponse = _controlSoftware.ShowSaveMethodMessage();
                        // Any response other than MethodSaveAs or Cancel falls through to removal
                        // without saving.
                        if (dialogResponse == DialogResponse.MethodSaveAs)
                        {
                            // Save As...
                            var methodCopy = MethodTemplateFactory.Clone(methodParametersMethodRun.MethodTemplate);
                            // If operation is canceled, RemoveAction stops; if not performed, continue with removing the activity
                            if (_controlSoftware.SaveAsMethod(methodCopy) == null)
                            {
                                // Save As works on a clone; a null result means the user
                                // cancelled, so the activity stays queued.
                                return;
                            }
                        }

                        if (dialogResponse == DialogResponse.Cancel)
                        {
                            return;
                        }
                    }
                }

                // Regular method or saved method run
                var removeRequest = _controlSoftware.RemoveInstrumentActivityFromList(_instrumentActivityListItem);
                // A failed removal is only logged, and the dialog still closes below.
                if (removeRequest.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    _logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Failed to remove removable action: {0}.",
                            _instrumentActivityListItem.Name));
                }
            }

            // Reached only when removal was attempted, not on any of the early returns above.
            IsOpen = false;
        }
    }
}
