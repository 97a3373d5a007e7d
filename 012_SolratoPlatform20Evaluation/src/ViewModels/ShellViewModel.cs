/*
 * Acts as the main window's view model, wiring progress, notifications, masthead, zoom, service
 * mode and application closing around one MainViewModel. The constructor's order matters: Zoom
 * exists before the masthead and MainViewModel use it, and MainViewModel exists before
 * OpenRunFromControl subscribes its navigation handler and may open an item from the command line.
 * A SynchronizationContext captured at construction is shared by the title refresh and the
 * exception rethrow, so the instance must be built on the UI thread. Closing runs through the
 * can-execute check of QueryCloseApplicationCommand, which starts an asynchronous query and only
 * reports true once that query has confirmed closing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Resources.Components.AboutBox;
using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.Resources.Components.NotificationView;
using Solrato.Platform20.Common.Resources.Components.ProgressView;
using Solrato.Platform20.Common.Resources.Components.ServicePassword;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.SecurityManagement.Obfuscation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.Models;
using Solrato.Platform20.Evaluation.MainPresentation.ViewModels;
using Solrato.Platform20.Evaluation.Workflow.ViewModels;

namespace Solrato.Platform20.Evaluation.ViewModels
{
    internal sealed partial class ShellViewModel : ValidatingViewModel, IDialogZoomParent, IServicePasswordModel
    {
        private readonly ILogger _logger;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IApplicationLicenseManager _licenseManager;
        /// <summary>
        /// Posts to this context come from EvaluationChangedHandler and
        /// ThrowExceptionInSyncContextAndKeepStackTrace; if it was null at construction, those Post
        /// calls throw.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        private ShellModel Model { get; }
        
        public MainViewModel MainViewModel { get; private set; }
        public ProgressWithServiceViewModel Progress { get; private set; }

        private bool _disposed;
        private bool _isProgressVisible;

        public bool IsProgressVisible
        {
            get { return _isProgressVisible; }
            set
            {
                _isProgressVisible = value;
                RaisePropertyChanged(() => IsProgressVisible);
            }
        }

        /// <summary>
        /// Model.Title is appended with no separator, and the binding is refreshed only when
        /// EvaluationChangedHandler raises the change.
        /// </summary>
        public string Title => "Solrato Insight Evaluation Software" + Model.Title;

        public MastheadViewModel MastheadViewModel { get; }

        public DelegateCommand ShowHelpCommand { get; }

        public DelegateCommand ShowAboutCommand { get; }

        public DelegateCommand ToggleServiceModeCommand { get; }

        private NotificationManager _notificationManager;
        private NotificationsViewModel _notificationsViewModel;

        /// <summary>
        /// Invoked with no null check once closing is confirmed, so the owner must assign it before
        /// the close command's can-execute is evaluated.
        /// </summary>
        internal Action CloseAction { get; set; }

        private IEvaluationChangedNotifier EvaluationChangedNotifier { get; }

        private IDialogService DialogService { get; }
        private ISecurityHandler SecurityHandler { get; }
        private IFeatureManager FeatureManager { get; }

        internal ShellViewModel(ShellModel model, IEvaluationChangedNotifier evaluationChangedNotifier,
            IProgressService progressService, IDialogService dialogService, ISecurityHandler securityHandler,
            IExceptionHandler exceptionHandler, AssayManager assayManager, IServiceModeManager serviceModeManager,
            IHelpManager helpManager, ILogHandler logHandler, IFeatureManager featureManager,
            IApplicationLicenseManager licenseManager, IMachineLearningForServiceModeDataManager machineLearningDataManager,
            bool isMachineLearningServiceModeMenuVisible, SolratoSessionInfo session, IResultDetailsProvider resultDetailsProvider)
        {
            // Created first because MainViewModel receives this instance and ZoomValueChanged
            // writes into it.
            Zoom = new ZoomViewModel();
            _logger = logHandler.GetLogger(GetType());
            _serviceModeManager = serviceModeManager;
            _licenseManager = licenseManager;

            Model = model;

            _syncContext = SynchronizationContext.Current;
            EvaluationChangedNotifier = evaluationChangedNotifier;
            // Removed again in Dispose, so the notifier stops referencing and calling into this
            // instance.
            EvaluationChangedNotifier.EvaluationChanged += EvaluationChangedHandler;

            Progress = new ProgressWithServiceViewModel(progressService);
            Progress.ShowRequested += _progress_ShowRequested;
            Progress.CloseRequested += _progress_CloseRequested;
            DialogService = dialogService;
            SecurityHandler = securityHandler;
            FeatureManager = featureManager;
            
            ShowAboutCommand = new DelegateCommand(ShowAboutDialog);
            ShowHelpCommand = new DelegateCommand(helpManager.ShowHelp);
            ToggleServiceModeCommand = new DelegateCommand(ToggleServiceMode);

            // The execute action is empty; all work happens in CheckCloseApplication, which WPF
            // calls as the command's can-execute.
            QueryCloseApplicationCommand = new DelegateCommand(() => { }, CheckCloseApplication);

            _notificationManager = new NotificationManager();
            _notificationsViewModel = new NotificationsViewModel(_notificationManager, null);

            var user = GetUser();
            const string software = "Insight Evaluation Software";
            
            var gxpRoles = GetGxPRoles();

            MastheadViewModel = new MastheadViewModel(software, user, gxpRoles, ShowHelpCommand, null, null, null,
                CreateShowSystemReportDialogCommand(), ShowAboutCommand, new DelegateCommand(() => { }), _notificationsViewModel, false, false);
            // Zoom changes made in the masthead are copied into Zoom, which MainViewModel and
            // dialogs read through IDialogZoomParent.
            MastheadViewModel.ZoomValueChanged += ZoomValueChanged;

            MainViewModel = new MainViewModel(Model.MainModel, Zoom, progressService, dialogService,
                session, securityHandler.Navigator, exceptionHandler, assayManager, helpManager, serviceModeManager, featureManager, 
                resultDetailsProvider, machineLearningDataManager, isMachineLearningServiceModeMenuVisible);
            
            InitializeToolTip();
            
            // Must run after MainViewModel is assigned, because it subscribes MainViewModel's
            // handler and may navigate immediately.
            OpenRunFromControl();
        }

        private string GetUser()
        {
            // Prefers the logged-in user's full name, then the thread principal's identity name,
            // then an empty string.
            return SecurityHandler.CurrentUser != null
                ? SecurityHandler.CurrentUser.FullName
                : Thread.CurrentPrincipal.Identity != null ? Thread.CurrentPrincipal.Identity.Name : string.Empty;
        }

        private static void InitializeToolTip()
        {
            // Makes the default tooltip show duration int.MaxValue milliseconds for every element.
            // WPF allows metadata for a type to be overridden only once, so a second call in the
            // same process throws.
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject),
                new FrameworkPropertyMetadata(int.MaxValue));
        }

        private void OpenRunFromControl()
        {
            // Subscribed before Open so that a command-line navigation already reaches
            // MainViewModel.
            SecurityHandler.Navigator.OpenFolderItem += MainViewModel.NavigationWithinAndCrossApplicationOpenItem;

            string[] args = Environment.GetCommandLineArgs();

            // GetCommandLineArgs puts the executable at index 0, so five elements mean four
            // arguments. args[3] must match a NavigationTarget name exactly, because ignoreCase is
            // false, and args[4] must be a valid Guid string or the Guid constructor throws
            // FormatException. Any other argument count opens nothing.
            if (args.Length == 5 &&
                Enum.TryParse<NavigationTarget>(args[3], false, out var navigationTarget))
            {
                SecurityHandler.Navigator.Open(navigationTarget, new Guid(args[4]));
            }

            // With six elements, args[5] is also parsed as an integer using invariant culture. The
            // length checks make this branch and the previous one mutually exclusive.
            if (args.Length == 6 &&
                Enum.TryParse<NavigationTarget>(args[3], false, out var navigationTarget2))
            {
                SecurityHandler.Navigator.Open(navigationTarget2, new Guid(args[4]),
                    int.Parse(args[5], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Each execution builds a fresh report view model and shows it modally.
        /// </summary>
        private DelegateCommand CreateShowSystemReportDialogCommand() =>
            new DelegateCommand(() =>
                {
                    var viewModel = new ErrorReportViewModel(DialogService, null, string.Empty);
                    DialogService.ShowModalDialog(viewModel);
                });

        private void ToggleServiceMode()
        {
            if (_serviceModeManager.IsServiceMode)
            {
                // Turning off needs no password; turning on goes through the password dialog.
                _serviceModeManager.TurnOffServiceMode();
            }
            else
            {
                // Assigning the dialog view model also makes the dialog visible through its
                // setter. The dialog then calls back into OkRequested or CancelRequested through
                // IServicePasswordModel.
                ServicePasswordDialogViewModel =
                    new ServicePasswordDialogViewModel("Enable service mode", "Service mode password", this);
            }
        }

        bool IServicePasswordModel.OkRequested(SecureString password)
        {
            // When the password is rejected, the dialog view model stays set, so the dialog
            // remains open for another attempt.
            var enabled = _serviceModeManager.TurnOnServiceMode(password);
            if (enabled)
            {
                ServicePasswordDialogViewModel = null;
            }

            return enabled;
        }

        void IServicePasswordModel.CancelRequested()
        {
            ServicePasswordDialogViewModel = null;
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing here while still reaching
        /// base.Dispose. Managed children are released only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_notificationsViewModel != null)
                    {
                        _notificationsViewModel.Dispose();
                        _notificationsViewModel = null;
                    }

                    if (_notificationManager != null)
                    {
                        _notificationManager.Dispose();
                        _notificationManager = null;
                    }

                    if (Progress != null)
                    {
                        // Handlers are detached before Progress is disposed, so no show or close
                        // request reaches this instance during or after disposal.
                        Progress.ShowRequested -= _progress_ShowRequested;
                        Progress.CloseRequested -= _progress_CloseRequested;
                        Progress.Dispose();
                    }

                    MainViewModel?.Dispose();

                    EvaluationChangedNotifier.EvaluationChanged -= EvaluationChangedHandler;
                }

                // These are cleared even on the finalizer path, so nothing keeps the child view
                // models reachable from this instance.
                Progress = null;
                MainViewModel = null;

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ShowAboutDialog()
        {
            // CheckedOutLicenses is called now, but Select is deferred, so ToDisplayString runs
            // only when the about box enumerates the sequence.
            var licesnses = _licenseManager.CheckedOutLicenses().Select(x => x.ToDisplayString());

            // The database password is masked before the connection string is handed to the about
            // box for display.
            var viewModel = new AboutBoxViewModel(
                "Solrato Insight Evaluation Software",
                "Solrato Insight Evaluation Software",
                SecurityHandler.Version.SoftwareVersion,
                SecurityHandler.DatabaseAlias,
                SecurityHandler.GetExpectedDbVersionModel().VersionNumber.ToString(),
                ConnectionStringObfuscator.ObfuscatePasswordInConnectionString(SecurityHandler.DatabaseConnectionString),
                SecurityHandler.CurrentUser?.Name ?? string.Empty,
                "Resources/EvaluationIcon.ico",
                false, !Properties.Settings.Default.HideLicenseAgreementOnStartup, licesnses);
            DialogService.ShowModalDialog(viewModel);
        }

        private void EvaluationChangedHandler(object sender, EventArgs e)
        {
            // The Title notification is posted to the captured UI context.
            // UpdateAfterEvaluationChanged runs synchronously on whichever thread raised the
            // event.
            _syncContext.Post(o => { RaisePropertyChanged(() => Title); }, null);
            MainViewModel?.UpdateAfterEvaluationChanged();
        }

        private void _progress_CloseRequested(object sender, EventArgs e)
        {
            IsProgressVisible = false;
        }

        private void _progress_ShowRequested(object sender, EventArgs e)
        {
            IsProgressVisible = true;
        }

        /// <summary>
        /// Set once closing is confirmed, after which CheckCloseApplication returns true without
        /// querying again.
        /// </summary>
        private bool Close { get; set; }
        /// <summary>
        /// True while a QueryClosing task is pending, so repeated can-execute evaluations do not
        /// start a second query.
        /// </summary>
        private bool QueryClosingRunning { get; set; }

        #region Zoom Extension

        public DelegateCommand QueryCloseApplicationCommand { get; }
        public ZoomViewModel Zoom { get; }

        double IDialogZoomParent.ZoomValue => Zoom.ZoomValue;

        private void ZoomValueChanged(object sender, EventArgs eventArgs)
        {
            Zoom.ZoomValue = MastheadViewModel.CurrentZoomValue;
        }

        #endregion

        #region EvaluationViewCloseHandling

        /// <summary>
        /// First call: both flags are false, so the query starts and false is returned. Calls while
        /// it is pending also return false. Once HandleQueryClosingResult sets Close, every later
        /// call returns true.
        /// </summary>
        private bool CheckCloseApplication()
        {
            if (Close)
            {
                return true;
            }

            if (QueryClosingRunning)
            {
                return false;
            }

            QueryClosingRunning = true;
            // TaskScheduler.FromCurrentSynchronizationContext needs a current context, so this
            // must run on the UI thread. The continuation then runs there too.
            MainViewModel.QueryClosing().ContinueWith(HandleQueryClosingResult,
                TaskScheduler.FromCurrentSynchronizationContext());
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "The exception is rethrown through ExceptionDispatchInfo.Throw().")]
        private void HandleQueryClosingResult(Task<bool> task)
        {
            try
            {
                if (task.Exception != null)
                {
                    // A faulted query is rethrown on the UI context rather than inside this
                    // continuation, where it would otherwise go unobserved.
                    ThrowExceptionInSyncContextAndKeepStackTrace(FlattenException(task.Exception));
                }

                // A false result means closing was declined. Nothing changes, and the finally
                // block clears the pending flag so a later close attempt can query again.
                if (!task.Result)
                {
                    return;
                }

                // Close is set before CloseAction runs, so any CheckCloseApplication call it
                // triggers returns true at once.
                Close = true;
                CloseAction.Invoke();
                _logger.Info("Session closed.");
            }
            catch (Exception exception)
            {
                ThrowExceptionInSyncContextAndKeepStackTrace(exception);
            }
            finally
            {
                // Cleared on every path, including failure, so a new close attempt is never
                // blocked.
                QueryClosingRunning = false;
            }
        }

        private static Exception FlattenException(AggregateException aggregateException)
        {
            var flattened = aggregateException.Flatten();
            // If the flattened aggregate holds one inner exception, that exception is returned. If
            // it holds none, the flattened aggregate itself is returned.
            return flattened.InnerExceptions.SingleOrDefault() ?? flattened;
        }

        private void ThrowExceptionInSyncContextAndKeepStackTrace(Exception exception)
        {
            // Capture and Throw keep the original stack trace, and posting makes the exception
            // surface on the UI thread instead of inside the task continuation.
            _syncContext.Post(o =>
            {
                // This rethrows exceptions preserving the stack trace of the original exception.
                ExceptionDispatchInfo.Capture(exception)?.Throw();
            }, null);
        }

        #endregion

        /// <summary>
        /// password dialog
        /// </summary>
        public bool IsServicePasswordDialogVisible
        {
            // Has no setter of its own in use; it follows ServicePasswordDialogViewModel.
            get => _isServicePasswordDialogVisible;
            private set
            {
                _isServicePasswordDialogVisible = value;
                RaisePropertyChanged(() => IsServicePasswordDialogVisible);
            }
        }

        /// <summary>
        /// Password dialog view model.
        /// </summary>
        public ServicePasswordDialogViewModel ServicePasswordDialogViewModel
        {
            get => _servicePasswordDialogViewModel;
            private set
            {
                _servicePasswordDialogViewModel = value;
                RaisePropertyChanged(() => ServicePasswordDialogViewModel);
                // Visibility is derived here, so showing or hiding the dialog only needs the view
                // model to be set or cleared.
                IsServicePasswordDialogVisible = _servicePasswordDialogViewModel != null;
            }
        }

        private bool _isServicePasswordDialogVisible;

        private ServicePasswordDialogViewModel _servicePasswordDialogViewModel;
    }
}
