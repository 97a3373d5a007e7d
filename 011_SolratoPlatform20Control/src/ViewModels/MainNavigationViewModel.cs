/*
 * Acts as the navigation hub of the control application's main window. The constructor reads the
 * session's roles and loads the user's settings from the database. From these it decides which
 * tabs are visible and builds one child view model per area: methods, runs, instrument control,
 * procedures, GxP users, signatures, action history, preferences and service mode settings.
 * Commands and cross-application navigation requests then switch `SelectedViewModel` and
 * `MainNavigationItemSelection` together. Requests by ID are resolved through database services
 * into the matching child view model. Event subscriptions made at the end of the constructor are
 * removed in `Dispose`.
 */
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Enums;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentControl.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Items;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Control.ViewModels
{
    /// <summary>
    /// Serves as the shell's navigation view model and as the callback target
    /// (`IShowMethodCallback`, `IOpenItemsChangedCallback`) that child view models receive as
    /// `this`.
    /// </summary>
    public class MainNavigationViewModel : ValidationBase, IMainNavigationControl, IShowMethodCallback, IOpenItemsChangedCallback
    {
        #region private members

        /// <summary>
        /// Help manager shared with the children; the `SelectedViewModel` setter writes its
        /// `CurrentContext` directly for the GxP users, signatures and action history views.
        /// </summary>
        private readonly IHelpManager _help;
        /// <summary>
        /// Role-based flag fixed in the constructor; `ShowRunsTab` also turns true while the runs
        /// view has open items.
        /// </summary>
        private bool _showRunsTab;
        /// <summary>
        /// Role-based flag fixed in the constructor; `ShowMethodsTab` also turns true while the
        /// methods view has open items.
        /// </summary>
        private bool _showMethodsTab;

        private readonly IDialogService _dialogService;
        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;

        /// <summary>
        /// Guards `Dispose(bool)` so children are disposed and events unsubscribed only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Cleared in `Dispose` after its two event handlers have been removed.
        /// </summary>
        IControlSoftware ControlSoftware { get; set; }

        private SolratoSessionInfo SecurityHandler { get; }
        /// <summary>
        /// Supplies the connection string for the `ControlService`, `PublishedProcedureService` and
        /// `AssayManagerService` instances created per call below.
        /// </summary>
        private DatabaseSessionInfo DatabaseSession
        {
            get
            {
                return SecurityHandler.Database;
            }
        }

        private INavigator Navigator { get; }
        private AssayManager AssayManager { get; }

        private MethodsViewModel MethodsViewModel { get; set; }

        private RunsViewModel RunsViewModel { get; set; }

        /// <summary>
        /// Created only for users with the GxP user or GxP developer role; stays null otherwise.
        /// </summary>
        private RunProcedureViewModel RunProcedureViewModel { get; set; }

        /// <summary>
        /// Created only when the navigator allows `ShowProcedureRevisionHistory`; stays null
        /// otherwise.
        /// </summary>
        private ManageProcedureViewModel ManageProceduresDisplayViewModel { get; }

        /// <summary>
        /// Created only for users with the GxP administrator role; stays null otherwise.
        /// </summary>
        private UsersViewModel GxPUsersViewModel { get; }

        /// <summary>
        /// Created only when `ShowGxpSignaturesTab` is true; stays null otherwise.
        /// </summary>
        private SigningViewModel GxPSigningViewModel { get; }

        IInstrumentTypeSettings _instrumentTypeSettings;
        /// <summary>
        /// One factory shared by the methods view, its new-item workspace, the run-procedure view
        /// and `OpenMethod`, so all of them build method view models the same way.
        /// </summary>
        private MethodTemplateViewModelFactory _methodTemplateViewModelFactory;

        /// <summary>
        /// Taken from the user settings model after it is refreshed from the database, then passed
        /// to `AssayManager` (wrapped in an adapter) and to the child view models.
        /// </summary>
        internal IInstrumentTypeSettings InstrumentTypeSettings {
            get {
                return _instrumentTypeSettings;
            }
            private set {
                _instrumentTypeSettings = value;
            }
        }

        /// <summary>
        /// Written by the `SelectedViewModel` setter before each change and read back by
        /// `GoBackToLastSelectedTab`.
        /// </summary>
        private object _lastSelectedViewModel;
        private object _selectedViewModel;

        /// <summary>
        /// Written by the `MainNavigationItemSelection` setter before each change and read back by
        /// `GoBackToLastSelectedTab`.
        /// </summary>
        private MainNavigationItemSelection _lastNavigationItemSelection;
        private MainNavigationItemSelection _mainNavigationItemSelection;

        #endregion private members

        /// <summary>
        /// Computed on each read; the view is told to re-read it only by `ItemsChanged`. Example: a
        /// GxP-user-only account has `_showMethodsTab` false, yet the tab appears while a method is
        /// open.
        /// </summary>
        public bool ShowMethodsTab => _showMethodsTab || MethodsViewModel.HasOpenItems;

        public bool ShowActionHistoryTab { get; }

        public bool ShowRunsTab => _showRunsTab || RunsViewModel.HasOpenItems;

        public bool ShowRunProcedureTab { get; }

        public bool ShowManageProcedureTab { get; }

        public bool ShowInstrumentControlTab { get; }

        public bool ShowGxpUsersTab { get; }

        public bool ShowGxpSignaturesTab { get; }

        /// <summary>
        /// Reflects the role flag alone, ignoring open items, unlike `ShowMethodsTab`.
        /// </summary>
        public bool IsMethodsFunctionalityAllowed => _showMethodsTab;

        #region public

        /// <summary>
        /// The view model the shell currently displays. Setting it also updates the help context
        /// for the new view.
        /// </summary>
        public object SelectedViewModel
        {
            get { return _selectedViewModel; }

            private set
            {
                // Reference comparison; re-selecting the current view model leaves the previous
                // selection and the help context untouched.
                if (_selectedViewModel == value)
                {
                    return;
                }

                _lastSelectedViewModel = _selectedViewModel;
                _selectedViewModel = value;
                // The first matching type decides the help context. The first five types set their
                // own context, while GxP users, signatures and action history get a fixed page
                // here. Any other type, such as the service mode settings view, leaves the
                // previous help context in place.
                if (_selectedViewModel.IsOfType(typeof(MethodsViewModel)))
                {
                    ((MethodsViewModel)_selectedViewModel).SetCurrentHelpContext();
                }
                else if (_selectedViewModel.IsOfType(typeof(RunsViewModel)))
                {
                    ((RunsViewModel)_selectedViewModel).SetCurrentHelpContext();
                }
                else if (_selectedViewModel.IsOfType(typeof(InstrumentControlViewModel)))
                {
                    ((InstrumentControlViewModel)_selectedViewModel).SetCurrentHelpContext();
                }
                else if (_selectedViewModel.IsOfType(typeof(RunProcedureViewModel)))
                {
                    ((RunProcedureViewModel)_selectedViewModel).SetCurrentHelpContext();
                }
                else if (_selectedViewModel.IsOfType(typeof(ManageProcedureViewModel)))
                {
                    ((ManageProcedureViewModel)_selectedViewModel).SetCurrentHelpContext();
                }
                else if (_selectedViewModel.IsOfType(typeof(UsersViewModel)))
                {
                    _help.CurrentContext = new GxPHelpContext(HelpPages.UserMaintanance);
                }
                else if (SelectedViewModel is SigningViewModel)
                {
                    _help.CurrentContext = new GxPHelpContext(HelpPages.Signatures);
                }
                else if (SelectedViewModel is Solrato.Platform20.Common.ActionHistory.ViewModels.ActionHistoryViewModel)
                {
                    _help.CurrentContext = new ControlHelpInstrumentBasedContext(HelpPages.ControlActionHistory);
                }
                else if (SelectedViewModel is PreferencesViewModel)
                {
                    ((PreferencesViewModel)SelectedViewModel).SelectedHelpContext(); 
                    
                }

                // Raised only after a real change, because of the early return above.
                RaisePropertyChanged(() => SelectedViewModel);
            }
        }

        /// <summary>
        /// Identifies the highlighted navigation item; kept separately from `SelectedViewModel`,
        /// and some show methods below change only one of the two.
        /// </summary>
        public MainNavigationItemSelection MainNavigationItemSelection
        {
          get { return _mainNavigationItemSelection; }
          set {
            if(_mainNavigationItemSelection == value) {
                return;
            }

            // The old value is kept so `GoBackToLastSelectedTab` can restore it.
            _lastNavigationItemSelection = _mainNavigationItemSelection;
            _mainNavigationItemSelection = value;
            RaisePropertyChanged(() => MainNavigationItemSelection);
          }
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public MainNavigationViewModel(NotificationManager notificationManager,
                                       IInstrumentConfigurations instrumentConfigurations,
                                       IMethodBuilderConfigurations methodBuilderConfigurations,
                                       ICompletedActivitiesService completedActivitiesService,
                                       IHelpManager help,
                                       IErrorReport errorReport,
                                       IFeatureManager featureManager,
                                       SolratoSessionInfo session,
                                       INavigator navigator,
                                       IZoomControl zoom,
                                       IDialogService dialogService,
                                       ILogHandler logHandler,
                                       IControlSoftware controlSoftware,
                                       IProgressService progressService,
                                       AssayManager assayManager,
                                       Platform20.Control.ApplicationManagement.ApplicationManager applicationManager,
                                       Platform20.Control.ApplicationManagement.CommonViewModelManager commonViewModelManager,
                                       IServiceFactory serviceFactory,
                                       IInstrument instrument,
                                       Interfaces.MultiSystem.FullSystemConfigurations systemConfgurations,
                                       Interfaces.Mdl.IMdlPrerunnerProvider mdlPrerunnerProvider,
                                       SignaturesPreferencesModel signaturesPreferencesModel,
                                       SigningModel signingModel,
                                       IProvider<MethodBuilderConfiguration> connectedInstrumentConfiguration,
                                       IInstrumentTypesUpdatedCallBack instrumentTypesUpdatedCallBack,
                                       IRunMethodTemplateProvider runMethodTemplateProvider)
        {
            // The logger is created first so the rest of the construction can log.
            Logger = logHandler.GetLogger(GetType());

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("creating ShellViewModel");
            }

            _help = help;
            _dialogService = dialogService;
            _runMethodTemplateProvider = runMethodTemplateProvider;

            ControlSoftware = controlSoftware;

            SecurityHandler = session;
            Navigator = navigator;
            AssayManager = assayManager;

            ShowMethodsCommand = new DelegateCommand(ShowMethods);
            ShowInstrumentControlViewCommand = new DelegateCommand(ShowInstrumentControlView);

            ShowOpenRunCommand = new DelegateCommand(ShowOpenRun);
            ShowRunProcedureCommand = new DelegateCommand(ShowRunProcedure);
            ShowManageProceduresCommand = new DelegateCommand(ShowManageProcedures);
            ShowGxPUsersCommand = new DelegateCommand(ShowGxPUsers);
            ShowGxPSignaturesCommand = new DelegateCommand(ShowGxPSignatures);
            ShowActionHistoryCommand = new DelegateCommand(ShowActionHistory);
            ShowSettingsCommand = new DelegateCommand(ShowPreferences);
            ShowServiceModeSettingsCommand = new DelegateCommand(ShowServiceModeSettings);

            _ = session.User;
            // Role names are checked as literal strings; the same three checks are repeated
            // further down when deciding which optional children to build.
            bool isUserGxPUser = SecurityHandler.HasRole("SolratoGxPuser");
            bool isUserGxPDeveloper = SecurityHandler.HasRole("SolratoGxPdeveloper");
            bool isUserGxPAdministrator = SecurityHandler.HasRole("SolratoGxPadministrator");
            bool isUserNonGxPUser = SecurityHandler.HasAnyRole(Platform20.Common.SecurityManagement.Role.NonGxpRoles);
            // "Only" means no other GxP role. Example: GxP user plus developer gives
            // `isUserGxPUserOnly` false; GxP administrator alone gives
            // `isUserGxPAdministratorOnly` true. Non-GxP roles do not affect either flag.
            bool isUserGxPUserOnly = isUserGxPUser && !(isUserGxPDeveloper || isUserGxPAdministrator);
            bool isUserGxPAdministratorOnly = isUserGxPAdministrator && !(isUserGxPDeveloper || isUserGxPUser);

            // One permissions object shared by the methods, runs and procedure workspaces.
            Platform20.Common.SecurityManagement.Interfaces.IUserPermissions userPermissions = new SessionUserPermissions(session.User);
            // The lambda captures `this` and reads `MethodsViewModel` only when invoked.
            // `MethodsViewModel` itself is assigned further down in this constructor.
            UserSettingsModel userSettingModel = new UserSettingsModel(() => MethodsViewModel.MethodItems.Any(), session.Database.ConnectionString, session.User.UserId, instrumentTypesUpdatedCallBack);
            // Must run before `InstrumentTypeSettings`, `InstrumentBasedHelpSelection` and
            // `AnyInstrumentTypeSelected` are read below.
            userSettingModel.RefreshUserSettingsFromDatabase();
            InstrumentTypeSettings = userSettingModel.InstrumentTypeSettings;

            _help.DefineInstrumentRelations(userSettingModel.InstrumentBasedHelpSelection, instrument);

            // Built before the other children because its `InstrumentTypePreferencesViewModel` is
            // handed to `AssayManager` and to the method template factory.
            PreferencesViewModel = new PreferencesViewModel(userSettingModel, signaturesPreferencesModel, dialogService, progressService, controlSoftware.Instrument, _help);

            AssayManager.MethodsSupportedInstrumentTypeCheckCallBack = PreferencesViewModel.InstrumentTypePreferencesViewModel;

            AssayManager.InstrumentTypeFilterSettings = new InstrumentTypeSettingsAdapter(InstrumentTypeSettings);

            // Worked example for a user with a non-GxP role plus only the GxP user role. The
            // methods tab is hidden, instrument control and runs are shown, and run procedure and
            // signatures are shown. Manage procedures and GxP users are hidden.
            _showMethodsTab = isUserNonGxPUser && !isUserGxPUserOnly;
            // A non-GxP user who is also GxP administrator only gets no instrument control tab;
            // `SetDefaultSelectedTab` sends such users to action history instead.
            ShowInstrumentControlTab = isUserNonGxPUser && !isUserGxPAdministratorOnly;
            _showRunsTab = isUserNonGxPUser;
            ShowRunProcedureTab = isUserGxPUser || isUserGxPDeveloper;
            ShowManageProcedureTab = isUserGxPDeveloper;
            ShowGxpUsersTab = isUserGxPAdministrator;
            ShowActionHistoryTab = true; // logged in user will always be able to use Action History tab
            ShowGxpSignaturesTab = isUserGxPUser || isUserGxPDeveloper || isUserGxPAdministrator;

            // Each call to `AvailableInjectionTypesAnalyteCommand` below produces a separate value
            // for instrument control and for runs.
            var modularizationFactory = new MethodBuilderPresentation.ModularizationFactory(featureManager);

            // `this` is passed twice, as two different callback interfaces; the command
            // configuration is always taken from the `Solrato8K` instrument type.
            InstrumentControlViewModel = new InstrumentControlViewModel(ControlSoftware, notificationManager, this, logHandler, dialogService, assayManager, applicationManager, help, instrumentConfigurations.GetConfiguration(InstrumentType.Solrato8K).CommandConfiguration, errorReport, this, zoom, session, navigator, commonViewModelManager, serviceFactory, connectedInstrumentConfiguration, modularizationFactory.AvailableInjectionTypesAnalyteCommand(), featureManager, runMethodTemplateProvider);

            ResultDetailsProvider resultDetailsProvider = new ResultDetailsProvider(serviceFactory);

            _methodTemplateViewModelFactory = new MethodTemplateViewModelFactory(_help, modularizationFactory, instrumentConfigurations, systemConfgurations, mdlPrerunnerProvider, assayManager, dialogService, ControlSoftware, logHandler, session,instrument, PreferencesViewModel.InstrumentTypePreferencesViewModel);

            // The two booleans work out as follows. GxP user only gives false and false. GxP
            // developer gives true and true. GxP administrator only gives true and false. A plain
            // non-GxP user gives true and true.
            MethodsViewModel = new MethodsViewModel(this, _methodTemplateViewModelFactory, help, new CurrentItemWorkspaceNewViewModel(this, _methodTemplateViewModelFactory, notificationManager, featureManager, controlSoftware, session, InstrumentTypeSettings), new CurrentItemWorkspaceOpenViewModel(FolderTypeMode.Methods, this, GxPItemsMode.BothNormalAndGxP, userPermissions, logHandler, controlSoftware, assayManager, dialogService, progressService, session, signingModel, SecurityHandler.User.HasGxPRole), this, !isUserGxPUserOnly, !(isUserGxPUser || isUserGxPAdministrator) || isUserGxPDeveloper, userPermissions, assayManager, InstrumentTypeSettings, controlSoftware, dialogService, session);
            // GxP-user-only accounts see only GxP items in the runs workspace; everyone else sees
            // both normal and GxP items.
            RunsViewModel = new RunsViewModel(this, instrumentConfigurations, methodBuilderConfigurations, help, this, this, true, userPermissions, isUserGxPUserOnly ? GxPItemsMode.GxpOnly : GxPItemsMode.BothNormalAndGxP, zoom, new RunOpenValidator(session.User, dialogService, ControlSoftware), SecurityHandler.User.HasGxPRole, assayManager, session, navigator, controlSoftware, progressService, dialogService, logHandler, signingModel, modularizationFactory.AvailableInjectionTypesAnalyteCommand(), runMethodTemplateProvider, notificationManager);

            // Same role test that sets `ShowRunProcedureTab`.
            if (SecurityHandler.HasRole("SolratoGxPuser") || SecurityHandler.HasRole("SolratoGxPdeveloper"))
            {
                RunProcedureViewModel = new RunProcedureViewModel(this, _methodTemplateViewModelFactory, help, new CurrentItemWorkspaceOpenViewModel(FolderTypeMode.PublishedProcedure, this, GxPItemsMode.BothNormalAndGxP, userPermissions, logHandler, controlSoftware, assayManager, dialogService, progressService, session, signingModel, SecurityHandler.User.HasGxPRole), assayManager, InstrumentTypeSettings, session, dialogService);
            }

            // Depends on the navigator rather than `ShowManageProcedureTab`, so the procedure view
            // can exist even where its tab is hidden.
            if (Navigator.IsNavigationAllowed(NavigationTarget.ShowProcedureRevisionHistory))
            {
                ManageProceduresDisplayViewModel = new ManageProcedureViewModel(model: new ManageProcedureModel(assayManager: assayManager, session: session, isControlSoftwareMode: true, procedureSignatureStarter: signingModel), dialogService: dialogService, progressService: progressService, methodOpener: this,help);
            }

            if (SecurityHandler.HasRole("SolratoGxPadministrator"))
            {
                GxPUsersViewModel = new UsersViewModel(session.Database.ConnectionString);
            }
                if(ShowGxpSignaturesTab) {
                    var signingControlNavigator = new SigningControlNavigator(Navigator);
                    GxPSigningViewModel = new SigningViewModel(signingModel, dialogService, signingControlNavigator, progressService);
                }

            // Service mode settings view is built for every user; whether it can be reached
            // depends on `IsServiceMode`.
            ServiceModeSettingsViewModel = new ServiceModeSettingsViewModel(controlSoftware, session.User, dialogService, logHandler);

            var isGxPUser = session.User.HasGxPRole;
            // Action history is built for every user because its tab is always shown; the GxP flag
            // is passed to the service.
            var activityHistoryService = new ActionHistoryService(DatabaseSession.ConnectionString, isGxPUser);
            ActionHistoryViewModel = new Solrato.Platform20.Common.ActionHistory.ViewModels.ActionHistoryViewModel(activityHistoryService, session.User, navigator, new ControlInstrumentConnection(controlSoftware), new ActionHistoryControlNavigator(Navigator), dialogService, resultDetailsProvider, featureManager);

            // Runs last because the chosen branch may refresh action history or open the methods
            // view, both of which must already exist.
            SetDefaultSelectedTab(userSettingModel.AnyInstrumentTypeSelected, ShowInstrumentControlTab, isUserGxPAdministratorOnly);

            // Both handlers are removed again in `Dispose`.
            ControlSoftware.ServiceModeChanged += ServiceModeChanged;
            ControlSoftware.Instrument.ConnectionStateChanged += InstrumentConnectionStateChanged;
        }

        /// <summary>
        /// Refreshes methods only when the instrument is online and the methods view is the one
        /// currently shown (reference comparison).
        /// </summary>
        void InstrumentConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if(ControlSoftware.Instrument.IsOnline && this.SelectedViewModel == this.MethodsViewModel)
                this.MethodsViewModel.RefreshData();
        }

        /// <summary>
        /// Chooses the starting view in priority order. No instrument type selected leads to
        /// Settings. A GxP-administrator-only user gets action history, refreshed first. Otherwise
        /// instrument control is shown when its tab is visible, and failing that the methods open
        /// view.
        /// </summary>
        private void SetDefaultSelectedTab(bool anyInstrumentTypeSelected, bool showInstrumentControlTab, bool isGxpAdministratorOnly)
        {
            if (!anyInstrumentTypeSelected)
            {
                this.SelectedViewModel = this.PreferencesViewModel;
                this.MainNavigationItemSelection = MainNavigationItemSelection.Settings;
            }
            else if(isGxpAdministratorOnly)
            {
                ActionHistoryViewModel.Refresh();
                this.SelectedViewModel = ActionHistoryViewModel;
                this.MainNavigationItemSelection = MainNavigationItemSelection.ActionHistory;
            }
            else if(showInstrumentControlTab)
            {
                this.SelectedViewModel = InstrumentControlViewModel;
                this.MainNavigationItemSelection = MainNavigationItemSelection.InstrumentControlView;
            }
            else
            {
                ShowMethodsViewOpenMethod();
            }
        }

        /// <summary>
        /// Setting `SelectedViewModel` through its setter stores the current value as last, and the
        /// next line then overwrites that. Example: current is service mode, last is runs. After
        /// the call both fields hold runs, so a second call changes nothing. The navigation
        /// selection pair behaves the same way.
        /// </summary>
        private void GoBackToLastSelectedTab()
        {
            this.SelectedViewModel = _lastSelectedViewModel;
            this._lastSelectedViewModel = this.SelectedViewModel;

            this.MainNavigationItemSelection = _lastNavigationItemSelection;
            this._lastNavigationItemSelection = this.MainNavigationItemSelection;
        }

        /// <summary>
        /// Builds a method view model from the template's stored definition, marked as not
        /// published, and opens it in the methods view. Nothing happens when the factory returns
        /// null.
        /// </summary>
        public void OpenMethod(MethodTemplate methodTemplate, bool doHighlight)
        {
            var methodTemplateViewModel = _methodTemplateViewModelFactory.CreateMethodTemplateViewModel(methodTemplate, PersistHandler.GetMethod(methodTemplate.Definition), new ControlService(DatabaseSession.ConnectionString), this, InstrumentTypeSettings, MethodBuilderPresentation.Gxp.MethodTemplateGxpInfo.NotPublished);
            if (methodTemplateViewModel == null) return;
            MethodsViewModel.OpenMethod(methodTemplateViewModel);

            // Highlights the last entry of `MethodItems`.
            if (doHighlight) MethodsViewModel.MethodItems.Last().IsHighlighted = true;
        }

        /// <summary>
        /// Selects the methods view with its new-item workspace active.
        /// </summary>
        public void ShowMethodsViewNewMethod()
        {
            SelectedViewModel = MethodsViewModel;
            MethodsViewModel.IsNewItemActive = true;
            MainNavigationItemSelection = MainNavigationItemSelection.MethodView;
        }

        /// <summary>
        /// Selects the methods view with its open-item workspace active, refreshes its data when
        /// that workspace reads as active, and refreshes the instrument family choice.
        /// </summary>
        public void ShowMethodsViewOpenMethod()
        {
            SelectedViewModel = MethodsViewModel;
            MethodsViewModel.IsOpenItemActive = true;
            MainNavigationItemSelection = MainNavigationItemSelection.MethodView;

            if(this.MethodsViewModel.IsOpenItemActive)
            {
                MethodsViewModel.RefreshData();
            }

            MethodsViewModel.RefreshInstrumentFamilyChoice();
        }

        public void ShowMethodsViewCreateNewMethod(MethodTemplate methodTemplate)
        {
            ShowMethodsViewCreateNewMethod(methodTemplate, null);
        }

        /// <summary>
        /// `IsNewItemActive` is set before the attempt. The view only switches to methods when
        /// `CreateNewMethod` reports success, so on failure the current view stays selected.
        /// </summary>
        public void ShowMethodsViewCreateNewMethod(MethodTemplate methodTemplate, PublishedVersion publishedVersion)
        {
            MethodsViewModel.IsNewItemActive = true;
            var success = MethodsViewModel.CreateNewMethod(methodTemplate, publishedVersion);

            if (!success) return;
            SelectedViewModel = MethodsViewModel;
            MainNavigationItemSelection = MainNavigationItemSelection.MethodView;
        }

        /// <summary>
        /// Does nothing when instrument control was never created.
        /// </summary>
        public void ShowInstrumentControlViewAddAndSelectReminderTool(Control.Interfaces.InstrumentActivityAddItem.ReminderToolType reminderToolType)
        {
            if (InstrumentControlViewModel != null)
            {
                ShowInstrumentControlView();
                InstrumentControlViewModel.AddAndSelectReminderTool(reminderToolType);
            }
        }

      /// <summary>
      /// Called by children when their open items change; the two tab flags depend on open items,
      /// so the view must re-read them.
      /// </summary>
      public void ItemsChanged()
        {
            RaisePropertyChanged(() => ShowMethodsTab);
            RaisePropertyChanged(() => ShowRunsTab);
        }

        public ICommand ShowMethodsCommand { get; private set; }
        /// <summary>
        /// Unlike `ShowMethodsViewOpenMethod`, this keeps whichever methods workspace (new or open)
        /// was active and refreshes only when the open workspace is active.
        /// </summary>
        private void ShowMethods()
        {
            MainNavigationItemSelection = MainNavigationItemSelection.MethodView;
            SelectedViewModel = MethodsViewModel;
            if (this.MethodsViewModel.IsOpenItemActive)
            {
                MethodsViewModel.RefreshData();
            }

            MethodsViewModel.RefreshInstrumentFamilyChoice();
        }

        public ICommand ShowInstrumentControlViewCommand { get; private set; }
        /// <summary>
        /// Refreshes instrument control data before selecting it, with the busy cursor shown
        /// meanwhile.
        /// </summary>
        public void ShowInstrumentControlView()
        {
            BusyMouseCursor.Show();
            MainNavigationItemSelection = MainNavigationItemSelection.InstrumentControlView;
            InstrumentControlViewModel.RefreshData();
            SelectedViewModel = InstrumentControlViewModel;
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Does nothing when instrument control was never created; otherwise shows it and selects
        /// the running item.
        /// </summary>
        public void ShowInstrumentControlViewAndSelectRunningItem()
        {
            if (InstrumentControlViewModel == null) return;
            ShowInstrumentControlView();
            InstrumentControlViewModel.SelectRunningItem();
        }

        /// <summary>
        /// Refreshes action history filtered to the active instrument, then shows it. If anything
        /// throws, the view falls back to instrument control and the exception is passed on to the
        /// caller.
        /// </summary>
        public void ShowActionHistoryViewWithFilter()
        {
            try
            {
                ActionHistoryViewModel.RefreshWithFilterOnActiveInstrument();
                MainNavigationItemSelection = MainNavigationItemSelection.ActionHistory;
                SelectedViewModel = ActionHistoryViewModel;
            }
            catch (Exception )
            {
                MainNavigationItemSelection = MainNavigationItemSelection.InstrumentControlView;
                SelectedViewModel = InstrumentControlViewModel;
                throw;
            }
        }

        public ICommand ShowOpenRunCommand { get; }

        public ICommand ShowRunProcedureCommand { get; }

        public ICommand ShowManageProceduresCommand { get; }

        public ICommand ShowGxPUsersCommand { get; }

        public ICommand ShowGxPSignaturesCommand { get; }

        public ICommand ShowActionHistoryCommand { get; }

        public ICommand ShowSettingsCommand { get; set; }

        public ICommand ShowServiceModeSettingsCommand { get; }

        /// <summary>
        /// True for both the `Service` and `Internal` levels; re-raised by `ServiceModeChanged`.
        /// </summary>
        public bool IsServiceMode {
            get {
                return
                    (ControlSoftware.ServiceMode == ServiceModeLevel.Service
                    || ControlSoftware.ServiceMode == ServiceModeLevel.Internal);
            }
        }

        #endregion public

        #region private

        /// <summary>
        /// Shows the runs view and refreshes it only when its open-item workspace is active.
        /// </summary>
        private void ShowOpenRun()
        {
            BusyMouseCursor.Show();
            MainNavigationItemSelection = MainNavigationItemSelection.RunView;
            SelectedViewModel = RunsViewModel;
            if (RunsViewModel.IsOpenItemActive)
            {
                RunsViewModel.RefreshData();
            }

            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Selects and refreshes the run-procedure view; `MainNavigationItemSelection` is left as
        /// it is.
        /// </summary>
        private void ShowRunProcedure()
        {
            BusyMouseCursor.Show();
            SelectedViewModel = RunProcedureViewModel;
            RunProcedureViewModel.RefreshData();
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Selects and refreshes the procedure view; `MainNavigationItemSelection` is left as it
        /// is, and callers such as `OpenProcedureFolder` set it themselves.
        /// </summary>
        private void ShowManageProcedures()
        {
            BusyMouseCursor.Show();
            SelectedViewModel = ManageProceduresDisplayViewModel;
            ManageProceduresDisplayViewModel.RefreshData();
            BusyMouseCursor.Hide();
        }

        private void ShowGxPUsers()
        {
            BusyMouseCursor.Show();
            SelectedViewModel = GxPUsersViewModel;
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// The signing view is refreshed before it is selected; `MainNavigationItemSelection` is
        /// left as it is.
        /// </summary>
        private void ShowGxPSignatures()
        {
            BusyMouseCursor.Show();
            this.GxPSigningViewModel.Refresh();
            SelectedViewModel = GxPSigningViewModel;
            BusyMouseCursor.Hide();
        }

        private ActionHistoryViewModel ActionHistoryViewModel { get; }

        /// <summary>
        /// Refreshes action history before selecting it; `MainNavigationItemSelection` is left as
        /// it is.
        /// </summary>
        private void ShowActionHistory()
        {
            BusyMouseCursor.Show();
            ActionHistoryViewModel.Refresh();
            SelectedViewModel = ActionHistoryViewModel;
            BusyMouseCursor.Hide();
        }

        PreferencesViewModel PreferencesViewModel { get; }
        /// <summary>
        /// Refreshes preferences before selecting them; `MainNavigationItemSelection` is left as it
        /// is.
        /// </summary>
        private void ShowPreferences()
        {
            BusyMouseCursor.Show();
            this.PreferencesViewModel.Refresh();
            SelectedViewModel = PreferencesViewModel;
            BusyMouseCursor.Hide();
        }

        InstrumentControlViewModel InstrumentControlViewModel { get; set; }

        ServiceModeSettingsViewModel ServiceModeSettingsViewModel { get; set; }

        private ILogger Logger { get; }

        /// <summary>
        /// Selects the service mode settings view without any refresh; `ServiceModeChanged` leaves
        /// it again when service mode ends.
        /// </summary>
        private void ShowServiceModeSettings()
        {
            BusyMouseCursor.Show();
            this.SelectedViewModel = ServiceModeSettingsViewModel;
            BusyMouseCursor.Hide();
        }

        #endregion private

        #region global search methods

        /// <summary>
        /// Entry point for global search: shows the methods view under the busy cursor.
        /// </summary>
        public void NavigateToMethod()
        {
            BusyMouseCursor.Show();
            ShowMethods();
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Entry point for global search: shows the runs view under the busy cursor.
        /// </summary>
        public void NavigateToRun()
        {
            BusyMouseCursor.Show();
            ShowOpenRun();
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Shows runs, asks the runs view to open the run with a "deleted" message for missing
        /// runs, then makes sure the runs view and its open workspace are active. Any search
        /// results are cleared.
        /// </summary>
        public void OpenRun(Guid runId, string openingRunDialogContent)
        {
            ShowOpenRun();

            RunsViewModel.OpenRun(runId, openingRunDialogContent, "Failed to open the run because it has been deleted");
            MainNavigationItemSelection = MainNavigationItemSelection.RunView;
            SelectedViewModel = RunsViewModel;
            RunsViewModel.IsOpenItemActive = true;
            RunsViewModel.OpenWorkspace.FolderContent.SearchViewModel.IsSearchActive = false;
            RunsViewModel.OpenWorkspace.FolderContent.RemoveSearchResults();
        }

        public void SelectRun(Guid runId)
        {
            // The run is read from the database only to learn its folder; the folder is opened
            // first so that `RunsViewModel.SelectRun` can find the run inside it.
            var updatedRun = new ControlService(DatabaseSession.ConnectionString).GetWholeRunTableByTable(runId);
            OpenRunFolder(updatedRun.Folder.FolderId);
            RunsViewModel.SelectRun(runId);
        }

        /// <summary>
        /// Resolves the method by ID. If it is already open, that tab is activated; otherwise a new
        /// method is created from the stored template. A missing template gives a warning. Nothing
        /// happens when `AssayManager` is null.
        /// </summary>
        public void OpenMethod(Guid methodId)
        {
          if (AssayManager == null) return;
            var service = new ControlService(DatabaseSession.ConnectionString);
            var methodTemplate = ControlSoftware.OpenMethodTemplate(methodId, service);
            if (methodTemplate != null)
            {
                // Also selects the method in its folder, so the open workspace shows it whichever
                // branch follows.
                SelectMethod(methodTemplate);
                // Matches open methods by template ID.
                var methodViewModel = MethodsViewModel.MethodItems.FirstOrDefault(x => x.Item.Model.MethodTemplateId == methodTemplate.MethodTemplateId);
                if (methodViewModel != null)
                {
                    methodViewModel.IsActive = true;
                    SelectedViewModel = MethodsViewModel;
                    MainNavigationItemSelection = MainNavigationItemSelection.MethodView;
                }
                else
                {
                    ShowMethodsViewCreateNewMethod(methodTemplate);
                }
            }
            else
            {
                _dialogService.ShowMessageBoxWarning("Failed to open the method because it has been deleted");
            }

        }

        /// <summary>
        /// Like `OpenMethod(Guid)` but only selects the method in its folder without opening it.
        /// </summary>
        public void SelectMethod(Guid methodId)
        {
            var service = new ControlService(DatabaseSession.ConnectionString);
            var methodTemplate = ControlSoftware.OpenMethodTemplate(methodId, service);
            if (methodTemplate != null)
            {
                SelectMethod(methodTemplate);
            }
            else
            {
                _dialogService.ShowMessageBoxWarning("Failed to find the method because it has been deleted");
            }

        }

        /// <summary>
        /// Opens the method's folder, which switches to the methods open view. It then moves the
        /// pagination to the page holding the method and selects the grid row when the item is
        /// found on that page.
        /// </summary>
        private void SelectMethod(MethodTemplate methodTemplate)
        {
            OpenMethodFolder(methodTemplate.Folder.FolderId);
            this.MethodsViewModel.OpenWorkspace.FolderContent.SelectedFolderItemsViewModel
                .PaginationViewModel.SelectPageOfItem(methodTemplate.MethodTemplateId);

            var methodItem = this.MethodsViewModel.OpenWorkspace.FolderContent.SelectedFolderItemsViewModel.FolderItems
                .FirstOrDefault(f => f.Id == methodTemplate.MethodTemplateId);
            if (methodItem != null)
            {
                this.MethodsViewModel.OpenWorkspace.FolderContent.SelectedFolderItemsViewModel
                    .FolderItemsGridViewModel.SelectedItem = methodItem;
            }
        }

      /// <summary>
      /// Creates a new method from a run's method. The run's save service is disposed at once,
      /// since only the `Run` object is used afterwards. A published version is looked up only when
      /// the run has both a procedure ID and a procedure version.
      /// </summary>
      public void OpenRunMethod(Guid runId)
      {
        if (AssayManager == null) return;

        var publicationTemplateReader = new PublishedProcedureService(DatabaseSession.ConnectionString);
        var runContext = ControlSoftware.OpenRun(runId);
        runContext.SaveService.Dispose();
        var runObject = runContext.Run;

        PublishedVersion runObjectPublishedVersion = null;
        if (runObject.PublishedProcedureId != null && runObject.PublishedProcedureVersion != null)
        {
          runObjectPublishedVersion = publicationTemplateReader.GetPublishedVersion((Guid)runObject.PublishedProcedureId, (int)runObject.PublishedProcedureVersion);
        }

        MethodTemplate runMethodFromDefinition = _runMethodTemplateProvider.GetMethodTemplate(runObject);

        var copiedMethod = AssayManager.CopyMethod(runMethodFromDefinition);
        // The name is capped at 100 characters. Example: run "Batch A" without a published version
        // gives "Method from run Batch A"; with one it gives "Method from regulated run Batch A".
        copiedMethod.Name = (runObjectPublishedVersion != null) ? DatabaseDefinitions.TruncateNameIfNecessary("Method from regulated run " + runObject.Name, 100) : DatabaseDefinitions.TruncateNameIfNecessary("Method from run " + runObject.Name, 100);

        ShowMethodsViewCreateNewMethod(copiedMethod, runObjectPublishedVersion);
      }

      /// <summary>
      /// Re-raises `IsServiceMode` and refreshes methods, runs and action history, because their
      /// content can differ by service mode. When service mode ends while its settings tab is
      /// selected, the previous tab is restored.
      /// </summary>
      private void ServiceModeChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => IsServiceMode);

            this.MethodsViewModel.RefreshData();
            this.RunsViewModel.RefreshData();
            ActionHistoryViewModel.ServiceModeChanged();

            if(!IsServiceMode && this.MainNavigationItemSelection == MainNavigationItemSelection.ServiceModeSettings)
            {
                GoBackToLastSelectedTab();
            }
        }

        #endregion global search methods

        #region Dispose methods

        [SuppressMessage("Microsoft.Usage",
            "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<FolderTreeViewModel>k__BackingField",
            Justification = "The field is disposed, bug in FxCop cases warning")]
        protected override void Dispose(bool disposing)
        {
            // Disposes the child view models and detaches the two `ControlSoftware` handlers once,
            // then always calls the base class.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    MethodsViewModel?.Dispose();
                    MethodsViewModel = null;
                    InstrumentControlViewModel?.Dispose();
                    InstrumentControlViewModel = null;
                    ServiceModeSettingsViewModel?.Dispose();
                    ServiceModeSettingsViewModel = null;
                    ManageProceduresDisplayViewModel?.Dispose();
                    // `ManageProceduresDisplayViewModel` and `PreferencesViewModel` are get-only,
                    // so they are disposed but not set to null.
                    PreferencesViewModel?.Dispose();

                    if (ControlSoftware!=null)
                    {
                        ControlSoftware.ServiceModeChanged -= ServiceModeChanged;
                        ControlSoftware.Instrument.ConnectionStateChanged -= InstrumentConnectionStateChanged;
                        ControlSoftware = null;
                    }
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose methods

        /// <summary>
        /// Collects close responses from the methods view only; returns an empty list once
        /// `MethodsViewModel` is null after `Dispose`.
        /// </summary>
        public List<SoftwareCanCloseResponse> CanClose()
        {
            var sw = new List<SoftwareCanCloseResponse>();
            if (MethodsViewModel != null)
            {
                sw.AddRange(MethodsViewModel.CanClose);
            }

            return sw;
        }

        /// <summary>
        /// Handler for navigation requests coming from within this application or from other
        /// applications. Non-`NavigationItemEventArgs` events and targets not listed in the switch
        /// are ignored.
        /// </summary>
        public void NavigationWithinAndCrossApplicationOpenItem(object sender, EventArgs e)
        {
            var navEvent = e as NavigationItemEventArgs;
            if (navEvent == null)
            {
                return;
            }

            var id = navEvent.ItemId;

            switch (navEvent.ItemType)
            {
                case NavigationTarget.ShowRun:
                    OpenRun(id, "Opening run...");
                    break;

                case NavigationTarget.SelectRun:
                    SelectRun(id);
                    break;

                case NavigationTarget.ShowRunMethod:
                    OpenRunMethod(id);
                    break;

                case NavigationTarget.OpenMethod:
                    OpenMethod(id);
                    break;

                case NavigationTarget.SelectMethod:
                    SelectMethod(id);
                    break;

                case NavigationTarget.ShowRunMethodFromPublishedProcedure:
                    ShowRunMethod(id, navEvent.ItemVersion);
                    break;

                // Both targets show the procedure with its revision history.
                case NavigationTarget.ShowPublishedProcedure:
                case NavigationTarget.ShowProcedureRevisionHistory:
                    ShowProcedureRevisionHistory(id);
                    break;

                case NavigationTarget.SelectProcedure:
                    SelectProcedure(id);
                    break;

                case NavigationTarget.OpenProcedureFolder:
                    OpenProcedureFolder(id);
                    break;

                case NavigationTarget.OpenMethodFolder:
                    OpenMethodFolder(id);
                    break;

                case NavigationTarget.OpenRunFolder:
                    OpenRunFolder(id);
                    break;

            }
        }

        /// <summary>
        /// Same as `OpenRunMethod`; exists as a separate public name.
        /// </summary>
        public void ShowRunMethod(Guid runId)
        {
            OpenRunMethod(runId);
        }

        /// <summary>
        /// Builds a new method from a procedure's published version and opens it as new. Nothing
        /// happens when the version is not found.
        /// </summary>
        public void ShowRunMethod(Guid publishedProcedureId, int version)
        {
            var publishedProcedureService = new PublishedProcedureService(DatabaseSession.ConnectionString);
            var version2 = publishedProcedureService.GetPublishedVersion(publishedProcedureId, version);
            if (version2 == null)
            {
                return;
            }
            // The name keeps the revision suffix and shortens only the first part to fit 100
            // characters. Example: procedure "Assay X", version 3 gives "Method from procedure
            // Assay X, rev 3".
            var methodTemplate = new MethodTemplate()
            {
                Definition = version2.MethodTemplateVersion.Definition,
                Description = version2.MethodTemplateVersion.Description,
                MethodTemplateType = version2.MethodTemplateVersion.MethodTemplateType,
                Name = DatabaseDefinitions.AppendStringsAndTruncateFirstPartIfNecessary(
                    "Method from procedure " + version2.PublishedProcedure.Name,
                    String.Format(", rev {0}", version), 100)
            };
            // Supported instrument types are copied into new rows that point at the new template
            // instead of reusing the published version's rows.
            methodTemplate.SupportedInstrumentTypes = version2.MethodTemplateVersion.SupportedInstrumentTypes.Select(x => new Solrato.Platform20.DAL.Entity.Models.InstrumentTypeMethodTemplate()
            {
                MethodTemplate = methodTemplate,
                MethodTemplateId = methodTemplate.MethodTemplateId,
                InstrumentType = x.InstrumentType
            })
            .ToList();
            ShowMethodsViewCreateNewMethod(methodTemplate, version2);
        }

        /// <summary>
        /// Checks the folder against the procedure view's loaded folder tree before switching
        /// views, so a missing folder only shows a warning.
        /// </summary>
        public void OpenProcedureFolder(Guid folderId)
        {
            if (!ManageProceduresDisplayViewModel.FolderTreeViewModel.GetFoldersFlattened.Any(f => f.FolderItem.FolderId == folderId))
            {
                _dialogService.ShowMessageBoxWarning("Failed to open the folder because it has been deleted");
                return;
            }

            this.MainNavigationItemSelection = MainNavigationItemSelection.ManageProcedures;
            ShowManageProcedures();
            ManageProceduresDisplayViewModel.FolderTreeViewModel.SetSelectedFolder(folderId);
        }

        /// <summary>
        /// Switches to the methods open view and clears its search first. The folder is then
        /// checked against the loaded tree, so the view switch happens even when the folder turns
        /// out to be missing.
        /// </summary>
        public void OpenMethodFolder(Guid folderId)
        {
            ShowMethods();
            MethodsViewModel.IsOpenItemActive = true;
            MethodsViewModel.OpenWorkspace.FolderContent.SearchViewModel.IsSearchActive = false;
            MethodsViewModel.OpenWorkspace.FolderContent.RemoveSearchResults();
            if (!MethodsViewModel.OpenWorkspace.FolderContent.FolderTreeViewModel.GetFoldersFlattened.Any(f => f.FolderItem.FolderId == folderId))
            {
                _dialogService.ShowMessageBoxWarning("Failed to open the folder because it has been deleted");
                return;
            }

            MethodsViewModel.OpenWorkspace.FolderContent.FolderTreeViewModel.SetSelectedFolder(folderId);
        }

        /// <summary>
        /// Like `OpenMethodFolder`, but the folder's existence is checked in the database through a
        /// service that the `using` block disposes.
        /// </summary>
        public void OpenRunFolder(Guid folderId)
        {
            ShowOpenRun();
            RunsViewModel.IsOpenItemActive = true;
            RunsViewModel.OpenWorkspace.FolderContent.SearchViewModel.IsSearchActive = false;
            RunsViewModel.OpenWorkspace.FolderContent.RemoveSearchResults();
            using (var reader = new DAL.Data.Service.AssayManagerService.AssayManagerService(DatabaseSession.ConnectionString))
            {
                if (!reader.FolderReader.FolderExists(folderId))
                {
                    _dialogService.ShowMessageBoxWarning("Failed to open the folder because it has been deleted");
                    return;
                }
            }

            RunsViewModel.OpenWorkspace.FolderContent.FolderTreeViewModel.SetSelectedFolder(folderId);
        }

        /// <summary>
        /// The view is selected first; the version history shows once the procedure is selected.
        /// </summary>
        public void ShowProcedureRevisionHistory(Guid procedureId)
        {
            // The procedure view is selected before the lookup so that the warning appears over
            // the procedure view.
            this.MainNavigationItemSelection = MainNavigationItemSelection.ManageProcedures;
            SelectedViewModel = ManageProceduresDisplayViewModel;
            SelectPublishedProcedure(procedureId);
            // Null here means the ID matched none of the procedures the view has loaded.
            if (ManageProceduresDisplayViewModel.SelectedPublishedProcedure == null)
            {
                _dialogService.ShowMessageBoxWarning("Failed to open the procedure because it has been deleted");
            }

        }

        /// <summary>
        /// Same as `ShowProcedureRevisionHistory` but without the warning when the procedure is not
        /// found.
        /// </summary>
        public void SelectProcedure(Guid procedureId)
        {
            this.MainNavigationItemSelection = MainNavigationItemSelection.ManageProcedures;
            SelectedViewModel = ManageProceduresDisplayViewModel;

            SelectPublishedProcedure(procedureId);
        }

        /// <summary>
        /// Selects the procedure among those the procedure view has loaded; its revision history
        /// shows with the selection.
        /// </summary>
        private void SelectPublishedProcedure(Guid procedureId)
        {
            // When `PublishedProcedures` is null or nothing matches, the selection is set to null,
            // clearing any previous selection.
            ManageProceduresDisplayViewModel.SelectedPublishedProcedure = ManageProceduresDisplayViewModel.PublishedProcedures?
                .FirstOrDefault(p => p.PublishedProcedureModel?.PublishedProcedureId == procedureId);
        }

        /// <summary>
        /// Hands the request to the navigator to start the evaluation application at the published
        /// procedure version; this view's state is left unchanged.
        /// </summary>
        public void ShowEvaluationMethod(Guid publishedProcedureId, int version)
        {
            this.Navigator.StartAnotherApplication(SolratoInsightApplicationType.Evaluation, NavigationTarget.ShowEvaluationMethodFromPublishedProcedure, publishedProcedureId, version);
        }

        /// <summary>
        /// Forwards application close to the runs view first, then to the methods view.
        /// </summary>
        public void CloseApplication()
        {
            RunsViewModel.CloseApplication();
            MethodsViewModel.CloseApplication();
        }
    }
}
