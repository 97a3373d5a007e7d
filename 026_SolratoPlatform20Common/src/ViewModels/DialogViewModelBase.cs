/*
 * Base view model for dialogs. It holds the title, a button panel whose list always starts with a
 * Close button, an alert message with its tooltip, and a content lock flag. Setters and
 * SetAlert/RemoveAlert raise property change notifications so bound views refresh. Closing goes
 * through OnRequestClosed, which raises RequestClosed. The Close button goes through OnClose,
 * which first sets Result to DialogResponse.None. RequestBringToFront is raised only when a caller
 * invokes OnRequestBringToFront.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.ViewModels
{
    /// <summary>
    /// Base class for the Dialog
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Not an issue")]
    public class DialogViewModelBase : ValidationBase, IDialogViewModel
    {
        /// <summary>
        /// Buttons appear in the order they were added: Close first, then Help only when a help
        /// manager was supplied. Derived classes and callers can add more to the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Its okay")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required, its okay")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Required, its okay")]
        public List<DialogCommandButtonViewModel> CommandButtonViewModels { get; private set; }
        /// <summary>
        /// Backing field for Title, first set from the constructor caption.
        /// </summary>
        private string _caption;
        private bool _disposed;
        /// <summary>
        /// Starts as true in the constructor, so the button panel is shown unless it is turned off.
        /// </summary>
        private bool _isButtonPanelVisible;
        public string AlertToolTip { get; private set; }
        public string AlertMessage { get; private set; }
        public bool ShowAlert { get; private set; }

        private bool _isContentLocked;

        public DialogViewModelBase(string caption)
            : this(caption, false)
        {
        }

        public DialogViewModelBase(string caption, bool showInTaskbar)
            : this(caption, showInTaskbar, null)
        {
        }

        /// <summary>
        /// The other two constructors chain here with showInTaskbar false and no help manager, so
        /// they get only the Close button.
        /// </summary>
        public DialogViewModelBase(string caption, bool showInTaskbar, IHelpManager helpManager)
        {
            _caption = caption;
            _isButtonPanelVisible = true;
            ShowInTaskbar = showInTaskbar;

            CommandButtonViewModels = new List<DialogCommandButtonViewModel>();
            // The Close button is marked as both the cancel and the default button and runs
            // OnClose.
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Close", new DelegateCommand(OnClose), true, true));

            // if the help manager is not null then add a "_Help" Button
            if (helpManager != null)
            {
                // The Help button's command calls the supplied manager's ShowHelp directly.
                CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Help", new DelegateCommand(helpManager.ShowHelp), false, false));
            }
        }

        public event EventHandler RequestClosed;
        public event EventHandler RequestBringToFront;

        public bool IsButtonPanelVisible
        {
            get { return _isButtonPanelVisible; }
            set
            {
                // Returning early on an equal value stops a PropertyChanged event from being
                // raised when nothing changed.
                if (_isButtonPanelVisible == value)
                    return;

                _isButtonPanelVisible = value;

                RaisePropertyChanged(() => IsButtonPanelVisible);
            }
        }

        public string Title
        {
            get { return _caption; }
            set
            {
                if (_caption == value)
                    return;

                _caption = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Each read creates a new command. It calls OnRequestClosed directly, so unlike the Close
        /// button it leaves Result as it was.
        /// </summary>
        public ICommand WindowCloseCommand
        {
            get { return new DelegateCommand(OnRequestClosed); }
        }

        /// <summary>
        /// Flag is the value that Indicates Whether the window associated with the view model is displayed in the taskbar.
        /// </summary>
        public bool ShowInTaskbar { get; private set; }

        public virtual void OnGotFocus()
        {
        }

        /// <summary>
        /// Controls the zoom property of the Appliacation
        /// </summary>
        public double ZoomValue { get; set; }

        /// <summary>
        /// OnClose sets this to DialogResponse.None; derived classes can set other responses before
        /// closing.
        /// </summary>
        public DialogResponse Result { get; protected set; }
        public bool? DialogResult { get; protected set; }

        public bool IsContentLocked
        {
            get { return _isContentLocked; }
            set
            {
                if (_isContentLocked == value)
                    return;
                _isContentLocked = value;

                RaisePropertyChanged(() => IsContentLocked);
            }
        }

        /// <summary>
        /// All three values are set before any notification is raised, so a binding that reacts to
        /// ShowAlert already sees the new message and tooltip.
        /// </summary>
        public void SetAlert(string message, string toolTip)
        {
            ShowAlert = true;
            AlertMessage = message;
            AlertToolTip = toolTip;

            RaisePropertyChanged(() => AlertMessage);
            RaisePropertyChanged(() => AlertToolTip);
            RaisePropertyChanged(() => ShowAlert);
        }

        /// <summary>
        /// Only the flag is cleared; AlertMessage and AlertToolTip keep their last values and raise
        /// no notification.
        /// </summary>
        public void RemoveAlert()
        {
            ShowAlert = false;

            RaisePropertyChanged(() => ShowAlert);
        }


        /// <summary>
        /// With no subscribers the event is null and nothing happens. Derived classes can override
        /// this to run steps before or instead of raising the event.
        /// </summary>
        protected virtual void OnRequestClosed()
        {
            if (RequestClosed != null)
            {
                RequestClosed(this, new EventArgs());
            }
        }

        public void OnRequestBringToFront()
        {
            if (RequestBringToFront != null)
            {
                RequestBringToFront(this, new EventArgs());
            }
        }

        #region Private Functions

        /// <summary>
        /// This function is called when close button is pressed.
        /// It raises RequestClose event
        /// </summary>
        private void OnClose()
        {
            // Result is set before the event is raised, so RequestClosed handlers already read
            // None.
            Result = DialogResponse.None;
            OnRequestClosed();
        }

        #endregion

        /// <summary>
        /// The flag is set only once, but base.Dispose is called on every call, including repeated
        /// ones.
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
