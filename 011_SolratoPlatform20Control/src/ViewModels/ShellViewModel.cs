/*
 * Drives the main window of the instrument control application. The constructor wires the session
 * rights, help, progress, masthead, notification and navigation view models together, may open a
 * navigation target passed on the command line, and connects to an instrument when the user may
 * control one. Online changes from the control software flow into the masthead. Lock, unlock and
 * close decisions check connection state, hotel door, pumps, chip and activities before acting.
 * Configuration loading errors and integrity failures reach the notification manager through
 * pipeline reactions, and Dispose releases the owned managers and the instrument event
 * subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Integrity;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Common.Resources.Components.AboutBox;
using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.Resources.Components.NotificationView;
using Solrato.Platform20.Common.Resources.Components.ProgressView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.SecurityManagement.Obfuscation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.Control.ApplicationManagement.Enums;
using Solrato.Platform20.Control.ApplicationManagement.MethodRunRestore;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Viking.Pipeline;
using System.IO;
using System.Collections.Generic;
using Solrato.Platform20.Control.Adapters;

namespace Solrato.Platform20.Control.ViewModels
{
  /// <summary>
  /// Exported for composition, so the container builds it through the importing constructor below;
  /// it also acts as the dialog zoom parent, error report creator, notification callback,
  /// lock/unlock target and instrument-types callback handed to its child view models.
  /// </summary>
  [Export(typeof(ShellViewModel))]
  internal class ShellViewModel : ValidationBase, IDialogZoomParent, IErrorReport, INotificationCallback, ILockUnlockControl, IInstrumentTypesUpdatedCallBack
  {
    /// <summary>
    /// Created in the constructor with a null argument; its CurrentContext decides which help page
    /// the help commands open.
    /// </summary>
    private HelpManager _helpManager;
    /// <summary>
    /// Passed to the close dialog so the user can start standby while closing the software.
    /// </summary>
    private readonly IStandbyStarter _standbyStarter;
    private NotificationManager _notificationManager;
    private readonly IIntegrityCheck _integrityCheck;
    /// <summary>
    /// Owned here; built from the control software, notification manager, restore path and database
    /// connection string, and disposed in Dispose.
    /// </summary>
    private MethodRunRestoreManager _methodRunRestoreManager;
    private NotificationsViewModel _notificationsViewModel;
    private bool _isProgressVisible;
    private bool _isLocked;
    private double _zoomValue;
    /// <summary>
    /// Reacts to the loading-errors pipeline stage by reporting the errors as notifications.
    /// </summary>
    private readonly IPipelineStage _errorReaction;
    /// <summary>
    /// Reacts to the same loading-errors stage by rerunning the configuration integrity check.
    /// </summary>
    private readonly IPipelineStage _checkConfigurationIntegrityReaction;
    private bool _disposed;
    private bool _isNotificationsShown;
    private ObservableCollection<NotificationItemViewModel> _notifications;
    private NotificationCategory _notificationCategory;
    /// <summary>
    /// Rights derived once from the session user at construction; they are not refreshed if the
    /// user changes later.
    /// </summary>
    private InsightSoftwareRights _controlSoftwareRights;

    private IControlSoftware ControlSoftware { get; }

    private CompletedActivitiesService CompletedActivitiesService { get; }

    /// <summary>
    /// Set to null in Dispose, which makes InstrumentPreferencesUpdated return early afterwards.
    /// </summary>
    public MainNavigationViewModel MainNavigationViewModel { get; private set; }

    /// <summary>
    /// Read live from the control software; Instrument_IsOnlineChanged raises the change
    /// notification for bindings.
    /// </summary>
    public bool IsOnline => ControlSoftware.IsOnline;

    public MastheadViewModel MastheadViewModel { get; set; }

    public UnlockSoftwareViewModel SoftwareUnlockViewModel { get; }

    public ProgressWithServiceViewModel Progress { get; }

    private ILogHandler LogHandler { get; }

    private ILogger Logger { get; }

    private IDialogService DialogService { get; }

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
    /// The setter also pushes the state into the masthead, so MastheadViewModel must already exist
    /// whenever Lock or Unlock runs.
    /// </summary>
    public bool IsLocked
    {
      get { return _isLocked; }
      private set
      {
        _isLocked = value;
        RaisePropertyChanged(() => IsLocked);
        MastheadViewModel.IsLockedState = value;
      }
    }

    /// <summary>
    /// Can-execute condition of LockSoftwareCommand: only GxP users may lock, and not while already
    /// locked.
    /// </summary>
    private bool CanLockSoftware => Session.User.HasGxPRole && !IsLocked;

    public double ZoomValue
    {
      get { return _zoomValue; }
      set
      {
        SetAndRaise(value, () => ZoomValue, ref _zoomValue);
      }
    }

    private SolratoSessionInfo Session { get; }

    /// <summary>
    /// Gates the automatic instrument connection at startup and the standby dialog on close.
    /// </summary>
    private bool UserCanControlInstrument => _controlSoftwareRights.CanControlInstrument;

    /// <summary>
    /// Falls back from the session user's display name to the thread principal's identity name,
    /// then to an empty string, so the masthead always gets a non-null name.
    /// </summary>
    public string SignedInUserName => Session.User?.DisplayName ?? Thread.CurrentPrincipal?.Identity?.Name ?? string.Empty;

    [ImportingConstructor]
    public ShellViewModel(IDialogService dialogService,
      SolratoSessionInfo securityHandler,
      INavigator navigator,
      IFeatureManager featureManager,
      IInstrumentConfigurations instrumentConfigurations,
      IMethodBuilderConfigurations methodBuilderConfigurations,
      FullSystemConfigurations systemConfigurations,
      IMdlPrerunnerProvider mdlPrerunnerProvider,
      ILogHandler logHandler,
      IControlSoftware controlSoftware,
      IProgressService progressService,
      AssayManager assayManager,
      ApplicationManager applicationManager,
      CommonViewModelManager commonViewModelManager,
      IServiceFactory serviceFactory,
      IInstrument instrument,
      IStandbyStarter standbyStarter,
      IPipelineStage<IEnumerable<ErrorMessage>> loadingErrors,
      NotificationManager notificationManager,
      IIntegrityCheck integrityCheck,
      SignaturesPreferencesModel signaturesPreferencesModel,
      SigningModel signingModel,
      IPipelineStage<MethodBuilderConfiguration> connectedInstrumentInstrumentConfiguration,
      IRunMethodTemplateProvider runMethodTemplateProvider
      )
    {
      // Session and rights come first because the logger, masthead, commands and connection logic
      // below all read them.
      Session = securityHandler;
      _controlSoftwareRights = new InsightSoftwareRights(securityHandler.User);

      LogHandler = logHandler;
      Logger = logHandler.GetLogger(GetType());
      
      if (Logger.IsDebugEnabled)
      {
        Logger.Debug("creating ShellViewModel");
      }

      ControlSoftware = controlSoftware;
      // Sets a static, process-wide compression choice read from the application settings, so
      // every later curve save uses it.
      PrepareCurvesForSaving.SelectedCompressionAlgorithm = CompressExtensions.CompressionAlgorithmFromString(ConfigurationManager.AppSettings["CompressionAlgorithmUsed"]);

      // Both managers are required; a null argument throws before any further wiring.
      _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));

      _integrityCheck = integrityCheck ?? throw new ArgumentNullException(nameof(integrityCheck));

      // Subscribes to the instrument's online changes; RemoveControlSoftwareEvents undoes this in
      // Dispose.
      AddControlSoftwareEvents();

      // The close command's can-execute check is CheckCloseApplication, which shows dialogs and
      // may start standby, so it is more than a state query.
      QueryCloseApplicationCommand = new DelegateCommand(CloseApplication, CheckCloseApplication);

      var helpManager = new HelpManager(null);
      _helpManager = helpManager;

      ShowHelpCommand = new DelegateCommand(helpManager.ShowHelp);
      ShowControl1SeriesHelpCommand = new DelegateCommand(ShowControl1SeriesHelp);
      ShowControl8SeriesHelpCommand = new DelegateCommand(ShowControl8SeriesHelp);
      ShowSystemReportCommand = new DelegateCommand(ShowCreateSystemReportDialog);
      ShowAboutCommand = new DelegateCommand(ShowAboutDialog);
      // Locking is enabled only while CanLockSoftware holds.
      LockSoftwareCommand = new DelegateCommand(this.Lock,() => { return this.CanLockSoftware; });

      // Progress show and close requests toggle IsProgressVisible through the two handlers at the
      // end of the class.
      Progress = new ProgressWithServiceViewModel(progressService);
      Progress.ShowRequested += _progress_ShowRequested;
      Progress.CloseRequested += _progress_CloseRequested;

      DialogService = dialogService;
      // Lets the dialog service build instrument diagnostics collectors on demand, without the
      // hint dialog that CreateErrorReport asks for.
      DialogService.SetInstrumentDiagnosticsCollectorFunc(CreateInstrumentDiagnosticsCollector);

      CompletedActivitiesService = new CompletedActivitiesService(securityHandler.Database.ConnectionString);
      _notificationsViewModel = new NotificationsViewModel(_notificationManager, this);
      _standbyStarter = standbyStarter;

      _methodRunRestoreManager = new MethodRunRestoreManager(ControlSoftware, _notificationManager, RestoreService.Path(), progressService, Session.Database.ConnectionString, dialogService);

      // GxP mode decides whether the GxP help command exists, which role names the masthead lists,
      // and whether the lock button is shown.
      var gxpMode = Session.User.HasGxPRole;
      
      if (gxpMode)
      {
        // Outside GxP mode ShowGxPHelpCommand stays null and is still passed to the masthead.
        ShowGxPHelpCommand = new DelegateCommand(ShowGxPHelp);
      }

      var title = "Insight Control Software";
      // Lists the display names of the GxP roles the session holds, one per line; for example two
      // held roles give two lines separated by Environment.NewLine.
      var roles = gxpMode
        ? string.Join(Environment.NewLine, Platform20.Common.SecurityManagement.Role.GxpRoles.Where(Session.HasRole).Select(Platform20.Common.SecurityManagement.Role.GetDisplayNameForGxpRole))
        : string.Empty;

      // The lock button is hidden for users whose only role is GxP administrator, even in GxP
      // mode.
      MastheadViewModel = new MastheadViewModel(title, SignedInUserName, roles, null,
        ShowGxPHelpCommand, ShowControl1SeriesHelpCommand, ShowControl8SeriesHelpCommand, ShowSystemReportCommand, ShowAboutCommand, LockSoftwareCommand, _notificationsViewModel,
        showInstrumentStatus: true, showLockButton: gxpMode && !_controlSoftwareRights.IsGxpAdministratorAndNoOtherRole);

      // Masthead zoom changes are copied into ZoomValue by ZoomValueChanged.
      MastheadViewModel.ZoomValueChanged += ZoomValueChanged;

      SoftwareUnlockViewModel = new UnlockSoftwareViewModel(title, DialogService, this); 
      // Built after the masthead because it receives it; this view model is passed twice, once as
      // the parent and once as the instrument-types callback.
      MainNavigationViewModel = new MainNavigationViewModel(
        _notificationManager,
        instrumentConfigurations,
        methodBuilderConfigurations,
        CompletedActivitiesService,
        helpManager,
        this,
        featureManager,
        Session,
        navigator,
        MastheadViewModel,
        DialogService,
        LogHandler,
        ControlSoftware,
        progressService,
        assayManager,
        applicationManager,
        commonViewModelManager,
        serviceFactory,
        instrument,
        systemConfigurations,
        mdlPrerunnerProvider,
        signaturesPreferencesModel,
        signingModel,
        new PipelineProvider<MethodBuilderConfiguration>(connectedInstrumentInstrumentConfiguration), this, runMethodTemplateProvider);

      // Folder-item open requests from the navigator are routed to the navigation view model,
      // within and across applications.
      navigator.OpenFolderItem += MainNavigationViewModel.NavigationWithinAndCrossApplicationOpenItem;

      // Runs now that both the masthead and the navigation view model exist, so the help series
      // buttons start with the right visibility.
      InstrumentPreferencesUpdated();

      // The first argument is the executable path. With five arguments, index 3 names a navigation
      // target and index 4 holds an item Guid; with six, index 5 adds an integer step number
      // parsed with invariant culture. For example "app a b MethodTarget {guid} 2" opens that item
      // at step 2. A malformed Guid or integer throws here, and any other count is ignored.
      var args = Environment.GetCommandLineArgs();

      if (args.Length == 5 && Enum.TryParse(args[3], false, out NavigationTarget argumentNavigationTarget))
      {
        navigator.Open(argumentNavigationTarget, new Guid(args[4]));
      }

      if (args.Length == 6 && Enum.TryParse(args[3], false, out NavigationTarget argumentNavigationTargetInstrumentMethodSectionStep))
      {
        navigator.Open(argumentNavigationTargetInstrumentMethodSectionStep, new Guid(args[4]), int.Parse(args[5], NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
      }

      // Only users allowed to control an instrument try to connect at startup.
      if (UserCanControlInstrument)
      {
        InitializeInstrumentConnection();
      }

      var errorReportingFacade = ErrorReportingFacade.CreateDefault(_notificationManager, "Configuration loading error");
      // Both reactions listen to the same loading-errors stage: one reports the errors, the other
      // repeats the integrity check.
      _errorReaction = PipelineCore.CreateReaction(loadingErrors, errorReportingFacade.NotifyOfErrors);
      _checkConfigurationIntegrityReaction = PipelineCore.CreateReaction(loadingErrors, CheckConfigurationIntegrity);

      // Runs the integrity check once during construction as well.
      CheckConfigurationIntegrity();
    }

    private void ShowGxPHelp()
    {
      // When the current page is one the GxP context accepts, that page is opened first; the GxP
      // index is then opened in every case.
      if (GxPHelpContext.AcceptedHelpPages.Contains(_helpManager.CurrentContext.HelpPage))
      {
        _helpManager.ShowHelpNonContextSensitive(_helpManager.CurrentContext);
      }

      var helpContext = new IndexHelpContext(HelpContentType.GxPFile);
      _helpManager.ShowHelpNonContextSensitive(helpContext);
    }

    private void ShowControl1SeriesHelp()
    {
      ShowHelp(HelpInstrumentSeriesTypes.Control1Series);
    }

    /// <summary>
    /// Picks the most specific help context for the current page: an instrument-based page, a
    /// method page resolved lazily through the delegate, or the series index as the fallback.
    /// </summary>
    private void ShowHelp(HelpInstrumentSeriesTypes instrumentSeries)
    {
      IHelpContext helpContext;
      if (ControlHelpInstrumentBasedContext.AcceptedHelpPages.Contains(_helpManager.CurrentContext.HelpPage))
      {
        helpContext = new ControlHelpInstrumentBasedContext(instrumentSeries, _helpManager.CurrentContext.HelpPage);
      }
      else if (ControlHelpMethodContext.AcceptedHelpPages.Contains(_helpManager.CurrentContext.HelpPage))
      {
        helpContext = new ControlHelpMethodContext(() => _helpManager.CurrentContext.HelpPage, instrumentSeries);
      }
      else
      {
        helpContext = new IndexHelpContext(instrumentSeries);
      }

      _helpManager.ShowHelpNonContextSensitive(helpContext);
    }

    private void ShowControl8SeriesHelp()
    {
      ShowHelp(HelpInstrumentSeriesTypes.Control8Series);
    }

    /// <summary>
    /// A failed integrity check is logged and raised as a critical notification; a passing check
    /// does nothing.
    /// </summary>
    private void CheckConfigurationIntegrity()
    {
      if (!_integrityCheck.VerifyIntegrity())
      {
        Logger.Warn("Configuration integrity check failed.");
        var errorReportingFacade = ErrorReportingFacade.CreateDefault(_notificationManager, "Configuration integrity warning");
        errorReportingFacade.NotifyOfErrors(new [] { new ErrorMessage("Configuration integrity check falied. This can lead to instrument malfunction. Please contact service.", Severity.Critical) });
      }
    }

    /// <summary>
    /// Starts prefetching diagnostics files when diagnostics are available. The adapter is built
    /// even when InstrumentDiagnostics is null, so a report can still be made without an
    /// instrument.
    /// </summary>
    private IInstrumentDiagnosticsCollector CreateInstrumentDiagnosticsCollector(bool displayInfoIfInstrumentNotConnected)
    {
      var instrumentDiagnostics = ControlSoftware.InstrumentDiagnostics;
      instrumentDiagnostics?.StartPrefetchingDiagnosticsFiles();
      var errorReport = new InstrumentDiagnosticsAdapter(ControlSoftware.InstrumentType, ControlSoftware.InstrumentId, instrumentDiagnostics, "Instrument");

      // The hint appears for any state below Online, which relies on the ordering of the
      // ConnectionState values.
      if (displayInfoIfInstrumentNotConnected && ControlSoftware.ConnectionState < ConnectionState.Online)
      {
        DialogService.ShowMessageBoxInfo("If possible, connect to the instrument before creating a system report, to include instrument diagnostics information.");
      }

      return errorReport;
    }

    /// <summary>
    /// Shows the hint when not online, then opens the modal error report dialog prefilled with the
    /// given text.
    /// </summary>
    public void CreateErrorReport(string defaultErrorText)
    {
      var errorReport = CreateInstrumentDiagnosticsCollector(true);
      DialogService.ShowModalDialog(new ErrorReportViewModel(DialogService, errorReport, defaultErrorText));
    }

    /// <summary>
    /// Locking needs the user's confirmation first. Without instrument rights or an online
    /// instrument only the UI is locked. Otherwise an open hotel door blocks locking altogether; a
    /// closed one leads to the instrument control view and a physically locked hotel door.
    /// </summary>
    public void Lock()
    {
      if (DialogService.ShowMessageBox("The control software will be locked. To unlock the software, the currently active user must provide credentials.", new[] { new DialogCommandButtonViewModel("_Lock", DialogResponse.Yes, false, true), new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false) }, DialogImage.Question) != DialogResponse.Yes)
      {
        return;
      }

      // In this case there is no instrument to lock, so only the UI state changes.
      if (!_controlSoftwareRights.CanControlInstrument ||
          ControlSoftware.ConnectionState != ConnectionState.Online)
      {
        IsLocked = true;
        return;
      }

      if (ControlSoftware.HotelDoorOpen)
      {
        DialogService.ShowMessageBoxInfo("The hotel door must be closed before locking the control software.");
        return;
      }

      // The lock flag is set before the navigation and hotel-door calls.
      IsLocked = true;
      MainNavigationViewModel.ShowInstrumentControlView();
      ControlSoftware.LockHotelDoor();
    }

    /// <summary>
    /// Clears the lock and hides the unlock overlay, then unlocks the hotel door only under the
    /// same rights and online conditions that Lock used to lock it.
    /// </summary>
    public void Unlock()
    {
      IsLocked = false;
      SoftwareUnlockViewModel.Visible = false;

      if (!_controlSoftwareRights.CanControlInstrument || ControlSoftware.ConnectionState != ConnectionState.Online)
      {
        return;
      }

      ControlSoftware.UnlockHotelDoor();
    }

    /// <summary>
    /// Shows the 1-series and 8-series help buttons according to the selected instrument type's
    /// needle family; with no type selected both are hidden. Any exception is swallowed, so a
    /// failure leaves the visibility as it was.
    /// </summary>
    public void InstrumentPreferencesUpdated()
    {
      try
      {
        if (MastheadViewModel == null || MainNavigationViewModel == null)
        {
          return;
        }

        var selectedInstrumentType = MainNavigationViewModel?.InstrumentTypeSettings;

        if (selectedInstrumentType == null)
        {
          MastheadViewModel.Control1SeriesHelpIsVisible = false;
          MastheadViewModel.Control8SeriesHelpIsVisible = false;
          return;
        }

        MastheadViewModel.Control1SeriesHelpIsVisible = selectedInstrumentType.Is1NeedleFamily;
        MastheadViewModel.Control8SeriesHelpIsVisible = selectedInstrumentType.Is8NeedleFamily;
      }
      catch (Exception)
      {
        // Intentionally left empty
      }
    }

    #region Commands

    #region ShowHelp 

    /// <summary>
    /// Command for opening the Help file
    /// </summary>
    public DelegateCommand ShowHelpCommand { get; }

    #endregion

    #region ShowGxPHelp 
    /// <summary>
    /// Command for opening the GxP Help file
    /// </summary>
    public DelegateCommand ShowGxPHelpCommand { get; }
    #endregion

    #region ShowControl1SeriesHelp
    /// <summary>
    /// Command for opening the Help file for control one series instrument
    /// </summary>
    public DelegateCommand ShowControl1SeriesHelpCommand { get; }

    #endregion

    #region ShowControl8SeriesHelp 

    /// <summary>
    /// Command for opening the Help file for control 8 series instrument
    /// </summary>
    public DelegateCommand ShowControl8SeriesHelpCommand { get; }

    #endregion

    #region ShowSystemReport 

    /// <summary>
    /// Command for creating and saving a system report
    /// </summary>
    public DelegateCommand ShowSystemReportCommand { get; }

    #endregion

    #region ShowAbout

    /// <summary>
    /// Command for showing the About dialog
    /// </summary>
    public DelegateCommand ShowAboutCommand { get; }
    #endregion

    #region LockSoftware 
    /// <summary>
    /// Command for locking the software
    /// </summary>
    public DelegateCommand LockSoftwareCommand { get; }
    #endregion

    #endregion

    /// <summary>
    /// Reaches through ControlSoftware.Instrument without a null check, unlike
    /// RemoveControlSoftwareEvents.
    /// </summary>
    private void AddControlSoftwareEvents()
    {
      ControlSoftware.Instrument.IsOnlineChanged += Instrument_IsOnlineChanged;
    }

    private void RemoveControlSoftwareEvents()
    {
      if (ControlSoftware?.Instrument == null)
      {
        return;
      }

      ControlSoftware.Instrument.IsOnlineChanged -= Instrument_IsOnlineChanged;
    }

    /// <summary>
    /// Address order: the configured default, replaced by the debug address when a debugger is
    /// attached and it is not blank, then by the simulator address when the simulator is enabled
    /// and running. An address that does not parse falls back to USB, and Connect runs only after
    /// CheckConnect agrees.
    /// </summary>
    private void InitializeInstrumentConnection()
    {
      string instrumentAddress = ConfigurationManager.AppSettings.Get("DefaultInstrumentAddress");
      if (Debugger.IsAttached)
      {
        var debugAddress = ConfigurationManager.AppSettings.Get("DebugDefaultInstrumentAddress");
        if (!string.IsNullOrWhiteSpace(debugAddress))
        {
          instrumentAddress = debugAddress;
        }
      }

      // A missing setting counts as false; only a case-insensitive "True" enables the simulator.
      var simulatorUseEnabledFromConfig = ConfigurationManager.AppSettings.Get("EnableSimulator") ?? bool.FalseString;
      var isEnabled = simulatorUseEnabledFromConfig.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);

      if (isEnabled)
      {
        // Opens or creates the named system-wide event; WaitOne(0) polls it without blocking, so
        // the simulator address is used only when the event is already signalled.
        using (var waitEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "Solrato.Instrument.SimulatorIsRunning"))
        {
          if (waitEvent.WaitOne(0))
          {
            instrumentAddress = FindSimulatorAddress(ConfigurationManager.AppSettings.Get("DefaultSimulatorAddress"));
          }
        }
      }

      InstrumentAddress parsedAddress;
      instrumentAddress = InstrumentAddress.TryParse(instrumentAddress, out parsedAddress)
        ? parsedAddress.ToString()
        : InstrumentAddress.USB.ToString();

      if (!string.IsNullOrEmpty(instrumentAddress) && ControlSoftware.CheckConnect(instrumentAddress))
      {
        ControlSoftware.Connect(instrumentAddress);
      }
    }

    /// <summary>
    /// Reads an address override from a text file in the control software folder, trimmed of line
    /// breaks, spaces and tabs. A missing file, unparsable text or any exception returns the given
    /// default.
    /// </summary>
    private string FindSimulatorAddress(string defaultAddress)
    {
      try
      {
        var simulatorAddressFilePath = Folders.ControlSoftware("SimulatorAddress.txt");

        InstrumentAddress address;
        return File.Exists(simulatorAddressFilePath) &&
               InstrumentAddress.TryParse(File.ReadAllText(simulatorAddressFilePath).Trim('\n', '\r', ' ', '\t'), out address)
            ? address.ToString()
            : defaultAddress;
      }
      catch
      {
        return defaultAddress;
      }
    }

    private void ShowCreateSystemReportDialog()
    {
      CreateErrorReport(string.Empty);
    }

    private void ShowAboutDialog()
    {
      var licenseInformation = Session.Licenses.Licenses
        .Where(x => x != SolratoLicense.Base)
        .Select(x => x.DisplayName);

      var aboutViewModel = new AboutBoxViewModel("Solrato Insight Control Software", "Solrato Insight Control Software", Session.SoftwareVersion.Version.ToString(),
        Session.Database.DatabaseConnectionAlias, Session.Database.DatabaseVersion.ToString(),
        ConnectionStringObfuscator.ObfuscatePasswordInConnectionString(Session.Database.ConnectionString),
        Session.User.Username, @"Resources/SolratoInsightControlIcon.ico", true, !Properties.Settings.Default.HideLicenseAgreementOnStartup, licenseInformation);

      DialogService.ShowModalDialog(aboutViewModel);
    }

    /// <summary>
    /// Pulls the current zoom from the masthead when it signals a change.
    /// </summary>
    private void ZoomValueChanged(object sender, EventArgs eventArgs)
    {
      ZoomValue = MastheadViewModel.CurrentZoomValue;
    }

    #region QueryCloseApplication

    /// <summary>
    /// Command for closing the application
    /// </summary>
    public DelegateCommand QueryCloseApplicationCommand { get; }

    #endregion

    public ObservableCollection<NotificationItemViewModel> Notifications
    {
      get { return _notifications; }
      private set
      {
        _notifications = value;
        RaisePropertyChanged(() => Notifications);
      }
    }

    public bool IsNotificationsShown
    {
      get { return _isNotificationsShown; }
      set
      {
        _isNotificationsShown = value;
        RaisePropertyChanged(() => IsNotificationsShown);
      }
    }

    public NotificationCategory NotificationCategory
    {
      get { return _notificationCategory; }
      private set
      {
        _notificationCategory = value;
        RaisePropertyChanged(() => NotificationCategory);
      }
    }

    public void CloseNotifications()
    {
      IsNotificationsShown = false;
    }

    /// <summary>
    /// Takes the notifications of the group whose category matches. First requires such a group and
    /// raises an exception when none matches; a null masthead or group list leaves Notifications
    /// null.
    /// </summary>
    public void OpenNotifications(NotificationCategory notificationCategory)
    {
      Notifications = MastheadViewModel?.Notifications?.NotificationGroups
        ?.First(x => x.Category == notificationCategory)?.Notifications;
      NotificationCategory = notificationCategory;
      IsNotificationsShown = true;
    }

    /// <summary>
    /// Runs once the close command has been allowed: it disconnects from the instrument before the
    /// navigation view model closes.
    /// </summary>
    private void CloseApplication()
    {
      ControlSoftware.Disconnect();
      MainNavigationViewModel.CloseApplication();
      Logger.Info("Session closed.");
    }

    /// <summary>
    /// Order matters: running or pending activities block closing outright. Next, users other than
    /// a sole GxP administrator must confirm discarding modified methods. Closing then proceeds
    /// directly unless the instrument is online, pumps are clamped, the chip is docked and the user
    /// has instrument rights; only then does the standby dialog decide, and Cancel keeps the
    /// application open.
    /// </summary>
    private bool CheckCloseApplication()
    {

      if (ApplicationCannotBeClosed())
      {
        return false;
      }

      BusyMouseCursor.Show();
      var returnCodes = MainNavigationViewModel.CanClose();
      var message = new StringBuilder();

      if (!_controlSoftwareRights.IsGxpAdministratorAndNoOtherRole &&
          returnCodes.Contains(SoftwareCanCloseResponse.ModifiedMethodExist))
      {
        message.AppendLine("Unsaved changes in methods will be discarded.");
        message.AppendLine(string.Empty);
        if (DialogService.ShowMessageBox(message.ToString(), new[] { new DialogCommandButtonViewModel("_Discard and close", DialogResponse.Yes, false, false), new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, true) }, DialogImage.Question) != DialogResponse.Yes)
        {
          return false;
        }
      }

      if (!ControlSoftware.IsOnline || !ControlSoftware.PumpsClamped || ControlSoftware.ChipState != ChipState.Docked || !UserCanControlInstrument)
      {
        return true;
      }

      // Activities that were added but not confirmed are reported to the close dialog as an extra
      // response code.
      if (ControlSoftware.AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed())
      {
        returnCodes.Add(SoftwareCanCloseResponse.NonPendingInstrumentRunExist);
      }

      var dialog = new CloseSoftwareViewModel(
        _standbyStarter,
        ControlSoftware.StandbyState,
        DialogService,
        ControlSoftware.StandbyRemainingTime,
        returnCodes);

      DialogService.ShowModalDialog(dialog);

      return dialog.DialogResultResponse != CloseSoftwareViewModelResultType.Cancel;
    }

    /// <summary>
    /// Offline never blocks closing; online, any ongoing or pending single-step or multi-step
    /// activity blocks it and shows an information message.
    /// </summary>
    private bool ApplicationCannotBeClosed()
    {
      var message = new StringBuilder();
      var applicationCannotBeClosed = false;

      if (!ControlSoftware.IsOnline)
      {
        return false;
      }

      if (ControlSoftware.AnySingleStepOrMultiStepActivityOngoing() || ControlSoftware.AnySingleStepOrMultiStepActivitiesPending())
      {
        message.AppendLine("Instrument activity is currently running/pending." + Environment.NewLine + "The Control Software cannot be closed.");
        message.AppendLine(string.Empty);
        applicationCannotBeClosed = true;
      }

      if (applicationCannotBeClosed)
      {
        DialogService.ShowMessageBoxInfo(message.ToString());
      }

      return applicationCannotBeClosed;
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_notificationManager", Justification = "It is disposed, Bug in FxCop causes false positive")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_methodRunRestoreManager", Justification = "It is disposed, Bug in FxCop causes false positive")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<Progress>k__BackingField", Justification = "It is disposed, Bug in FxCop causes false positive")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<CompletedActivitiesService>k__BackingField", Justification = "It is disposed, Bug in FxCop causes false positive")]
    protected override void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          _notificationsViewModel?.Dispose();
          _notificationsViewModel = null;
          _notificationManager?.Dispose();
          _notificationManager = null;
          _methodRunRestoreManager?.Dispose();
          _methodRunRestoreManager = null;

          // Unsubscribes from the instrument so its events no longer reach this disposed instance.
          RemoveControlSoftwareEvents();

          CompletedActivitiesService?.Dispose();
          Progress?.Dispose();

          MainNavigationViewModel?.Dispose();
          MainNavigationViewModel = null;
        }

        _disposed = true; 
      }

      base.Dispose(disposing);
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
    /// Refreshes IsOnline bindings and shows the connected instrument's id and type in the
    /// masthead, or clears both when offline.
    /// </summary>
    private void Instrument_IsOnlineChanged(object sender, EventArgs e)
    {
      RaisePropertyChanged(() => IsOnline);
      MastheadViewModel.ConnectedInstrumentId = IsOnline ? ControlSoftware.Instrument.InstrumentId : null;
      MastheadViewModel.ConnectedInstrumentType = IsOnline ? ControlSoftware.Instrument.InstrumentType : null;
    }
  }
}
