/*
 * Wraps one addable instrument action for display and lets the user queue it. The constructor
 * stores the collaborators and writes the icon into the shared item model, which the read-only
 * properties then expose. Invoking InitInstrumentActionCommand hands the work to the action
 * handler and only reports back to the user when the handler returns an error result.
 * SupportsInstrumentBufferSelectorOption compares the tool's supported buffer selector options
 * with the buffer's current option.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.ViewModels
{
    public class InstrumentActionAddItemViewModel : PropertyChangedNotifier
    {
        private readonly InstrumentActionAddItem _addItem;
        private readonly IControlSoftware _controlSoftware;
        private readonly IInstrumentActionHandler _instrumentActionHandler;
        private readonly IDialogService _dialogService;
        private DelegateCommand _initInstrumentActionCommand;
        private string _toolTip;

        public int Priority { get; }

        public InstrumentActionAddItemViewModel(InstrumentActionAddItem addItem, IControlSoftware controlSoftware, int priority, 
            IInstrumentActionHandler instrumentActionHandler, IDialogService dialogService, string icon)
        {
            _addItem = addItem;
            _controlSoftware = controlSoftware;
            Priority = priority;
            _instrumentActionHandler = instrumentActionHandler;
            _dialogService = dialogService;

            // The icon is stored on the item model, not in this view model, so ActionIcon reads it
            // back from _addItem.
            _addItem.ActionIcon = icon;
        }
        
        public bool SupportsInstrumentBufferSelectorOption
        {
            get
            {
                // Without control software there is no current buffer selector option to compare
                // against, so the option is reported as unsupported.
                if (_controlSoftware == null)
                {
                    return false;
                }

                // A null item or an item without tool data places no restriction on the buffer
                // selector option.
                if (_addItem?.ToolData == null)
                {
                    return true;
                }

                // Example: if the tool supports options A and B and the buffer's current option is
                // B, the result is true; if it is C, the result is false.
                return _addItem.ToolData.ToolPropertiesData.SupportedBufferSelectorOptions.Contains(_controlSoftware.Buffer.SelectorOption);
            }
        }

        /// <summary>
        /// Built on first access and then cached, so every binding shares one command instance.
        /// </summary>
        public DelegateCommand InitInstrumentActionCommand => _initInstrumentActionCommand ?? 
                                                              (_initInstrumentActionCommand = new DelegateCommand(InitInstrumentAction, CanInitInstrumentAction));

        public bool CanInitInstrumentAction()
        {
            return true;
        }

        public void InitInstrumentAction()
        {
            // A null result counts as success; the message box appears only for an explicit Error
            // result.
            var result = _instrumentActionHandler.InitInstrumentAction();

            if (result != null && result.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError(string.Format(CultureInfo.CurrentCulture,
                    "Failed to add this action to the activity queue. Reason: {0}", result.ErrorText));
            }
        }

        /// <summary>
        /// Null when there is no item or the item has no tool data.
        /// </summary>
        public string ToolTemplateId => _addItem?.ToolData?.Id;

        public string ActionName => _addItem.ActionName;

        public string ActionPurpose => _addItem.ActionPurpose;

        public string ToolTip
        {
            get
            {
                // Until a tooltip is set, the action's purpose text is shown, and setting it back
                // to null restores that fallback.
                return _toolTip ?? ActionPurpose;
            }
            set
            {
                // Assigning the same value raises no change notification.
                if (_toolTip == value)
                {
                    return;
                }
                _toolTip = value;
                RaisePropertyChanged(() => ToolTip);
            }
        }

        public InstrumentActionAddItem.InstrumentActionAddType ItemType => _addItem.ActionType;

        public string ActionIcon => _addItem.ActionIcon;
    }
}
