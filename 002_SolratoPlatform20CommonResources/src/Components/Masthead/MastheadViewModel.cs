/*
 * Holds the state of the application's masthead: title, signed-in user and roles, connected
 * instrument, lock state, notifications, and the help, report, about and lock commands supplied by
 * the caller. The evaluation and GxP help flags are true exactly when their command was passed in.
 * The two series help flags start from the same rule but can be changed later. Zoom changes bypass
 * property notifications; the CurrentZoomValue setter raises ZoomValueChanged with the old and new
 * values for IZoomControl listeners.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.NotificationView;

namespace Solrato.Platform20.Common.Resources.Components.Masthead
{
    public class MastheadViewModel : PropertyChangedNotifier, IZoomControl
    {
        public event ZoomValueChangedHandler ZoomValueChanged;

        public string ApplicationTitle { get; }
        public DelegateCommand ShowGxPHelpCommand { get; }
        public DelegateCommand ShowControl1SeriesHelpCommand { get; }
        public DelegateCommand ShowControl8SeriesHelpCommand { get; }
        public DelegateCommand ShowEvaluationHelpCommand { get; }
        public DelegateCommand ShowSystemReportCommand { get; }
        public DelegateCommand ShowAboutCommand { get; }
        public DelegateCommand LockSoftware { get; }
        public NotificationsViewModel Notifications { get; }

        public string SignedInUser { get; }

        private double _currentZoomValue;
        private string _connectedInstrumentId;
        private bool _isLockedState;
        private string _connectedInstrumentType;
        private bool _control1SeriesHelpVisible;
        private bool _control8SeriesHelpIsVisible;

        public string ConnectedInstrumentId
        {
            get { return _connectedInstrumentId; }
            set
            {
                if (_connectedInstrumentId == value) { return; }
                _connectedInstrumentId = value;
                RaisePropertyChanged(()=>ConnectedInstrumentId);
                // Both the id and the type setters refresh IsInstrumentConnected for bindings,
                // though only the id decides its value.
                RaisePropertyChanged(() => IsInstrumentConnected);
            }
        }

        public string ConnectedInstrumentType
        {
            get { return _connectedInstrumentType; }
            set
            {
                if (_connectedInstrumentType == value) { return; }
                _connectedInstrumentType = value;
                RaisePropertyChanged(() => ConnectedInstrumentType);
                RaisePropertyChanged(() => IsInstrumentConnected);
            }
        }

        /// <summary>
        /// A null or empty id reads as disconnected regardless of ConnectedInstrumentType.
        /// </summary>
        public bool IsInstrumentConnected => !string.IsNullOrEmpty(_connectedInstrumentId);

        public bool ShowInstrumentInformation { get; }


        public double CurrentZoomValue
        {
            get { return _currentZoomValue; }
            set
            {
                // double.Equals treats two NaN values as equal, so assigning the current value
                // again, NaN included, raises nothing.
                if (_currentZoomValue.Equals(value))
                {
                    return;
                }

                // The args are built before the field changes so they capture the previous value;
                // moving from 1.0 to 1.5 gives OldZoomValue 1.0 and NewZoomValue 1.5, and handlers
                // reading CurrentZoomValue already see 1.5.
                var  args = new ZoomChangedEventArgs(_currentZoomValue, value);
                _currentZoomValue = value;
                // No PropertyChanged is raised for CurrentZoomValue, so anything that must react
                // to zoom has to subscribe to ZoomValueChanged.
                ZoomValueChanged?.Invoke(this, args);
            }
        }

        public string UserDomainAndUsername { get; }

        public string UserGxpRoles { get; }

        /// <summary>
        /// Any non-empty role text counts as having roles.
        /// </summary>
        public bool UserHasGxpRoles => !string.IsNullOrEmpty(UserGxpRoles);

        public bool ShowLockButton { get; }

        public bool IsLockedState
        {
            get { return _isLockedState; }
            set
            {
                if (_isLockedState == value) { return; }
                _isLockedState = value;
                RaisePropertyChanged(() => IsLockedState);
            }
        }

        /// <summary>
        /// Fixed for the view model's lifetime, since the command is get-only and set only in the
        /// constructor.
        /// </summary>
        public bool EvaluationHelpIsVisible => ShowEvaluationHelpCommand != null;

        /// <summary>
        /// Unlike EvaluationHelpIsVisible and GxPHelpIsVisible this flag is stored, so callers can
        /// hide or show the entry after construction even though the command itself cannot change.
        /// </summary>
        public bool Control1SeriesHelpIsVisible
        {
            get { return _control1SeriesHelpVisible; }
            set
            {
                if (_control1SeriesHelpVisible == value) { return; }
                _control1SeriesHelpVisible = value;
                RaisePropertyChanged(() => Control1SeriesHelpIsVisible);
            }
        }

        public bool Control8SeriesHelpIsVisible
        {
            get { return _control8SeriesHelpIsVisible; }
            set
            {
                if (_control8SeriesHelpIsVisible == value) { return; }
                _control8SeriesHelpIsVisible = value;
                RaisePropertyChanged(() => Control8SeriesHelpIsVisible);
            }
        }

        public bool GxPHelpIsVisible => ShowGxPHelpCommand != null;

        /// <summary>
        /// Nothing here dereferences the commands, so any of them may be null; for evaluation and
        /// GxP help a null command hides the entry through the computed visibility flags.
        /// </summary>
        public MastheadViewModel(string applicationTitle,
                                 string user,
                                 string userGxpRoleText,
                                 DelegateCommand showEvaluationHelpCommand,
                                 DelegateCommand showGxPHelpCommand,
                                 DelegateCommand show1SeriesHelpCommand,
                                 DelegateCommand show8SeriesHelpCommand,
                                 DelegateCommand showSystemReportCommand,
                                 DelegateCommand showAboutCommand,
                                 DelegateCommand lockCommand, 
                                 NotificationsViewModel notificationsViewModel,
                                 bool showInstrumentStatus,
                                 bool showLockButton)
        {
            ApplicationTitle = applicationTitle;
            ShowEvaluationHelpCommand = showEvaluationHelpCommand;

            ShowControl1SeriesHelpCommand = show1SeriesHelpCommand;
            // Set through the property so the initial value follows whether a command was
            // supplied; a null command starts the entry hidden.
            Control1SeriesHelpIsVisible = ShowControl1SeriesHelpCommand != null;

            ShowControl8SeriesHelpCommand = show8SeriesHelpCommand;
            Control8SeriesHelpIsVisible = ShowControl8SeriesHelpCommand != null;

            ShowGxPHelpCommand = showGxPHelpCommand;
            ShowSystemReportCommand = showSystemReportCommand;
            ShowAboutCommand = showAboutCommand;
            LockSoftware = lockCommand;
            SignedInUser = user;
            ShowInstrumentInformation = showInstrumentStatus;
            ShowLockButton = showLockButton;
            UserGxpRoles = userGxpRoleText;
            // Taken from the process environment, not from the user argument, so it can differ
            // from SignedInUser; domain and user name are joined with a backslash.
            UserDomainAndUsername = $"{Environment.UserDomainName}\\{Environment.UserName}";
            Notifications = notificationsViewModel;
        }
    }
}
