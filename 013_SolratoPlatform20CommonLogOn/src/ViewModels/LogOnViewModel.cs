/*
 * Drives a WPF logon window. It collects a Windows user name and password, a database connection
 * and license selections. On OK it verifies the Windows account, authenticates to the selected
 * database under impersonation (using mapped SQL credentials when the connection needs them),
 * checks roles and checks out licenses. It then starts a process under the user's account and
 * closes the window. SelectedDetailsView switches between this object and the database and license
 * child view models, whose closed events switch it back. Missing SQL credentials open an embedded
 * password dialog whose confirmation stores a mapping and retries OK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.ApplicationDependent;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.LogOn.Help;
using Solrato.Platform20.Common.LogOn.Model;
using Solrato.Platform20.Common.LogOn.Properties;
using Solrato.Platform20.Common.LogOn.Views;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public partial class LogOnViewModel : ValidatingViewModel, IEnterPasswordViewModel, IDatabaseDetailsCallback, IDatabaseTestConnectionCallback
    {
        #region Fields

        private string _userName;
        /// <summary>
        /// Kept as a SecureString end to end and handed directly to ProcessStartInfo.Password when
        /// the application is started.
        /// </summary>
        private SecureString _password;
        private string _domainName;
        private readonly ICredentialsMap _databaseCredentialsMap;
        private readonly IDatabaseAuthenticator _databaseAuthenticator;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Static, so every instance of this view model reads and writes the same value.
        /// </summary>
        private static bool _notNewConnectionSaved;
        /// <summary>
        /// Assigned only when the second command-line argument contains Control or Evaluation;
        /// otherwise it and the license model stay null.
        /// </summary>
        private readonly LicenseDetailsViewModel _licenseDetailsViewModel;
        private readonly DatabaseDetailsViewModel _databaseDetailsViewModel;
        private object _selectedDetailsView;
        private readonly LicenseDetailsModel _licenseDetailsModel;
        private bool _isPasswordDialogVisible;
        private DatabaseTestConnectionCredentialsViewModel _databaseTestConnectionCredentialsViewModel;

        /// <summary>
        /// Used to move and restore keyboard focus around a logon attempt and to close the window
        /// once the application starts or the user cancels.
        /// </summary>
        private LogOnWindow Window { get; }

        #endregion

        #region Properties

        public ILogger Logger { get; }
        /// <summary>
        /// Stays null unless the second command-line argument selects one of the two known
        /// applications.
        /// </summary>
        public string Application { get; }
        public string ApplicationAssemblyVersion { get; }
        /// <summary>
        /// False when the constructor received an already logged-in user, which locks the user name
        /// and changes how missing SQL credentials are handled.
        /// </summary>
        public bool AllowChangingUserName { get; }

        public string DomainName
        {
            // Returns display text, not the raw domain; code that needs the bare domain reads
            // _domainName instead.
            get { return string.Format(CultureInfo.CurrentCulture, "Domain: {0}", _domainName); }
            set
            {
                if (_domainName == value) return;
                _domainName = value;
                RaisePropertyChanged(() => DomainName);
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName == value) return;
                _userName = value;
                // Derives the domain from the typed name, so "LAB\jdoe" gives "LAB" and "jdoe"
                // falls back to the current Windows domain; the value must not be null because
                // Contains is called on it.
                DomainName = _userName.Contains('\\')
                    ? _userName.Substring(0, _userName.IndexOf('\\'))
                    : Environment.UserDomainName;
                RaisePropertyChanged(() => UserName);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A name that already has a backslash is used unchanged, otherwise the raw domain is
        /// prefixed, so "jdoe" with domain "LAB" becomes "LAB\jdoe".
        /// </summary>
        public UserCredentials UserLogOnCredentials =>
            new UserCredentials(_userName.IndexOf('\\') + 1 > 0 ? UserName : _domainName + "\\" + UserName, Password);

        public SecureString Password
        {
            get { return _password; }
            set
            {
                // No equality check, so every assignment re-evaluates whether OK can run.
                _password = value;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand OpenDatabaseDetailsCommand { get; set; }

        public DelegateCommand OpenLicensingDetailsCommand { get; set; }

        /// <summary>
        /// Backed by the static field, so the change notification is raised only on the instance
        /// whose setter ran.
        /// </summary>
        public bool NotNewConnectionSaved
        {
            get { return _notNewConnectionSaved; }
            set
            {
                if (value == _notNewConnectionSaved) return;
                _notNewConnectionSaved = value;
                RaisePropertyChanged(() => NotNewConnectionSaved);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public bool IsDatabaseDetailsVisible { get; set; }

        public object SelectedDetailsView
        {
            get { return _selectedDetailsView; }
            set
            {
                if (_selectedDetailsView == value) return;
                _selectedDetailsView = value;
                RaisePropertyChanged(() => SelectedDetailsView);
            }
        }

        /// <summary>
        /// Both pass-through properties dereference the selected connection and fail if none is
        /// selected.
        /// </summary>
        public string SelectedConnectionName => SelectedConnection.Alias;
        public string SelectedConnectionConnectionString => SelectedConnection.ConnectionString;
        public DatabaseConnectionSettings SelectedConnection => _databaseDetailsViewModel.SelectedConnection;
        public string LicenseServerName => _licenseDetailsModel.ServerName();
        public int SelectedLicensesCount => _licenseDetailsModel.SelectedLicensesCount;

        public IEnumerable<string> SelectedLicenses
        {
            get
            {
                // Shows "None" when nothing is selected or when the only selections are
                // License.BasePackage. Otherwise the display names are sorted, with the base package removed.
                return SelectedLicensesCount == 0 || _licenseDetailsModel.SelectedLicenses.All(a => a == License.BasePackage)
                    ? new[] {"None"}
                    : _licenseDetailsModel.SelectedLicenses.Where(a => a != License.BasePackage).Select(a => a.ToDisplayString())
                        .OrderBy(a => a);
            }
        }

        private bool IsLicenseConnectionError => _licenseDetailsViewModel.HaveError;

        /// <summary>
        /// Either condition alone marks the license area as being in error.
        /// </summary>
        public bool IsLicenseError => IsLicenseConnectionError || HasUnavailableLicensesSelected;

        public bool HasUnavailableLicensesSelected => _licenseDetailsModel.UnavailableSelectedLicenses.Any();

        public IEnumerable<string> UnavailableSelectedLicenses =>
            _licenseDetailsModel.UnavailableSelectedLicenses.Select(a => a.ToDisplayString());

        /// <summary>
        /// A connection error takes precedence over unavailable licenses in the tooltip text.
        /// </summary>
        public string LicenseErrorTooltip
        {
            get
            {
                if (IsLicenseConnectionError)
                {
                    return "Not connected to license server.\r\n\r\nNote: Locally installed license servers may need a few minutes to initiate after computer startup.";
                }

                return HasUnavailableLicensesSelected
                    ? "The following licenses are not available on the license server:"
                    : "An error occurred while validating licenses.";
            }
        }

        /// <summary>
        /// Null when the user name may be edited, so the locked-name explanation appears only for
        /// an existing logged-in user.
        /// </summary>
        public string UserNameLockedTooltip => AllowChangingUserName
            ? null
            : "Only one user at a time can run Solrato software. " +
              "Close all instances to change user.";

        public DelegateCommand ShowHelpCommand { get; }

        /// <summary>
        /// Cancel behaves differently while this dialog is shown, so its command state is refreshed
        /// on every change.
        /// </summary>
        public bool IsPasswordDialogVisible
        {
            get { return _isPasswordDialogVisible; }
            set
            {
                if (_isPasswordDialogVisible == value) return;
                _isPasswordDialogVisible = value;
                RaisePropertyChanged(() => IsPasswordDialogVisible);
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        public DatabaseTestConnectionCredentialsViewModel DatabaseTestConnectionCredentialsViewModel
        {
            get { return _databaseTestConnectionCredentialsViewModel; }
            private set
            {
                if (_databaseTestConnectionCredentialsViewModel == value) return;
                _databaseTestConnectionCredentialsViewModel = value;
                RaisePropertyChanged(() => DatabaseTestConnectionCredentialsViewModel);
            }
        }

        public string ExtensionsTitle
        {
            get
            {
                // The title depends on whether license settings may be edited on this computer.
                return _licenseDetailsModel.IsAllowedToEditLicenseSettings()
                    ? "Selected extensions"
                    : "Extensions in use on this computer";
            }
        }

        public string EditLicensesTooltip
        {
            get
            {
                if (_licenseDetailsModel.IsAllowedToEditLicenseSettings())
                {
                    return "Connect to license server and select extensions";
                }

                return "Selected extensions can only be changed when no other" + Environment.NewLine +
                       "Control or Evaluation software instance is running";
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The order of steps matters: OkCommand must exist before UserName is assigned, because
        /// the UserName setter raises its can-execute change.
        /// </summary>
        public LogOnViewModel(LogOnWindow window, ICredentialsMap databaseCredentialsMapper,
            IDatabaseAuthenticator databaseAuthenticator,
            IConnectionsConfigHandler connections, Resources.DialogService.DialogService dialogService, ILogger logger, string loggedInUser,
            bool firstInstance, System.Version softwareVersion)
        {
            Window = window;
            _databaseCredentialsMap = databaseCredentialsMapper;
            _databaseAuthenticator = databaseAuthenticator;
            _dialogService = dialogService;
            Logger = logger;
            OkCommand = new DelegateCommand(SelectOK, CheckSelectOK);
            CancelCommand = new DelegateCommand(SelectCancel);
            _domainName = Environment.UserDomainName;
            // When no logged-in user is passed, the last saved user name from settings is offered
            // and remains editable.
            UserName = loggedInUser ?? Settings.Default["UserName"].ToString();
            AllowChangingUserName = loggedInUser == null;
            ApplicationAssemblyVersion = Formatter.Invariant($"Version {softwareVersion}");

            // The lambda reads the field when it runs, so it can be created before the field is
            // assigned on the next line.
            OpenDatabaseDetailsCommand = new DelegateCommand(() => SelectedDetailsView = _databaseDetailsViewModel);
            _databaseDetailsViewModel = new DatabaseDetailsViewModel(this, connections, databaseCredentialsMapper,
                databaseAuthenticator, _dialogService);
            _databaseDetailsViewModel.DatabaseDetailsClosedEvent += DetailsViewClosedEvent;
            ShowHelpCommand = new DelegateCommand(ShowHelp);
            ShowSystemReportDialogCommand = new DelegateCommand(ShowCreateSystemReportDialog);

            // Index 0 is the program itself, so with no further argument the constructor stops
            // here and leaves the license members, Application and the licensing command unset.
            string[] cmdLineArgs = Environment.GetCommandLineArgs();
            if (cmdLineArgs.Length <= 1) return;

            IFeatureToLicenseConverter converter;

            // Control is tested first, so an argument containing both words selects Control.
            if (cmdLineArgs[1].Contains("Control"))
            {
                Application = "8K Control Software";
                converter = new ControlFeatureToLicenseConverter();
            }
            else if (cmdLineArgs[1].Contains("Evaluation"))
            {
                Application = "Insight Evaluation Software";
                converter = new EvaluationFeatureToLicenseConverter();
            }
            else
            {
                return;
            }

            // The first list holds the licences that can be selected. The second list, which
            // contains only the base package, is passed separately.
            _licenseDetailsModel = new LicenseDetailsModel(new LicenseManagerFactory(converter, firstInstance),
                new List<License>
                {
                    License.ExtendedPackage,
                    License.ConcentrationAnalysisPackage,
                    License.GxpPackage,
                    License.EpitopeBinningPackage,
                    License.DataIntegration,
                    License.MachineLearning
                },
                new List<License> { License.BasePackage });

            _licenseDetailsViewModel = new LicenseDetailsViewModel(_licenseDetailsModel, _dialogService);
            _licenseDetailsViewModel.LicenseDetailsClosedEvent += DetailsViewClosedEvent;
            // Starts on the main logon view rather than on a details view.
            SelectedDetailsView = this;
            OpenLicensingDetailsCommand = new DelegateCommand(OpenLicensingDetails, CheckOpenLicensingDetails);
        }

        public DelegateCommand ShowSystemReportDialogCommand { get; }

        void ShowCreateSystemReportDialog()
        {
            // Opens the report dialog modally, with no exception and an empty message.
            _dialogService.ShowModalDialog(new ErrorReportViewModel(_dialogService, null, string.Empty));
        }

        private void OpenLicensingDetails()
        {
            SelectedDetailsView = _licenseDetailsViewModel;
        }

        private bool CheckOpenLicensingDetails()
        {
            // The licensing view can be opened only when license settings are editable.
            return _licenseDetailsModel.IsAllowedToEditLicenseSettings();
        }

        /// <summary>
        /// Shared by both child view models' closed events; it returns to the main view and
        /// re-evaluates OK because the selected connection may have changed.
        /// </summary>
        private void DetailsViewClosedEvent(object sender, EventArgs eventArgs)
        {
            SelectedDetailsView = this;
            OkCommand.RaiseCanExecuteChanged();
        }


        #endregion

        [ExcludeFromCodeCoverage]
        ~LogOnViewModel()
        {
            Dispose(true);
        }

        #region Methods

        /// <summary>
        /// async void because it is a command handler. Focus moves to the window and
        /// Dispatcher.Yield lets queued dispatcher work run before verification starts. The earlier
        /// focus is restored only when verification fails.
        /// </summary>
        private async void SelectOK()
        {
            BusyMouseCursor.Show();

            var oldFocus = FocusManager.GetFocusedElement(Window);
            FocusManager.SetFocusedElement(Window, Window);
            await Dispatcher.Yield();

            if (!TryToVerifyLogonAndStartApplication())
            {
                if (oldFocus != null)
                {
                    FocusManager.SetFocusedElement(Window, oldFocus);
                }
            }
        }

        /// <summary>
        /// Each stage returns false on failure and stops the chain: settings are saved first, then
        /// Windows logon, database authentication, role check and license checkout run in that
        /// order. Only when all pass is the application started and the window closed. Settings are
        /// therefore saved even when a later stage fails.
        /// </summary>
        private bool TryToVerifyLogonAndStartApplication()
        {
            StoreCredentials();

            // For "LAB\jdoe", IndexOf gives 3, so separatorIndex is 4 and Substring(4, 4) yields
            // "jdoe". Without a backslash, separatorIndex is 0 and the whole name is used.
            int separatorIndex = _userName.IndexOf('\\') + 1;
            int userNameLength = _userName.Length;
            string effectiveUserName = separatorIndex == 0
                ? _userName
                : _userName.Substring(separatorIndex, userNameLength - separatorIndex);

            // Follows the same qualification rule as UserLogOnCredentials.
            string fullUserName = separatorIndex > 0 ? UserName : _domainName + "\\" + UserName;

            UserCredentials credentials = new UserCredentials(fullUserName, Password);

            // The Windows check takes the bare name and the domain separately; _domainName already
            // matches any prefix because the UserName setter derived it.
            if (
                !WindowsImpersonation.AuthenticateUser(_domainName, effectiveUserName, Password,
                    new NativeFunctionsWrapper(), _dialogService))
                return false;

            ISecurityHandler securityHandler = TryToAuthenticateToDatabase(credentials);
            if (securityHandler == null)
            {
                return false;
            }

            if (!CheckRoles(securityHandler))
                return false;

            // Licenses are checked out only after the database and role checks succeed, so a
            // rejected logon does not consume licenses.
            if (!CheckOutLicenses())
            {
                return false;
            }
            // UseShellExecute must be false for .NET to start the process with the given user
            // name, password and domain. LoadUserProfile loads that user's profile. The alias is
            // quoted so spaces or quotes in it reach the child process as a single argument.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = SecurityHelper.PathAndFileName,
                Arguments = "-alias " + QuoteArgument(SelectedConnectionName),
                UserName = effectiveUserName,
                Password = Password,
                Domain = _domainName,
                UseShellExecute = false,
                LoadUserProfile = true
            };
            Process process = new Process { StartInfo = startInfo };
            process.Start();

            // The window closes only after Process.Start returned without throwing.
            Window.Close();
            return true;
        }

        /// <summary>
        /// Follows the Windows command-line quoting convention. Backslashes stay literal unless a
        /// quote follows. Before an embedded quote they are doubled and one more is added to escape
        /// it. Trailing backslashes are doubled because the closing quote follows. For example,
        /// a\"b becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\"; null gives "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                builder.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(ch);
                backslashes = 0;
            }

            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        private bool CheckOutLicenses()
        {
            // Builds a comma-separated list of display names only for the log messages.
            string requestedLicenses = string.Join(", ",
                _licenseDetailsModel.SelectedLicenses
                    .Select(l => l.ToDisplayString()));

            try
            {
                _licenseDetailsModel.CheckoutSelectedLicenses();
                Logger?.Info($"Logon made with the following requested licenses: {requestedLicenses}");
                return true;
            }
            catch (LicenseCheckoutException e)
            {
                Logger?.Error($"License checkout failed with the following requested licenses: {requestedLicenses}");
                Logger?.Error(e.CheckoutErrorMessage);

                _dialogService.ShowMessageBoxError(e.CheckoutErrorMessage);
                return false;
            }
        }

        /// <summary>
        /// With SQL authentication and no stored mapping for these Windows credentials, this
        /// attempt is abandoned. A locked user is told to close all instances. Any other user gets
        /// the embedded credentials dialog, whose confirmation in ConnectTest retries the logon.
        /// Windows authentication uses the logon credentials directly.
        /// </summary>
        private ISecurityHandler TryToAuthenticateToDatabase(UserCredentials credentials)
        {
            bool usingSqlAuthentication =
                SelectedConnection.AuthenticationType == DatabaseAuthenticationType.SqlAuthentication;

            if (usingSqlAuthentication && !_databaseCredentialsMap.MappingExists(credentials))
            {
                if (!AllowChangingUserName)
                {
                    _dialogService.ShowMessageBoxInfo(
                        "The selected connection uses SQL authentication, but no valid credentials could be found despite the user being logged in already. Please close all open instances of Solrato software and try logging in again.");
                    return null;
                }

                _dialogService.ShowMessageBoxInfo(
                    "The selected connection uses SQL authentication, but no valid credentials could be found. Please enter credentials.");
                ShowPasswordDialog(new DatabaseTestConnectionCredentialsViewModel(this,
                    "Enter SQL credentials for " + credentials.UserName, false, false));
                return null;
            }

            UserCredentials databaseCredentials =
                usingSqlAuthentication ? _databaseCredentialsMap.GetMapping(credentials) : credentials;

            try
            {
                // The authentication call runs while impersonating the Windows user, which is how
                // integrated authentication reaches the database as that account.
                return WindowsImpersonation.RunImpersonated(
                    () => _databaseAuthenticator.Authenticate(SelectedConnection, databaseCredentials),
                    credentials,
                    new NativeFunctionsWrapper(),
                    _dialogService);
            }
            catch (Exception ex)
            {
                // Dropping the SQL mapping after any failure means the next attempt asks for
                // credentials again instead of reusing the failed ones.
                if (usingSqlAuthentication)
                {
                    _databaseCredentialsMap.RemoveMapping(credentials);
                }

                _dialogService.ShowMessageBoxError(
                    "Failed to connect to database. Please contact your database administrator." +
                    Environment.NewLine +
                    ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs before any verification and dereferences the selected connection; CheckSelectOK
        /// only enables OK once a connection is selected.
        /// </summary>
        private void StoreCredentials()
        {
            Settings.Default.UserName = UserName;
            Settings.Default.SelectedConnection = _databaseDetailsViewModel.SelectedConnection.ToString();
            Settings.Default.SelectedConnectionName = SelectedConnectionName;
            Settings.Default.Save();
        }

        private void ShowHelp()
        {
            LogOnHelp.ShowHelp(FindCurrentHelpTopic());
        }

        private string FindCurrentHelpTopic()
        {
            // The view is compared by reference, so the help topic follows whichever child view
            // model is currently shown, defaulting to the main view's topic.
            if (SelectedDetailsView == _databaseDetailsViewModel)
                return "GUID-BDCBD833-C392-4A63-96C7-86A046A976CD.html";
            if (SelectedDetailsView == _licenseDetailsViewModel)
                return "GUID-4EA91F00-DB67-44CC-BC27-7B31FCF69589.html";
            return "GUID-2B6E99D7-D4E4-46C0-8A77-BAF80C404B06.html";
        }

        private bool CheckSelectOK()
        {
            // OK is enabled only with a non-empty user name, a non-empty password and a selected
            // connection.
            return (!string.IsNullOrEmpty(UserName)) && Password != null && Password.Length > 0 &&
                   _databaseDetailsViewModel.SelectedConnection != null;
        }

        private void SelectCancel()
        {
            // While the embedded password dialog is shown, Cancel only closes that dialog; the
            // window closes only when no dialog is open.
            if (IsPasswordDialogVisible)
            {
                HidePasswordDialog();
                return;
            }

            Window.Close();
        }

        public void ShowPasswordDialog(DatabaseTestConnectionCredentialsViewModel dialogViewModel)
        {
            // The dialog's view model is set before it becomes visible, so the view has content
            // when shown.
            DatabaseTestConnectionCredentialsViewModel = dialogViewModel;
            IsPasswordDialogVisible = true;
        }

        public void HidePasswordDialog()
        {
            // Hidden first and cleared afterwards, the reverse of ShowPasswordDialog.
            IsPasswordDialogVisible = false;
            DatabaseTestConnectionCredentialsViewModel = null;
        }

        public void ConnectTest()
        {
            UserCredentials winCredentials = UserLogOnCredentials;
            UserCredentials sqlCredentials =
                new UserCredentials(_databaseTestConnectionCredentialsViewModel.UserName,
                    _databaseTestConnectionCredentialsViewModel.Password);

            // Stores the entered SQL credentials against the qualified Windows credentials, so the
            // retried logon finds a mapping in TryToAuthenticateToDatabase.
            _databaseCredentialsMap.AddMapping(winCredentials, sqlCredentials);

            // SelectOK is async void and returns to this method at its first await, so the dialog
            // is hidden before verification continues.
            SelectOK();
            HidePasswordDialog();
        }

        public void CancelConnectTest()
        {
            // Closes the dialog without storing any mapping, so the logon attempt is not retried.
            HidePasswordDialog();
        }

        #endregion
    }
}
