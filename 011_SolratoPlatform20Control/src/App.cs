/*
 * Starts the desktop client and tears it down again. OnStartup takes a first-instance mutex and a
 * per-machine user lock, sets up logging, the folder browser and the dialog service from saved
 * settings, and opens a session through ShellFactory.StartSession. It then installs
 * unhandled-exception handling, asks for EULA approval in release builds, and builds and shows the
 * main window through ShellFactory.CreateShellView. Any exception during startup is sorted by type
 * into a message or log entry, followed by ShutdownApplication. OnExit disposes the session and
 * writes the folder-browser paths and the action-history client filter back to Settings.Default.
 */
namespace Solrato.Platform20.Control
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using Solrato.Platform20.Common;
    using Solrato.Platform20.Common.Debuging;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.Extensions;
    using Solrato.Platform20.Common.Integrity;
    using Solrato.Platform20.Common.LicenseManager;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.ProgramData;
    using Solrato.Platform20.Common.Processes;
    using Solrato.Platform20.Common.Resources.DialogService;
    using Solrato.Platform20.Common.Resources.Helpers;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Exceptions;
    using Solrato.Platform20.Common.SecurityManagement.Navigation;
    using Solrato.Platform20.Control.Properties;
    using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;
    using ActionHistorySettings = Solrato.Platform20.Common.ActionHistory.Settings;

    public partial class App : Application
    {
        /// <summary>
        /// Assigned partway through OnStartup, so it can still be null in the catch blocks; they
        /// use null-conditional calls for that reason.
        /// </summary>
        private IDialogService _dialogService;
        private ILogger _logger;
        private Mutex _firstInstanceMutex;
        /// <summary>
        /// Holds the machine-wide lock keyed by the domain-qualified user name; when TryLock fails,
        /// User names the account that already holds it.
        /// </summary>
        private CurrentRunningUserLock _currentUserLock;
        /// <summary>
        /// LastPaths is loaded from settings at startup and saved back in OnExit.
        /// </summary>
        private IDialogFolderBrowser _folderBrowser;
        /// <summary>
        /// Disposed in OnExit; it stays null if startup fails before StartSession returns.
        /// </summary>
        private ISolratoSession _session;

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Used only if everything else fails.")]
        protected override void OnStartup(StartupEventArgs e)
        {
            // Created before the try block so that ShutdownApplication, which closes it, can run
            // from any catch block below.
            _firstInstanceMutex = FirstInstance.CreateInstanceMutexFromAppliction();
            _currentUserLock = new CurrentRunningUserLock();

            IExceptionHandler exceptionHandler = null;
            try
            {
                Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                ILogHandler logger = LogManager.Instance;
                _logger = logger.GetLogger(GetType());

                _logger.Info(FormattableString.Invariant($"Session started. {ApplicationInfo.CurrentApplication.Info.ProductName} {ApplicationInfo.CurrentApplication.Info.Version}"));

                // Only in release builds: when CheckExeDoubleClicked returns true, the app closes
                // without showing any message.
                if (SolratoDebug.IsReleaseBuild &&
                    SecurityHandler.CheckExeDoubleClicked())
                {
                    ShutdownApplication();
                    return;
                }

                _folderBrowser = new DialogFolderBrowser { LastPaths = Settings.Default.FolderBrowserLastPaths };

                ActionHistorySettings.ClientFilter = Settings.Default.ActionHistoryClientFilter;

                _dialogService = new DialogService(_folderBrowser, "");

                if (!_currentUserLock.TryLock(Environment.UserDomainName + "\\" + Environment.UserName))
                {
                    throw new Exception("User " + _currentUserLock.User
                        + " is already running applications on your machine. Please run as that user.");
                }

                var defaultLicenseManager = LicenseConfiguration.FromFileOrDefaultOnError(
                    LicenseConfiguration.LicenseConfigFileLocation);

                var databaseConnection = SecurityHandler.GetDatabaseSettingsFromFileAndArgs();

                // A failed connection is rethrown inside StartSession and lands in one of the
                // catch blocks below.
                _session = ShellFactory.StartSession(
                    SolratoEcosystem.CreateDefaultEcosystem(_dialogService),
                    databaseConnection,
                    defaultLicenseManager);

                // Raises the Startup event only after a session exists.
                base.OnStartup(e);

                exceptionHandler = new ExceptionHandler();

                // From here on, dispatcher and AppDomain unhandled exceptions go to
                // UnhandledExceptionHandler instead of these catch blocks.
                new UnhandledExceptionHandler(
                        exceptionHandler,
                        logger,
                        _dialogService)
                    .Run(this);

                // Release builds only: the user must accept the EULA, which is shown with the
                // session's user name. Declining ends the app.
                if (SolratoDebug.IsReleaseBuild &&
                    !LicenseHelper.ApproveEula(
                        Assembly.GetEntryAssembly().Location,
                        _session.SessionInfo.User.Username,
                        "Resources/SolratoInsightControlIcon.ico",
                        "Solrato Insight Control Software"))
                {
                    ShutdownApplication();
                    return;
                }

                // Runs before the shell is built, so later work that uses relative paths does not
                // resolve them against the system folder.
                ChangeBaseDirectoryIfNeeded();

                // The finally still switches the shutdown mode when CreateShellView throws. The
                // exception then reaches the catch blocks, which shut the app down.
                try
                {
                    Current.MainWindow = ShellFactory.CreateShellView(
                        _session.SessionInfo,
                        new Navigator(
                            _session.SessionInfo.Database.ConnectionStringSettings),
                        _dialogService,
                        exceptionHandler,
                        logger,
                        new ConstantIntegrityCheck(true));
                }
                finally
                {
                    Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                }

                // Show is skipped if no main window was set.
                Current.MainWindow?.Show();

                // Clears .rtf files left in the temp folder by an earlier run.
                RemoveTempRtfFiles();
            }
            catch (LicenseCheckoutException)
            {
                // A license checkout failure ends the app with no message.
                ShutdownApplication();
            }
            catch (SecurityManagementException securityException)
            {
                // These five exception types share HandleError, which logs through
                // ExceptionManager.Instance, so they are logged even before exceptionHandler
                // exists.
                HandleError(securityException);
            }
            catch (CompositionException compositionException)
            {
                HandleError(compositionException);
            }
            catch (System.Data.Entity.Core.EntityException entityException)
            {
                HandleError(entityException);
            }
            catch (System.Xml.XmlException xmlException)
            {
                HandleError(xmlException);
            }
            catch (SolratoSessionException solratoSessionException)
            {
                HandleError(solratoSessionException);
            }
            catch (AggregateException aggregateException)
            {
                // AggregateException and ReflectionTypeLoadException are wrapped in an
                // InvalidOperationException carrying the aggregated message, so the dialog shows
                // the inner messages. The original is kept as the inner exception.
                if (exceptionHandler != null)
                {
                    exceptionHandler.LogException(aggregateException);
                }

                _dialogService?.ShowException(
                    new InvalidOperationException(
                        aggregateException.GetAggregatedExceptionMessage(),
                        aggregateException));

                ShutdownApplication();
            }
            catch (ReflectionTypeLoadException typeLoadException)
            {
                if (exceptionHandler != null)
                {
                    exceptionHandler.LogException(typeLoadException);
                }

                _dialogService?.ShowException(
                    new InvalidOperationException(
                        typeLoadException.GetAggregatedExceptionMessage(),
                        typeLoadException));

                ShutdownApplication();
            }
            catch (Exception exception)
            {
                if (exceptionHandler != null)
                {
                    exceptionHandler.LogException(exception);
                }

                _dialogService?.ShowException(exception);

                ShutdownApplication();
            }
        }

        /// <summary>
        /// System.Environment.CurrentDirectory is 
        ///     - "c:\WINDOWS\system32" when a Windows SplashScreen object is displayed
        ///     - " c:\SERVICE\ControlSoftware" when started by the SCC service.
        /// </summary>
        private static void ChangeBaseDirectoryIfNeeded()
        {
            // An exact string match against the System special folder; any other working directory
            // is left unchanged.
            if (Environment.CurrentDirectory == Environment.GetFolderPath(Environment.SpecialFolder.System))
            {
                Environment.CurrentDirectory =
                    Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The session is disposed before the base exit handling runs and before settings are
            // saved.
            _session?.Dispose();

            base.OnExit(e);

            // Keeps the stored value when the browser was never created or LastPaths is null.
            Settings.Default.FolderBrowserLastPaths = _folderBrowser?.LastPaths ?? Settings.Default.FolderBrowserLastPaths;

            // The client filter is only saved outside service mode, and a null filter keeps the
            // stored value.
            if (!ActionHistorySettings.IsServiceMode)
            {
                Settings.Default.ActionHistoryClientFilter = ActionHistorySettings.ClientFilter ?? Settings.Default.ActionHistoryClientFilter;
            }

            Settings.Default.Save();
        }

        private void HandleError(Exception ex)
        {
            // The message joins the messages of the inner exceptions, so the box shows the root
            // cause and not just the outer wrapper.
            var message = ex.GetMessageIncludingInnerExceptionMessages();
            ExceptionManager.Instance.LogException(ex);

            _dialogService?.ShowMessageBoxError(message);

            ShutdownApplication();
        }

        /// <summary>
        /// Shuts down the application.
        /// </summary>
        private void ShutdownApplication()
        {
            // Releases the mutex, asks the dispatcher to shut down, then blocks the calling thread
            // for up to 1000 ms.
            _firstInstanceMutex.Close();
            Current.Shutdown();
            Process.GetCurrentProcess().WaitForExit(1000);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void RemoveTempRtfFiles()
        {
            try
            {
                // Nothing to clean when the Rtf folder under Folders.ControlSoftware() does not
                // exist.
                var rtfTempDir = Path.Combine(Folders.ControlSoftware(), "Rtf");
                if (!Directory.Exists(rtfTempDir))
                {
                    return;
                }

                var di = new DirectoryInfo(rtfTempDir);

                // Only top-level *.rtf files are deleted; subfolders and other files stay. The
                // first failure ends the loop silently.
                foreach (var fileInfo in di.GetFiles("*.rtf"))
                {
                    fileInfo.Delete();
                }
            }
            catch (Exception)
            {
                // removing of old temp files is not essential since they are deleted at next start
            }
        }
    }
}
