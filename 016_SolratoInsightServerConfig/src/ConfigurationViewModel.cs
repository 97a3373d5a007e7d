/*
 * Backs the configuration window of the Insight API server. It loads the server JSON file, the
 * HTTP plugin file and the Windows service account into bindable properties and checks each value
 * as it is set. On save it tests the values, writes both files and restarts the
 * "SolratoInsightApiServer" service with the chosen credentials. Every check and outcome becomes a
 * timestamped line in Messages. A ServiceStatusMonitor reports status through
 * UpdateServerStatusMessage, which is marshalled onto the captured dispatcher and is ignored while
 * a save runs. Every editable property setter re-evaluates SaveConfigCommand, so the save button
 * follows the state of the fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.Configuration;
using Solrato.Insight.Server.HttpPlugin;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Versioning;
using Solrato.WinService;
using Solrato.Insight.Server;
using Solrato.Platform20.DAL.Entity.Models;
using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;

namespace Solrato.Insight.Server.Config
{
    public sealed class ConfigurationViewModel : PropertyChangedNotifier, IDisposable, IServerStatusMessage
    {
        private readonly PropertyChangeProperty<string> _licenseServerAddress;
        private readonly PropertyChangeProperty<string> _pluginFolder;
        private readonly PropertyChangeProperty<string> _logFolder;
        private readonly PropertyChangeProperty<string> _databaseConnectionString;
        private readonly PropertyChangeProperty<string> _serviceUser;
        /// <summary>
        /// The password stays a SecureString until SaveConfig converts it to plain text for the
        /// service credentials.
        /// </summary>
        private readonly PropertyChangeProperty<SecureString> _servicePassword;
        private readonly PropertyChangeProperty<string> _httpUrl;

        private readonly IDialogService _dialogService;
        private readonly ServiceStatusMonitor _serviceStatusMonitor;
        private readonly Dispatcher _dispatcher;
        private string _serviceStatusText;
        private ServiceStatus _serviceStatus;
        /// <summary>
        /// Volatile because UpdateServerStatusMessage reads it before dispatching, possibly on
        /// another thread, while SaveConfig writes it on the UI thread.
        /// </summary>
        private volatile bool _SaveConfigRunning;
        /// <summary>
        /// Holds the bare domain part of the service account. "." stands for the local machine in
        /// Windows account names.
        /// </summary>
        private string _domainName;
        /// <summary>
        /// Number of ShowGenericErrorDialog calls currently in progress, changed only through
        /// Interlocked.
        /// </summary>
        private volatile int _activeErrorMessages;

        /// <summary>
        /// Both paths are made absolute, and a null path throws ArgumentNullException. The
        /// dispatcher of the constructing thread is captured for status callbacks, so construction
        /// belongs on the UI thread.
        /// </summary>
        public ConfigurationViewModel(IDialogService dialogService, string serverConfigurationFilePath, string pluginConfigurationFilePath)
        {
            ServerConfigurationFilePath = Path.GetFullPath(serverConfigurationFilePath ?? throw new ArgumentNullException(nameof(serverConfigurationFilePath)));
            PluginConfigurationFilePath = Path.GetFullPath(pluginConfigurationFilePath ?? throw new ArgumentNullException(nameof(pluginConfigurationFilePath)));

            Messages = new ObservableCollection<string>();

            // The commands are created before any property because every property setter calls
            // SaveConfigCommand.RaiseCanExecuteChanged.
            RereadConfigurationCommand = new DelegateCommand(RereadConfiguration);
            SaveConfigCommand = new DelegateCommand(SaveConfig, CanExecuteSaveConfig);
            ExitCommand = new DelegateCommand(Exit);
            GenerateSystemReportCommand = new DelegateCommand(GenerateSystemReport);

            _dialogService = dialogService;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _licenseServerAddress = CreateProperty(string.Empty, nameof(LicenseServerAddress));
            _pluginFolder = CreateProperty(string.Empty, nameof(PluginFolder));
            // This field backs TokenValidDays, and its change notification is raised under that
            // name.
            _logFolder = CreateProperty(string.Empty, nameof(TokenValidDays));
            _databaseConnectionString = CreateProperty(string.Empty, nameof(DatabaseConnectionString));
            _serviceUser = CreateProperty(string.Empty, nameof(ServiceUser));
            _servicePassword = CreateProperty(new SecureString(), nameof(ServicePassword));
            _httpUrl = CreateProperty(string.Empty, nameof(HttpUrl));
            _serviceStatusMonitor = new ServiceStatusMonitor(this);
            _domainName = ".";
            // Runs last so that every backing field exists when the setters fire. A failure here
            // propagates out of the constructor.
            RereadConfiguration();
        }

        /// <summary>
        /// Save is allowed only when no save is running, every text field is non-empty, the token
        /// days are in range and a password has been entered. For example, an empty password box
        /// keeps the command disabled.
        /// </summary>
        private bool CanExecuteSaveConfig()
        {
            if (!_SaveConfigRunning
                && !String.IsNullOrEmpty(LicenseServerAddress)
                && !String.IsNullOrEmpty(DatabaseConnectionString)
                && !String.IsNullOrEmpty(PluginFolder)
                && !String.IsNullOrEmpty(TokenValidDays)
                && !InvalidTokenDays
                && !String.IsNullOrEmpty(ServiceUser)
                && ServicePassword != null && ServicePassword.Length > 0
                && !String.IsNullOrEmpty(HttpUrl)
            )
            {
                return true;
            }
           
            return false;
        }

        /// <summary>
        /// The setters below throw ValidationException on empty values. An empty license address or
        /// connection string in the file therefore lands in the catch, is shown, and is rethrown to
        /// the caller.
        /// </summary>
        private void RereadConfiguration()
        {
            try
            {
                InsightServerConfiguration serverConfig = ReadConfiguration();

                LicenseServerAddress = serverConfig.LicenseServerAddress;
                PluginFolder = serverConfig.ProtocolFolder;
                // Worked example: a validity of 36 hours is 1.5 days, which rounds up to "2". Zero
                // or negative spans become "1" through Math.Max, so the field never starts below
                // the valid minimum.
                TokenValidDays = Math.Max((int)(Math.Ceiling(serverConfig.MaximumTokenValidTime.TotalDays)), 1).ToString(CultureInfo.CurrentCulture);
                DatabaseConnectionString = serverConfig.DatabaseConnectionString;

                HttpProtocolConfiguration protocolConfiguration = ReadHttpConfiguration();
                // A missing URI becomes "", which the HttpUrl setter rejects with a
                // ValidationException.
                HttpUrl = protocolConfiguration.Uri?.AbsoluteUri ?? "";

                // The account name comes from the installed service's configuration, not from the
                // JSON files.
                using (WindowsService service = new Solrato.WinService.WindowsService("SolratoInsightApiServer"))
                {
                    ServiceUser = service.ServiceUser;
                }

                // note that nothing is shown in the edit box if we don't set the password to something specific
                ServicePassword = new SecureString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Failed to read configuration");
                // Rethrown after the message box. During construction this ends the
                // ConfigurationViewModel constructor with the same exception.
                throw;
            }
        }

        private InsightServerConfiguration ReadConfiguration()
        {
            // A corrupt or unreadable file falls back to defaults built from the configuration
            // file's folder; only the FormatError result is reported to the user.
            if (InsightServerConfiguration.TryReadFromFile(ServerConfigurationFilePath, out var config,
                                                           InsightServerConfiguration.CreateDefault(Path.GetDirectoryName(ServerConfigurationFilePath))) == InsightServerConfiguration.ConfigurationFileReadResult.FormatError)
            {
                AddMessage("Failed to read configuration, configuration file may be corrupt or of a newer version. Default values used.");
            }

            return config;
        }
        /// <summary>
        /// Uses the same fallback scheme as ReadConfiguration, with
        /// HttpProtocolConfiguration.Default. Only a FormatError result is reported.
        /// </summary>
        private HttpProtocolConfiguration ReadHttpConfiguration()
        {
            if (HttpProtocolConfiguration.TryReadFromFile(PluginConfigurationFilePath, out var config,
                                                          HttpProtocolConfiguration.Default) == HttpProtocolConfiguration.ConfigurationFileReadResult.FormatError)
            {
                AddMessage("Failed to read HTTP configuration, configuration file may be corrupt or of a newer version. Default value used.");
            }

            return config;
        }

        /// <summary>
        /// Returns null for an unparsable URL, so the callers' Port lookup passes null to the help
        /// text.
        /// </summary>
        private Uri TryGetUri()
        {
            return Uri.TryCreate(HttpUrl, UriKind.Absolute, out var url) ? url : null;
        }
        /// <summary>
        /// Declared async void because a DelegateCommand runs it. The flag and
        /// RaiseCanExecuteChanged disable Save for the whole run, and finally clears them after
        /// every early return or exception. Checks that return early leave both files untouched,
        /// while the later checks only add messages.
        /// </summary>
        private async void SaveConfig()
        {
            try
            {
                _SaveConfigRunning = true;
                SaveConfigCommand.RaiseCanExecuteChanged();

                if (!Uri.TryCreate(HttpUrl, UriKind.Absolute, out var httpUri))
                {
                    AddMessage("Configuration not saved: HTTP configuration check: HTTP URL was not on a good format");
                    return;
                }
                // A plain http URL is still saved; this only adds a warning.
                if (!httpUri.Scheme.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    AddMessage(@"It is recommended to use HTTPS for Server URL. See ""Solrato Insight SW Privacy and Security Manual"" for more information.");
                }

                // Values such as "0", "2001" or "abc" stop the save here.
                if (InvalidTokenDays)
                {
                    AddMessage("Configuration not saved: Please specify the number of days tokens are valid for (between 1 and 2000)");
                    return;
                }

                // Built from the stored value, which carries the domain prefix (".\bob" or
                // "CORP\bob"). This differs from the bare name that the ServiceUser getter
                // returns.
                UserCredentials userCredentials = new UserCredentials(_serviceUser.Value, ServicePassword);
                try
                {
                    SolratoSystemTester tester = new SolratoSystemTester();

                    ReturnStatus status = tester.TestUserLogon(userCredentials); 

                    // A failed logon blocks saving. An exception thrown by the tester only adds a
                    // message, and the save goes on.
                    if (!status.WasSuccessful)
                    {
                        AddMessage($"Configuration not saved: Windows user test: {status.ErrorMessage}");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    AddMessage("Windows user test: " + ErrorMessageIncludingChildErrorMessages(ex));
                }

                // Only reports problems: license, database and role issues never stop the save.
                ValidateConfigValues();

                // LogToMessageBox turns each log line of the HTTP check into a message, so its
                // details come before this summary.
                if (!InsightServerHttpProtocol.CheckHttpSystemConfiguration(httpUri, new LogToMessageBox(this)))
                {
                    AddMessage("Found potential issues with the Windows HTTP configuration or HTTPS certificates. See previous messages for more information.");
                }

                // The log folder cannot be edited here; it is always the default derived from the
                // configuration file's folder. TokenValidDaysInteger has a value at this point
                // because InvalidTokenDays was checked above.
                new InsightServerConfiguration(LicenseServerAddress,
                                               DatabaseConnectionString,
                                               PluginFolder,
                                               InsightServerConfiguration.CreateDefault(Path.GetDirectoryName(ServerConfigurationFilePath)).LogFolder,
                                               TimeSpan.FromDays(TokenValidDaysInteger.Value)
                ).SaveToFile(ServerConfigurationFilePath);

                // The plugin file stores only the URI, with an empty string as the second
                // argument.
                new HttpProtocolConfiguration(httpUri, "").SaveToFile(PluginConfigurationFilePath);

                try
                {
                    using (WindowsService service = new Solrato.WinService.WindowsService("SolratoInsightApiServer"))
                    {
                        AddMessage("The Solrato Insight API Server was configured. Server restart attempted with the new configuration.");
                        // The credentials are changed between the stop and the restart. Each
                        // resulting status is written straight to ServiceStatus, because monitor
                        // callbacks are skipped while the save runs.
                        await service.StopService(TimeSpan.FromSeconds(30));
                        ServiceStatus = service.Status;

                        // NetworkCredential turns the SecureString into a plain string. An empty
                        // password is passed as null.
                        service.SetServiceCredentials(_serviceUser.Value, ServicePassword.Length == 0 ? null : new NetworkCredential("", ServicePassword).Password);
                        await service.RestartService(TimeSpan.FromSeconds(30));
                        ServiceStatus = service.Status;
                    }
                }
                catch (Exception ex)
                {
                    // Includes the general help text built from IsHttps and the port of the
                    // entered URL, if it parses.
                    MessageBox.Show($"There was an error while configuring or restarting the service." +
                                    $"{Environment.NewLine}{ErrorMessageIncludingChildErrorMessages(ex)}{Environment.NewLine}{Tooltips.GeneralHelpText(IsHttps, TryGetUri()?.Port)}", "Failed to configure or restart service",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            finally
            {
                _SaveConfigRunning = false;
                SaveConfigCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Each check has its own try, so an exception in one still lets the next run. All results
        /// only add messages.
        /// </summary>
        private void ValidateConfigValues()
        {
            SolratoSystemTester tester = new SolratoSystemTester();

            // test the license server configuration
            try
            {
                // The license test asks specifically for the DataIntegration license.
                ReturnStatus status = tester.TestLicenseServerConnection(new LicenseConfiguration(LicenseServerAddress, new SolratoLicense[] { SolratoLicense.DataIntegration }));

                if (!status.WasSuccessful)
                {
                    AddMessage("License server check: " + status.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                AddMessage("License server check: " + ErrorMessageIncludingChildErrorMessages(ex));
            }

            // test the database connection configuration
            UserCredentials userCredentials = new UserCredentials(_serviceUser.Value, ServicePassword);
            try // test for action on any supported database
            {
                var expectedVersion = SecurityHandler.GetExpectedDbVersionModelFromAppConfig();
                // Pairs the running application's version with the database version expected by
                // the app configuration.
                var clientVersionModel = new ClientVersion(ApplicationInfo.CurrentApplication.Info.Version, expectedVersion, ClientType.Default, false);
                // Connects while impersonating the service account, so the result reflects that
                // account's rights rather than the rights of the user running this tool.
                ReturnStatus status = tester.TestDatabaseConnectionImpersonated(DatabaseConnectionString,userCredentials, clientVersionModel);
                if (!status.WasSuccessful)
                {
                    AddMessage($"Failed database connection: {status.ErrorMessage}");
                }
            }
            catch (Exception ex)
            {
                AddMessage($"Failed database connection: {ErrorMessageIncludingChildErrorMessages(ex)}");
            }

            // test the need database roles
            try // test for action on any supported database
            {
                IEnumerable<string> roles = tester.GetRolesImpersonated(DatabaseConnectionString, userCredentials);
                // A null result counts as an empty list, so both role messages below are added.
                List<String> rolesList = roles != null ? roles.ToList() : new List<String>();
                if (!rolesList.Contains("SolratoAPIServerRunner"))
                {
                    AddMessage("Failed database connection: User must have role SolratoAPIServerRunner mapped to database login");
                }
                // At least one role from Role.NonGxpRoles must be present in addition to
                // SolratoAPIServerRunner.
                if (!Role.NonGxpRoles.Any(rolesList.Contains))
                {
                    AddMessage(
                               $"Failed database connection: User must have at least one of the following roles mapped: {string.Join("\n", Role.NonGxpRoles)}");
                }
            }
            catch (Exception ex)
            {
                AddMessage($"Failed getting roles from database: {ErrorMessageIncludingChildErrorMessages(ex)}");
            }
        }

        /// <summary>
        /// Joins the message chain with newlines. For example, an outer "A" wrapping an inner "B"
        /// gives "A\nB". A null exception gives an empty string.
        /// </summary>
        private string ErrorMessageIncludingChildErrorMessages(Exception exception)
        {
            string errorMessage = string.Empty;

            if (exception != null)
            {
                errorMessage = exception.InnerException == null ? exception.Message :
                               exception.Message + "\n" + ErrorMessageIncludingChildErrorMessages(exception.InnerException);
            }

            return errorMessage;
        }

        private void Exit()
        {
            Application.Current.Shutdown();
        }

        public string ServiceStatusText
        {
            get => _serviceStatusText;
            // Unchanged values are ignored. Each real change is also logged to Messages.
            set
            {
                if (_serviceStatusText == value)
                {
                    return;
                }
                _serviceStatusText = value;
                AddMessage($"Service status: {value}");
                RaisePropertyChanged(() => ServiceStatusText);
            }
        }

        public ServiceStatus ServiceStatus
        {
            get => _serviceStatus;
            set
            {
                if (_serviceStatus == value)
                {
                    return;
                }
                _serviceStatus = value;
                if (value == ServiceStatus.Running)
                {
                    // This timestamp starts the 7-second window that UpdateServerStatusMessage
                    // uses to detect an unexpected stop.
                    LastServerStartTime = DateTimeOffset.Now;
                }
                ServiceStatusText = value.ToString();
                RaisePropertyChanged(() => ServiceStatus);
                // IsServiceRunning is derived from ServiceStatus, so it needs its own
                // notification.
                RaisePropertyChanged(() => IsServiceRunning);
            }
        }

        public bool IsServiceRunning => ServiceStatus == ServiceStatus.Running;

        public DateTimeOffset LastServerStartTime { get; private set; }

        public string ServerConfigurationFilePath { get; }

        public string PluginConfigurationFilePath { get; }

        public string LicenseServerAddress
        {
            get => _licenseServerAddress.Value;
            // Like the other text setters, this stores the value and re-evaluates Save before
            // throwing. The invalid text is kept and Save becomes disabled, while the exception
            // reports the error to whoever set the value.
            set
            {
                _licenseServerAddress.Value = value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                if (string.IsNullOrEmpty(value))
                {
                    throw new ValidationException("License server cannot be empty.");
                }
            }
        }

        public string PluginFolder
        {
            get => _pluginFolder.Value;
            set
            {
                _pluginFolder.Value = value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                if (String.IsNullOrEmpty(value))
                {
                    throw new ValidationException("Protocol folder cannot be empty.");
                }
            }
        }

        public string TokenValidDays
        {
            get => _logFolder.Value;
            set
            {
                _logFolder.Value = value;
                // Examples: "30" is valid; "0", "2001", "" and "abc" are all invalid, because a
                // failed parse gives null.
                InvalidTokenDays = !(TokenValidDaysInteger.HasValue &&
                                    TokenValidDaysInteger >= 1 &&
                                    TokenValidDaysInteger <= 2000);
                SaveConfigCommand.RaiseCanExecuteChanged();
                if (String.IsNullOrEmpty(value) || InvalidTokenDays)
                {
                    throw new ValidationException("Please specify a value between 1 and 2000 days.");
                }
            }
        }

        /// <summary>
        /// Parses as an integer in the current culture. For example, "1.5" does not parse and gives
        /// null.
        /// </summary>
        private int? TokenValidDaysInteger =>
            Int32.TryParse(TokenValidDays, NumberStyles.Integer, CultureInfo.CurrentCulture, out var days) ?
                days :
                null;

        public string DatabaseConnectionString
        {
            get => _databaseConnectionString.Value;
            set
            {
                _databaseConnectionString.Value = value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                if (String.IsNullOrEmpty(value))
                {
                    throw new ValidationException("Database connection cannot be empty.");
                }
            }
        }

        public string ServiceUser
        {
            get
            {
                // The getter also updates DomainName. For example, a stored "CORP\alice" sets the
                // domain to "CORP" and returns "alice"; a value without a backslash resets it to
                // ".".
                DomainName = _serviceUser.Value.Contains('\\') ? _serviceUser.Value.Substring(0, _serviceUser.Value.IndexOf('\\')) : ".";

                var i = _serviceUser.Value.IndexOf('\\') + 1;
                return i > 0 ? _serviceUser.Value.Substring(i) : _serviceUser.Value;
            }
            set
            {
                // Expects a non-null value. "CORP\bob" sets the domain and is stored as entered. A
                // bare "bob" is stored as "<current domain>\bob", for example ".\bob".
                if (value.Contains('\\'))
                {
                    DomainName = value.Substring(0, value.IndexOf('\\'));
                }
                else if (string.IsNullOrEmpty(_domainName))
                {
                    DomainName = ".";
                }

                var i = value.IndexOf('\\') + 1;
                _serviceUser.Value = i > 0 ? value : _domainName + "\\" + value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                // Checked after storing, so an empty entry has already been saved as ".\" (the
                // domain plus a backslash) before the exception.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ValidationException("Service username cannot be empty.");
                }
            }
        }

        public SecureString ServicePassword
        {
            get => _servicePassword.Value;
            set
            {
                _servicePassword.Value = value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                // NoPassword is an auto-property, so its change is announced here by hand.
                if (value != null && value.Length > 0)
                {
                    NoPassword = false;
                    RaisePropertyChanged(() => NoPassword);
                }
                else
                {
                    NoPassword = true;
                    RaisePropertyChanged(() => NoPassword);
                }
            }
        }

        public string HttpUrl
        {
            get => _httpUrl.Value;
            set
            {
                _httpUrl.Value = value;
                SaveConfigCommand.RaiseCanExecuteChanged();
                if (String.IsNullOrEmpty(value))
                {
                    throw new ValidationException("Server URL cannot be empty.");
                }
            }
        }

        public string VersionNumber => "Solrato Insight API Server configuration tool - Version " + Assembly.GetAssembly(typeof(InsightServer)).GetFileVersion(ApplicationInfo.CurrentApplication.Info.Version).ToString();
        public bool IsHttps => HttpUrl.Trim().StartsWith("https:", StringComparison.OrdinalIgnoreCase);

        public string DomainName
        {
            // Returns display text with a "Domain: " prefix. The setter compares against the raw
            // stored value.
            get => $"Domain: {_domainName}";
            set
            {
                if (_domainName == value)
                {
                    return;
                }
                _domainName = value;
                RaisePropertyChanged(() => DomainName);
            }
        }

        public ICommand RereadConfigurationCommand { get; }

        public DelegateCommand SaveConfigCommand { get; }

        public ICommand ExitCommand { get; }

        public ICommand GenerateSystemReportCommand { get; }

        public ObservableCollection<string> Messages { get; }

        public string LastMessage { get; set; }

        public bool NoPassword { get; set; }

        public bool InvalidTokenDays { get; set; }

        /// <summary>
        /// Prefixes the current local time in the current culture. LastMessage is an auto-property,
        /// so it is notified by hand.
        /// </summary>
        private void AddMessage(string message)
        {
            string msg = $"{DateTime.Now.ToString(CultureInfo.CurrentCulture)}  {message}";

            Messages.Add(msg);
            LastMessage = msg;
            RaisePropertyChanged(()=>LastMessage);
        }


        private void GenerateSystemReport()
        {
            List<string> logFileNames = GetLogFileNames();

            _dialogService.ShowModalDialog(new ErrorReportViewModel(_dialogService, null, String.Empty, new LogfileGetter(true, logFileNames)));
        }

        /// <summary>
        /// Static so the App exception handlers can use it without an instance. The two
        /// configuration files beside the executable are added alongside the logs.
        /// </summary>
        public static List<string> GetLogFileNames()
        {
            List<string> logFileNames = GatherFiles(InsightServerConfiguration.DefaultLogDirectory, "*.log");
            logFileNames.AddRange(GatherFiles(Path.Combine(InsightServerConfiguration.DefaultLogDirectory, "Solrato Http REST Protocol"), "*.log"));

            string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);


            logFileNames.Add(Path.Combine(exeFolder, "configuration.json"));
            logFileNames.Add(Path.Combine(exeFolder, "Protocols", "Http", "http_configuration.json"));

            return logFileNames;
        }

        /// <summary>
        /// Expands environment variables in the folder. It returns null for a null folder and an
        /// empty list when the folder does not exist. For each match it collects files named after
        /// that file followed by a dot, so "server.log" brings in entries such as "server.log.1".
        /// </summary>
        private static List<String> GatherFiles(string logFilesFolder, string searchPattern)
        {
            if (logFilesFolder == null)
            {
                return null;
            }

            var files = new List<String>();
            var logFiles = Environment.ExpandEnvironmentVariables(logFilesFolder);
            if (!Directory.Exists(logFiles))
            {
                return files;
            }
            foreach (var file in Directory.GetFiles(logFiles, searchPattern))
            {
                files.AddRange(Directory.GetFiles(logFiles, Path.GetFileName(file) + ".*"));
            }
            return files;
        }

        public void Dispose()
        {
            _serviceStatusMonitor?.Dispose();
        }

        /// <summary>
        /// The flag is checked before and again inside Invoke because a save may start while this
        /// call waits for the dispatcher.
        /// </summary>
        public void UpdateServerStatusMessage(ServiceStatus serviceStatus)
        {
            try
            {
                if (_SaveConfigRunning)
                {
                    return;
                }
                _dispatcher.Invoke(() =>
                {
                    if (_SaveConfigRunning)
                    {
                        return;
                    }
                    // Worked example: the service turns Running at time t and then Stopped at
                    // t+3s, so the dialog is shown. If it stops at t+10s, or was never Running or
                    // Starting, no dialog appears.
                    bool wasRunning = ((ServiceStatus == ServiceStatus.Running) || (ServiceStatus == ServiceStatus.Starting)) &&
                        (serviceStatus != ServiceStatus.Running) && (serviceStatus != ServiceStatus.Starting) &&
                        (DateTimeOffset.Now - LastServerStartTime < TimeSpan.FromSeconds(7));

                    ServiceStatus = serviceStatus;
                    ShowGenericErrorDialog(wasRunning);
                });
            }
            catch (Exception) // this can happen if the dispatch completes just as the dispatcher is being shut down
            {
            }
        }

        private void ShowGenericErrorDialog(bool shouldDisplayErrorMessage)
        {
            try
            {
                // Incremented on entry and decremented in finally, so while a dialog is open any
                // nested call through the dispatcher sees a count above 1 and skips the dialog.
                var activeErrorMessages = Interlocked.Increment(ref _activeErrorMessages);
                if (shouldDisplayErrorMessage && (activeErrorMessages == 1)) // only show dialog if we are the first thread
                {
                    AddMessage($"The service stopped unexpectedly.");
                    MessageBox.Show($"The service stopped unexpectedly.{Environment.NewLine}{Tooltips.GeneralHelpText(IsHttps, TryGetUri()?.Port)}", "The service stopped unexpectedly",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            finally
            {
                Interlocked.Decrement(ref _activeErrorMessages);
            }
        }

        /// <summary>
        /// Routes every log level to the view model's Messages. IsLevelEnabled returns true for all
        /// levels, so nothing is filtered.
        /// </summary>
        private sealed class LogToMessageBox : ILogger
        {
            public LogToMessageBox(ConfigurationViewModel viewModel)
            {
                ViewModel = viewModel;
            }
            public ConfigurationViewModel ViewModel { get; }
            public bool IsLevelEnabled(LogLevel level)
            {
                return true;
            }
            public void Log(string message, LogLevel level = LogLevel.Debug)
            {
                ViewModel.AddMessage(message);
            }
        }
    }
}
