/*
 * Acts as the main page controller of the evaluation application: it holds one selected page view
 * model and drives opening, saving and closing of a single evaluation at a time. Open requests
 * arrive from assay manager events, from the IOpenItemCallback methods and from navigation events.
 * Each request first runs QueryClosing to close the current evaluation, then opens through
 * MainModel on a background task inside a progress dialog, and finally LoadNewOrOpenedEvaluation
 * builds an EvaluationViewModel and selects it. The save commands, tooltips and close prompt share
 * AllowSave, _isQueryClosing and the GxP role checks, so a change to one of these affects all of
 * the save paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Events;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.GxP.Models;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.GxP.ViewModels.VersionHistory;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.HomePresentation.ViewModels;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
	public sealed class MainViewModel : ValidatingViewModel, IOpenItemCallback, IRefreshTreeCallback, IShowMethodCallback, IPublishedEvaluationMethodSaveAsCallback
	{
		/// <summary>
		/// Wraps the class logger; it is used for the "Opening ..." and "Closed evaluation" info
		/// lines.
		/// </summary>
		private readonly LoggerWithMemoryInfo _loggerWithMemoryInfo;
		private MainNavigationItemSelection _mainNavigationItemSelection;
		private DelegateCommand _saveCommand;
		private DelegateCommand _saveVersionCommand;
		private DelegateCommand _saveAsCommand;
		private DelegateCommand _closeCommand;
		private bool _isEvaluationNavigationButtonEnabled;
		private readonly ZoomViewModel _zoom;
		private readonly AssayManager _assayManager;
		private readonly IHelpManager _help;
		private IServiceModeManager _serviceModeManager;
		private readonly SolratoSessionInfo _securityHandler;
		private readonly INavigator _navigator;
		private readonly IExceptionHandler _exceptionHandler;
		/// <summary>
		/// True only while QueryUserForClosing is running. UpdateAfterEvaluationChanged skips
		/// updates during that time, and a method-applied event that arrives then leaves AllowSave
		/// false.
		/// </summary>
		private bool _isQueryClosing;
		/// <summary>
		/// Created once in the constructor and shared with NewEvaluationViewModel and
		/// OpenEvaluation, so both apply the same open-permission rules.
		/// </summary>
		private readonly OpenItemGxPValidator _openItemGxPValidator;
		/// <summary>
		/// Set by OpenRegulatedEvaluationAndShowAuditTrail and consumed once by EvaluationOpened,
		/// which then shows the audit trail tool for the evaluation that was just opened.
		/// </summary>
		private bool _isOpenRegulatedEvaluationAndShowAuditTrailNavigationInProgress;

		private readonly MainModel _model;
		private readonly IProgressService _progressService;
		private readonly IDialogService _dialogService;
		private readonly DoubleClickProtector _doubleClickProtector = new DoubleClickProtector();
		/// <summary>
		/// Starts true. RunOpened and OpenEvaluation lower it, and
		/// EvaluationViewModel_EvaluationMethodApplied can raise it again; CanSave, CanSaveVersion,
		/// CanSaveAs and the close prompt all read it.
		/// </summary>
		private bool _allowSave = true;
		/// <summary>
		/// Holds the view of the currently open evaluation, or null when none is open.
		/// CloseEvaluation nulls it before changing the selection, and the SelectedViewModel setter
		/// relies on that order.
		/// </summary>
		private EvaluationViewModel _evaluationViewModel;
		/// <summary>
		/// Stays null when navigation to the procedures view is not allowed; the navigation switch
		/// guards on this for procedure revision history.
		/// </summary>
		private ManageProcedureViewModel _manageProcedureViewModel;
		/// <summary>
		/// Created only when IsGxPUserVisible is true at construction; otherwise it stays null.
		/// </summary>
		private readonly UsersViewModel _gxPUsersViewModel;
		/// <summary>
		/// Created lazily by CreateSigningViewModel, and only in GxP mode.
		/// </summary>
		private SigningViewModel _gxPSigningViewModel;
		private readonly ActionHistoryViewModel _actionHistoryViewModel;
		private readonly NoInstrumentConnection _noInstrumentConnection;
		private readonly ServiceModeSettingsViewModel _serviceModeSettingsViewModel;

		private NewEvaluationViewModel _newEvaluationViewModel;
		private OpenEvaluationViewModel _openEvaluationViewModel;
		private OpenRecentEvaluationViewModel _openRecentEvaluationViewModel;

		/// <summary>
		/// Holds the page that was selected before the current one. OnServiceModeChanged returns to
		/// it when leaving the service-mode settings page.
		/// </summary>
		private object _lastSelectedViewModel;
		/// <summary>
		/// Holds the last of the new, open or open-recent pages that was shown. CloseEvaluation
		/// returns to it when the evaluation page was on screen.
		/// </summary>
		private object _lastSelectedNewOrOpenEvaluationViewModel;
		private object _selectedViewModel;

		public ICommand ShowNewEvaluationCommand { get; }
		public ICommand ShowOpenEvaluationCommand { get; }
		public ICommand ShowOpenRecentEvaluationCommand { get; }
		public ICommand ShowEvaluationCommand { get; }
		public ICommand ShowActionHistoryCommand { get; }
		public ICommand ShowManageProceduresCommand { get; }
		public ICommand ShowGxPUsersCommand { get; }
		public ICommand ShowGxPSignaturesCommand { get; }
		public ICommand ShowSettingsCommand { get; }
		public ICommand ShowServiceModeSettingsCommand { get; }

		public MainViewModel(MainModel model, ZoomViewModel zoom, IProgressService progressService, IDialogService dialogService, SolratoSessionInfo session, INavigator navigator, IExceptionHandler exceptionHandler, AssayManager assayManager, IHelpManager help, IServiceModeManager serviceModeManager, IFeatureManager featureManager, IResultDetailsProvider resultDetailsProvider, IMachineLearningForServiceModeDataManager machineLearningDataManager, bool isMachineLearningServiceModeMenuVisible)
		{
			// Gets a logger keyed on the runtime type, which is MainViewModel because the class is
			// sealed.
			ILogger logger = LogManager.Instance.GetLogger(GetType());
			_loggerWithMemoryInfo = new LoggerWithMemoryInfo(logger);

			_model = model;
			_progressService = progressService;
			_dialogService = dialogService;
			_zoom = zoom;
			_assayManager = assayManager;
			_help = help;
			_serviceModeManager = serviceModeManager;
			_securityHandler = session;
			_navigator = navigator;
			_exceptionHandler = exceptionHandler;
			// The validator receives the GxP mode flag once, so its rules are fixed for the
			// lifetime of this view model.
			_openItemGxPValidator = new OpenItemGxPValidator(session.User, dialogService, _model.IsGxPMode);
			var predefinedMethodFileSaver = new PredefinedMethodFileSaver(model, dialogService, progressService);
			var predefinedMethodFileReader = new PredefinedMethodFileReader(model);
			// The items mode must be computed before the three page view models below are created,
			// because each of them receives it.
			var gxPItemsMode = GetGxPItemsMode();
			// Passes this twice: once as the refresh-tree callback and once, later in the argument
			// list, as the IOpenItemCallback that reports runs chosen for a new evaluation.
			_newEvaluationViewModel = new NewEvaluationViewModel(this, assayManager, dialogService, progressService, session, serviceModeManager, predefinedMethodFileSaver, predefinedMethodFileReader, this, featureManager, _openItemGxPValidator, _model.IsGxPMode, gxPItemsMode);
			_openEvaluationViewModel = new OpenEvaluationViewModel(assayManager, dialogService, progressService, session, serviceModeManager, help, this, gxPItemsMode);
			_openRecentEvaluationViewModel = new OpenRecentEvaluationViewModel(assayManager, dialogService, progressService, session, serviceModeManager, help, this, gxPItemsMode);
			// Holds the current service-mode flag; OnServiceModeChanged keeps it in step later.
			_noInstrumentConnection = new NoInstrumentConnection {IsServiceMode = serviceModeManager.IsServiceMode};
			var actionHistoryService = new ActionHistoryService(session.Database.ConnectionString, _model.IsGxPMode);
			var actionHistoryNavigator = new ActionHistoryEvaluationNavigator(navigator);
			_actionHistoryViewModel = new ActionHistoryViewModel(actionHistoryService, session.User, navigator, _noInstrumentConnection, actionHistoryNavigator, dialogService, resultDetailsProvider, featureManager);
			// Builds the procedures page only when the navigator allows the procedures view. Later
			// code checks for null before using it for revision history.
			_manageProcedureViewModel = navigator.IsNavigationAllowed(NavigationTarget.ProceduresView)? new ManageProcedureViewModel(new ManageProcedureModel(assayManager, session, false, model.SigningModel), dialogService, progressService, this, help) : null;

			// The users page exists only for a GxP administrator in GxP mode; ShowGxPUsersCommand
			// relies on this.
			if (IsGxPUserVisible)
			{
				_gxPUsersViewModel = new UsersViewModel(session.Database.ConnectionString);
			}

			// Opening and closing items in the assay browsers reaches this class through these two
			// events. Dispose unsubscribes them before it disposes the assay manager.
			_assayManager.OpenFolderItemRequested += OpenFolderItem;
			_assayManager.CloseFolderItemRequested += CloseFolderItem;
			_serviceModeSettingsViewModel = new ServiceModeSettingsViewModel(machineLearningDataManager, dialogService, isMachineLearningServiceModeMenuVisible);

			// Each Show command only assigns SelectedViewModel, and the setter then sets the
			// navigation state, the help context and refreshes the page.
			ShowNewEvaluationCommand = new DelegateCommand(() => SelectedViewModel = _newEvaluationViewModel);
			ShowOpenEvaluationCommand = new DelegateCommand(() => SelectedViewModel = _openEvaluationViewModel);
			ShowOpenRecentEvaluationCommand = new DelegateCommand(() => SelectedViewModel = _openRecentEvaluationViewModel);
			// Reads _evaluationViewModel when the command runs, so it selects the evaluation that
			// is open at that moment, or null if none is open.
			ShowEvaluationCommand = new DelegateCommand(() => SelectedViewModel = _evaluationViewModel);
			ShowActionHistoryCommand = new DelegateCommand(ShowActionHistory);
			ShowManageProceduresCommand = new DelegateCommand(ShowManageProcedures);
			ShowGxPUsersCommand = new DelegateCommand(() =>
			{
				_gxPUsersViewModel.Refresh();
				SelectedViewModel = _gxPUsersViewModel;
			});
			ShowGxPSignaturesCommand = new DelegateCommand(ShowGxPSignatures);
			// The preferences page is kept only in this local variable, captured by the lambda, so
			// every settings command reuses the same instance and refreshes it before showing it.
			PreferencesViewModel preferencesViewModel = new PreferencesViewModel(_model.SignaturesPreferencesModel, _dialogService, progressService);
			ShowSettingsCommand = new DelegateCommand(() =>
			{
				preferencesViewModel.Refresh();
				SelectedViewModel = preferencesViewModel;
			});
			ShowServiceModeSettingsCommand  = new DelegateCommand(() => SelectedViewModel = _serviceModeSettingsViewModel);
			// Sets the initial page by priority: open recent, then new evaluation, then the open
			// page for a GxP administrator who has no other GxP role. If none of these applies,
			// nothing is selected.
			if (IsOpenRecentEvaluationVisible)
			{
				SelectedViewModel = _openRecentEvaluationViewModel;
			}
			else if (IsNewEvaluationVisible)
			{
				SelectedViewModel = _newEvaluationViewModel;
			}
			else if (IsGxPUserVisible)
			{
				SelectedViewModel = _openEvaluationViewModel;
			}
			// Subscribed last, after all pages exist, because OnServiceModeChanged touches several
			// of them. Dispose removes the subscription.
			_serviceModeManager.ServiceModeChanged += OnServiceModeChanged;
		}

		/// <summary>
		/// Outside GxP mode it returns BothNormalAndGxP without reading any roles; in GxP mode it
		/// reads the developer, administrator and user roles before choosing the mode.
		/// </summary>
		private GxPItemsMode GetGxPItemsMode()
		{
			if (!_model.IsGxPMode)
			{
				return GxPItemsMode.BothNormalAndGxP;
			}
			bool isDeveloper = _securityHandler.HasRole("SolratoGxPdeveloper");
			bool isAdministrator = _securityHandler.HasRole("SolratoGxPadministrator");
			bool isUser = _securityHandler.HasRole("SolratoGxPuser");
			return isDeveloper || isAdministrator ? GxPItemsMode.BothNormalAndGxP :
				isUser ? GxPItemsMode.BothNormalAndGxP : GxPItemsMode.BothNormalAndGxP;
		}

		/// <summary>
		/// Hidden only for a pure GxP administrator, that is, one who has neither the developer nor
		/// the user role.
		/// </summary>
		public bool IsNewEvaluationVisible => !IsGxpAdministratorOnly;

		public bool IsOpenEvaluationVisible => true;

		public bool IsOpenRecentEvaluationVisible => false;

		public bool IsActionHistoryVisible => true;

		/// <summary>
		/// Requires GxP mode plus at least one of the developer, user or administrator roles.
		/// </summary>
		public bool IsGxPSignaturesVisible => _model.IsGxPMode && (_securityHandler.HasRole("SolratoGxPdeveloper") ||
		                                                           _securityHandler.HasRole("SolratoGxPuser") ||
		                                                           _securityHandler.HasRole("SolratoGxPadministrator"));
		public bool IsManageProceduresVisible => _model.IsGxPMode && _securityHandler.HasRole("SolratoGxPdeveloper");
		public bool IsGxPUserVisible => _model.IsGxPMode && _securityHandler.HasRole("SolratoGxPadministrator");
		public bool IsSettingsVisible => _model.IsGxPMode && _securityHandler.HasRole("SolratoGxPadministrator");
		/// <summary>
		/// True when the administrator role is held without the developer or user roles. Such a
		/// user may open items but cannot save: CanSave, CanSaveAs and the close prompt all check
		/// this.
		/// </summary>
		bool IsGxpAdministratorOnly => _securityHandler.HasRole("SolratoGxPadministrator") &&
		                               !_securityHandler.HasRole("SolratoGxPdeveloper") &&
		                               !_securityHandler.HasRole("SolratoGxPuser");
		/// <summary>
		/// Dereferences EvaluationModel without a null check, so callers read it only after a run
		/// or evaluation has been opened; EvaluationTitle guards for this.
		/// </summary>
		private bool IsAnyOpenedRunRunning => _model.EvaluationModel.RunStatusProvider.IsAnyOpenedRunRunning;
		public bool IsServiceMode => _serviceModeManager.IsServiceMode;
		
		/// <summary>
		/// Follows the open evaluation's published-procedure flag; with no evaluation open it falls
		/// back to the application GxP mode. For example, in GxP mode with nothing open, Save draft
		/// and Save version are visible while Save and Save as are hidden.
		/// </summary>
		private bool IsGxPEvaluation => _model.EvaluationModel?.IsGxPPublishedProcedure ?? _model.IsGxPMode;

		public bool IsSaveVisible => !IsGxPEvaluation;

		public bool IsSaveDraftVisible => IsGxPEvaluation;

		public bool IsSaveVersionVisible => IsGxPEvaluation;

		public bool IsSaveAsVisible => !IsGxPEvaluation;

		private void ShowActionHistory()
		{
			// Refreshes before selecting, so the history page shows current data as soon as it
			// appears.
			_actionHistoryViewModel.Refresh();
			SelectedViewModel = _actionHistoryViewModel;
		}

		private void ShowManageProcedures()
		{
			// Selects first so that the setter's help-context change happens before the data
			// reload.
			SelectedViewModel = _manageProcedureViewModel;
			_manageProcedureViewModel.RefreshData();
		}

		private void ShowGxPSignatures()
		{
			// Creates the signing page the first time it is needed, so it is built only if the
			// user ever opens signatures.
			CreateSigningViewModel();
			_gxPSigningViewModel.Refresh();
			SelectedViewModel = _gxPSigningViewModel;
		}

		private void CreateSigningViewModel()
		{
			// Outside GxP mode no signing page is created, and _gxPSigningViewModel stays null.
			if (_gxPSigningViewModel == null && _model.IsGxPMode)
			{
				var signingNavigator = new SigningEvaluationNavigator(_navigator);
				_gxPSigningViewModel = new SigningViewModel(_model.SigningModel, _dialogService, signingNavigator, _progressService);
			}
		}

		public string EvaluationTitle
		{
			get
			{
				// Without an open evaluation the button reads just "Evaluation". Otherwise, for
				// example, an unnamed evaluation gives "Evaluation - Unsaved", and one named
				// Kinetics with a running run gives "Evaluation - Kinetics (Running)".
				if (!IsEvaluationNavigationButtonEnabled)
				{
					return "Evaluation";
				}

				var result = _model.EvaluationName ?? "Unsaved";

				if (_model.EvaluationModel != null && IsAnyOpenedRunRunning)
				{
					result += " (Running)";
				}
				return "Evaluation - " + result;
			}
		}

		public object SelectedViewModel
		{
			get => _selectedViewModel;
			set
			{
				// Assigning the same instance again is ignored, so no refresh or help change
				// happens.
				if (_selectedViewModel == value)
				{
					return;
				}

				BusyMouseCursor.Show();

				// When the page being left is an evaluation view that has already been closed
				// (_evaluationViewModel is null), it is not remembered. This keeps
				// OnServiceModeChanged from returning to a disposed evaluation page.
				if (_selectedViewModel is EvaluationViewModel && _evaluationViewModel == null)
				{
					_lastSelectedViewModel = null;
				}
				else
				{
					_lastSelectedViewModel = _selectedViewModel;
				}
				_selectedViewModel = value;
				// Each branch sets the navigation highlight and help page for its page type. The
				// users and action-history branches leave MainNavigationItemSelection unchanged.
				if (_selectedViewModel is NewEvaluationViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.NewEvaluation;
					_help.CurrentContext = new EvaluationHelpContext(HelpPages.EvaluationsNewEvaluation);
					// Reloads the page every time it is selected, so its run lists reflect changes
					// made elsewhere.
					_newEvaluationViewModel.RefreshData();
					_lastSelectedNewOrOpenEvaluationViewModel = _selectedViewModel;
				}
				else if (_selectedViewModel is OpenEvaluationViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.OpenEvaluationStep;
					_openEvaluationViewModel.SetCurrentHelpContext();
					_openEvaluationViewModel.RefreshData();
					_lastSelectedNewOrOpenEvaluationViewModel = _selectedViewModel;
				}
				else if (_selectedViewModel is OpenRecentEvaluationViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.OpenRecentEvaluationStep;
					_openRecentEvaluationViewModel.SetCurrentHelpContext();
					_openRecentEvaluationViewModel.RefreshData();
					_lastSelectedNewOrOpenEvaluationViewModel = _selectedViewModel;
				}
				else if (_selectedViewModel is EvaluationViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.EvaluationStep;
					EvaluationViewModel newEvaluationViewModel = (EvaluationViewModel) _selectedViewModel;
					newEvaluationViewModel.SetCurrentHelpContext();
					// Re-activates the report tool and re-evaluates every save, version, save-as
					// and close command and tooltip. Their state depends on the evaluation that is
					// now shown.
					newEvaluationViewModel.DeactivateAndActivateReportTool();
					SaveCommand.RaiseCanExecuteChanged();
					SaveVersionCommand.RaiseCanExecuteChanged();
					RaisePropertyChanged(() => SaveTooltip);
					RaisePropertyChanged(() => SaveVersionTooltip);
					SaveAsCommand.RaiseCanExecuteChanged();
					CloseCommand.RaiseCanExecuteChanged();
					// Database queries are refreshed last, after the command states, each time the
					// evaluation page is shown.
					newEvaluationViewModel.UpdateDatabaseQueries();
				}
				else if (_selectedViewModel is UsersViewModel)
				{
					_help.CurrentContext = new GxPHelpContext(HelpPages.EvaluationsUsersView);
				}
				else if (_selectedViewModel is SigningViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.GxPSignatures;
					_help.CurrentContext = new GxPHelpContext(HelpPages.EvaluationsSignaturesView);
				}
				else if (_selectedViewModel is PreferencesViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.Settings;
					_help.CurrentContext = new GxPHelpContext(HelpPages.EvaluationsSettingsView);
				}
				else if (_selectedViewModel is ManageProcedureViewModel)
				{
					MainNavigationItemSelection = MainNavigationItemSelection.ManageProcedures;
					ManageProcedureViewModel manageProcedureViewModel = (ManageProcedureViewModel)_selectedViewModel;
					_help.CurrentContext = new GxPHelpContext(HelpPages.EvaluationsManageProceduresView);
					manageProcedureViewModel.SetCurrentHelpContext();
				}
				else if (_selectedViewModel is ActionHistoryViewModel)
				{
					_help.CurrentContext = new EvaluationHelpContext(HelpPages.EvaluationsHistoryView);
				}
				else
				{
					// Any other page, including null and the service-mode settings page, falls
					// back to the main window help page.
					_help.CurrentContext = new EvaluationHelpContext(HelpPages.EvaluationsMainWindow);
				}
				// Raised once at the end, after all per-page side effects are done.
				RaisePropertyChanged(() => SelectedViewModel);
			}
		}

		public MainNavigationItemSelection MainNavigationItemSelection
		{
			get => _mainNavigationItemSelection;
			set
			{
				// Skips notification when the value is unchanged; OpenProcedureFolder and the
				// selection setter may assign the same value one after the other.
				if (_mainNavigationItemSelection == value)
				{
					return;
				}
				_mainNavigationItemSelection = value;
				RaisePropertyChanged(() => MainNavigationItemSelection);
			}
		}

		private bool AllowSave
		{
			get => _allowSave;
			// Unlike the other setters it has no equality guard, so every assignment re-raises the
			// save and version command states and the two tooltips.
			set
			{
				_allowSave = value;
				SaveCommand.RaiseCanExecuteChanged();
				SaveVersionCommand.RaiseCanExecuteChanged();
				RaisePropertyChanged(() => SaveTooltip);
				RaisePropertyChanged(() => SaveVersionTooltip);
				SaveAsCommand.RaiseCanExecuteChanged();
			}
		}
		/// <summary>
		/// Each command is created on first access and cached. CanSave and the others are evaluated
		/// whenever RaiseCanExecuteChanged is called.
		/// </summary>
		public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(Save, CanSave));
		public DelegateCommand SaveVersionCommand => _saveVersionCommand ??
		                                             (_saveVersionCommand = new DelegateCommand(SaveVersion, CanSaveVersion));
		public DelegateCommand SaveAsCommand => _saveAsCommand ?? (_saveAsCommand = new DelegateCommand(SaveAs, CanSaveAs));
		public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(Close, CanClose));

		public string SaveTooltip
		{
			get
			{
				// For a regulated evaluation the tooltip explains a disabled Save only when the
				// cause is pending signatures. Any other reason still shows "Save draft
				// evaluation".
				if (!IsGxPEvaluation)
				{
					return "Save evaluation";
				}
				var tooltip = !CanSave() && _model.IsActiveSignatureEvaluation() ? "Not possible to save a draft evaluation when the last saved version has pending signatures" :
					"Save draft evaluation";
				return tooltip;
			}
		}
		public string SaveVersionTooltip
		{
			get
			{
				// The wording follows the signing setting: with signing enabled it reads "Save and
				// sign a new evaluation version", otherwise "Save and release a new evaluation
				// version".
				string signingText = IsSigningEnabled ? "and sign " : "and release ";
				var tooltip = !CanSaveVersion() && _model.IsActiveSignatureEvaluation() ? "Not possible to save " + signingText + "a new evaluation version when the last saved version has pending signatures" :
					"Save " + signingText + "a new evaluation version";
				return tooltip;
			}
		}

		public bool IsEvaluationNavigationButtonEnabled
		{
			get => _isEvaluationNavigationButtonEnabled;
			private set
			{
				if (_isEvaluationNavigationButtonEnabled == value)
				{
					return;
				}
				_isEvaluationNavigationButtonEnabled = value;
				RaisePropertyChanged(() => IsEvaluationNavigationButtonEnabled);
				RaisePropertyChanged(() => EvaluationTitle);
			}
		}
		/// <summary>
		/// Returns true when the evaluation was closed or nothing blocked closing. IsOkToOpenNew
		/// and Close use this before they open or close anything.
		/// </summary>
		public async Task<bool> QueryClosing()
		{
			if (await QueryUserForClosing())
			{
				CloseEvaluation();
				return true;
			}
			return false;
		}

		private async Task<bool> QueryUserForClosing()
		{
			// The flag is cleared in finally, so a failing save or dialog cannot leave it set.
			_isQueryClosing = true;
			try
			{
				return await QueryUserForClosingMethod();
			}
			finally
			{
				_isQueryClosing = false;
			}
		}

		private async Task<bool> QueryUserForClosingMethod()
		{

			BusyMouseCursor.Show();
			// Closing stops here when the evaluation view reports tool changes the user wants to
			// keep.
			if (HasPendingEvaluationToolChangesThatTheUserWantsToKeep())
			{
				return false;
			}
			// No prompt is shown when saving is not allowed, when the user is a pure GxP
			// administrator, or when there are no unsaved changes; closing simply goes ahead.
			if (!AllowSave || IsGxpAdministratorOnly || !_model.HasUnsavedChanges())
			{
				return true;
			}

			bool isRegulatedEvaluation = _model.EvaluationModel.IsGxPPublishedProcedure;
			// A regulated evaluation whose last saved version still has pending signatures offers
			// no save buttons, only "Close evaluation" and "Cancel", together with an explanatory
			// message.
			bool isRegulatedSaveButtonsAvailable = isRegulatedEvaluation && !_model.IsActiveSignatureEvaluation();
			var buttons = isRegulatedEvaluation ? CreateRegulatedEvaluationDialogCommandButtons(IsSigningEnabled, isRegulatedSaveButtonsAvailable) :
				CreateStandardEvaluationDialogCommandButtons();
			var message = isRegulatedEvaluation && !isRegulatedSaveButtonsAvailable
				? "There are unsaved changes, but it is not possible to save them when the last saved version has pending signatures"
				: "Unsaved changes exist. Do you want to save changes before closing?";

			var result = _dialogService.ShowMessageBox(message, buttons, DialogImage.Question);
			// Cancel keeps the evaluation open and No closes it without saving. The save responses
			// close only if the save returns true, and any other response closes.
			switch (result)
			{
				case DialogResponse.Cancel:
					return false;
				case DialogResponse.No:
					return true;
				case DialogResponse.SaveVersion:
				{
					// The standard dialog's "Save" button also returns SaveVersion. For a
					// non-regulated evaluation isSaveVersion is false, so that path performs a
					// plain save.
					bool isSaveVersion = isRegulatedEvaluation;
					return await SaveAsync(isSaveVersion);
				}
				case DialogResponse.SaveDraft:
					return await SaveAsync(false);
			}
			return true;
		}

		/// <summary>
		/// The standard dialog has three buttons: Save, Don't save and Cancel.
		/// </summary>
		private static DialogCommandButtonViewModel[] CreateStandardEvaluationDialogCommandButtons()
		{
			return new[]
			{
				new DialogCommandButtonViewModel("_Save", DialogResponse.SaveVersion, false, true),
				new DialogCommandButtonViewModel("_Don't save", DialogResponse.No),
				new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true)
			};
		}

		/// <summary>
		/// Builds four buttons when saving is possible (draft, save-and-sign or save-and-release,
		/// don't save, cancel), and only two otherwise: close evaluation and cancel.
		/// </summary>
		private static DialogCommandButtonViewModel[] CreateRegulatedEvaluationDialogCommandButtons(bool isSigningEnabled, bool isRegulatedSaveButtonsAvailable)
		{
			List<DialogCommandButtonViewModel> commandButtonViewModels = new List<DialogCommandButtonViewModel>();
			if (isRegulatedSaveButtonsAvailable)
			{
				commandButtonViewModels.Add(new DialogCommandButtonViewModel("S_ave draft", DialogResponse.SaveDraft));
				string saveText = isSigningEnabled ? "_Save and sign" : "_Save and release";
				commandButtonViewModels.Add(new DialogCommandButtonViewModel(saveText, DialogResponse.SaveVersion, false, true));
			}
			string text = isRegulatedSaveButtonsAvailable ? "_Don't save" : "C_lose evaluation";
			commandButtonViewModels.Add(new DialogCommandButtonViewModel(text, DialogResponse.No));
			commandButtonViewModels.Add(new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true));
			return commandButtonViewModels.ToArray();
		}

		private async Task<bool> SaveAsync(bool isSaveVersion)
		{
			// An evaluation that has never been saved has no location yet, so saving goes through
			// Save-as, which asks the user for one.
			if (_model.IsNewUnsavedEvaluation())
			{
				return await SaveAsAsync(isSaveVersion);
			}
			if (HasPendingEvaluationToolChangesThatTheUserWantsToKeep())
			{
				return false;
			}

			string versionComment = null;
			string signatureComment = null;
			// Only regulated evaluations ask for comments. The version comment is pre-filled from
			// the stored draft comment, and cancelling the dialog aborts the save with false.
			if (_model.EvaluationModel.IsGxPPublishedProcedure)
			{
				versionComment = _model.EvaluationDraftVersionComment;
				if (!GetEvaluationVersionComments(isSaveVersion, ref versionComment, ref signatureComment))
				{
					return false;
				}
			}

			string title = isSaveVersion ? "Save version" : "Save";
			// The progress window is closed in finally, so it is removed even if the background
			// save throws.
			_progressService.Show(title, _model.EvaluationName, false);
			try
			{
				bool saveResult;
				if (isSaveVersion)
				{
					// The model save runs on a thread-pool thread, and its result is returned as
					// this method's result.
					saveResult = await Task.Run(() => _model.SaveVersion(versionComment, signatureComment));
				}
				else
				{
					saveResult = await Task.Run(() => _model.Save(versionComment));
				}
				return saveResult;
			}
			finally
			{
				_progressService.Close();
			}
		}

		private async Task<bool> SaveAsAsync(bool isSaveVersion)
		{
			string versionComment = null;
			string signatureComment = null;
			if (HasPendingEvaluationToolChangesThatTheUserWantsToKeep())
			{
				return false;
			}

			// The location request starts from the current name and description. A null location
			// means the user cancelled, and the method returns false.
			var evaluationDescription = _model.EvaluationDescription;
			EvaluationLocation evaluationLocation = _model.GetEvaluationLocation(_model.EvaluationName, evaluationDescription);
			if (evaluationLocation == null)
			{
				return false;
			}

			if (_model.EvaluationModel.IsGxPPublishedProcedure)
			{
				versionComment = _model.EvaluationDraftVersionComment;
				if (!GetEvaluationVersionComments(isSaveVersion, ref versionComment, ref signatureComment))
				{
					return false;
				}
			}

			string title = isSaveVersion ? "Save version as" : "Save as";
			_progressService.Show(title, evaluationLocation.Name, false);
			try
			{
				bool saveResult;
				if (isSaveVersion)
				{
					saveResult = await Task.Run(() => _model.SaveVersionAs(evaluationLocation, versionComment, signatureComment));
				}
				else
				{
					saveResult = await Task.Run(() => _model.SaveAs(evaluationLocation, versionComment));
				}
				return saveResult;
			}
			finally
			{
				_progressService.Close();
			}
		}

		private bool GetEvaluationVersionComments(bool isSaveVersion, ref string versionComment, ref string signatureComment)
		{
			// Converts the logger's audit-trail entries into the models the save dialog shows;
			// only the action of each entry is carried over.
			IEnumerable<AuditTrailLogEntryModel> auditTrailEntries = _model.EvaluationModel.AuditTrailLogger.AuditTrailEntries.Select(e => new AuditTrailLogEntryModel(e.Action));
			var dialogModel = new SaveWithAuditTrailModel(isSaveVersion, IsSigningEnabled, versionComment, auditTrailEntries);
			var result = _dialogService.ShowModalDialog(new SaveWithAuditTrailViewModel(_dialogService, dialogModel));
			// ShowModalDialog returns a nullable result, so both null and false count as cancel.
			// In that case the ref arguments keep the values they came in with.
			if (result != true)
			{
				return false;
			}
			versionComment = dialogModel.VersionComment;
			signatureComment = dialogModel.SignatureComment;
			return true;
		}

		private bool IsSigningEnabled => _model.IsSigningEnabled;

		/// <summary>
		/// Explicit callback implementation; it starts the async save and returns at once, without
		/// waiting for it to finish.
		/// </summary>
		void IPublishedEvaluationMethodSaveAsCallback.SaveAs(Guid publishedProcedureId, int version, string name)
		{
			SavePublishedEvaluationMethodAs(publishedProcedureId, version, name);
		}

		private async void SavePublishedEvaluationMethodAs(Guid publishedProcedureId, int version, string name)
		{
			// A null location means the user chose none, and nothing is saved.
			EvaluationLocation evaluationMethodLocation = _model.GetEvaluationMethodLocation(name);
			if (evaluationMethodLocation == null)
			{
				return;
			}

			string title = "Save method as";
			_progressService.Show(title, evaluationMethodLocation.Name, false);
			try
			{
				await Task.Run(() => { _model.SavePublishedVersionEvaluationMethod(evaluationMethodLocation, publishedProcedureId, version); });
			}
			finally
			{
				_progressService.Close();
			}
		}

		public void UpdateAfterEvaluationChanged()
		{
			// Changes reported while the close prompt is running are not passed on to the
			// evaluation view.
			if (!_isQueryClosing)
			{
				_evaluationViewModel?.UpdateAfterEvaluationChanged();
			}
		}

		private void LoadNewOrOpenedEvaluation()
		{
			// The previous evaluation view is disposed before its replacement is built, so only
			// one evaluation view exists at a time.
			_evaluationViewModel?.Dispose();
			EvaluationModel evaluationModel = _model.EvaluationModel;
			var evaluationUnsavedChangesCheckerViewModel = new EvaluationUnsavedChangesCheckerViewModel(evaluationModel.EvaluationUnsavedChangesChecker, _dialogService);
			_evaluationViewModel = new EvaluationViewModel(evaluationModel, _dialogService, _progressService, _help, _securityHandler, _navigator, _exceptionHandler, evaluationUnsavedChangesCheckerViewModel, _serviceModeManager);
			// Setting this raises EvaluationTitle too. Selecting the new view then runs the
			// evaluation branch of the SelectedViewModel setter, which refreshes the save
			// commands.
			IsEvaluationNavigationButtonEnabled = true;
			SelectedViewModel = _evaluationViewModel;
			RaisePropertyChanged(() => EvaluationTitle);
			// The visibility of the save buttons depends on whether the newly opened evaluation is
			// regulated, so all four visibility properties are raised again.
			RaisePropertyChanged(() => IsSaveVisible);
			RaisePropertyChanged(() => IsSaveDraftVisible);
			RaisePropertyChanged(() => IsSaveVersionVisible);
			RaisePropertyChanged(() => IsSaveAsVisible);
		}

		private async void Close()
		{
			await QueryClosing();
		}

		private void CloseEvaluation()
		{
			// Keeps a local reference, then nulls the field before changing the selection. That
			// way the setter sees the closed state and does not remember the evaluation page as
			// the previous one.
			var evaluationViewModel = _evaluationViewModel;
			var evaluationName = _model.EvaluationName;
			_evaluationViewModel = null;
			_model.Close();
			// Returns to the last new or open page only when the evaluation page is on screen;
			// otherwise the current page stays selected.
			if (SelectedViewModel == evaluationViewModel)
			{
				SelectedViewModel = _lastSelectedNewOrOpenEvaluationViewModel;
			}
			// The view is disposed only after it has been deselected.
			evaluationViewModel?.Dispose();
			IsEvaluationNavigationButtonEnabled = false;
			// Logs only when an evaluation view actually existed, so closing with nothing open
			// writes no log line.
			if (evaluationViewModel is not null)
			{
				_loggerWithMemoryInfo.Info("Closed evaluation '" + evaluationName + "'");
			}
		}

		private async void Save()
		{
			await SaveAsync(false);
			// The title is raised again because saving can change the evaluation name that
			// EvaluationTitle reads.
			RaisePropertyChanged(() => EvaluationTitle);
			_evaluationViewModel.HideAuditTrail();
		}

		private async void SaveVersion()
		{
			await SaveAsync(true);
			RaisePropertyChanged(() => EvaluationTitle);
			// Saving a version can create pending signatures, and those disable the save commands
			// and change the tooltips, so both are re-raised.
			SaveCommand.RaiseCanExecuteChanged();
			SaveVersionCommand.RaiseCanExecuteChanged();
			RaisePropertyChanged(() => SaveTooltip);
			RaisePropertyChanged(() => SaveVersionTooltip);
			_evaluationViewModel.HideAuditTrail();
		}

		private async void SaveAs()
		{
			await SaveAsAsync(false);
			RaisePropertyChanged(() => EvaluationTitle);
		}

		/// <summary>
		/// Checks the same conditions as CanSaveVersion: saving allowed, not a pure GxP
		/// administrator, the model permits saving, and the evaluation has no pending signatures.
		/// </summary>
		private bool CanSave()
		{
			return AllowSave && !IsGxpAdministratorOnly && _model.CheckSave() && !_model.IsActiveSignatureEvaluation();
		}

		private bool CanSaveVersion()
		{
			return AllowSave && !IsGxpAdministratorOnly && _model.CheckSave() && !_model.IsActiveSignatureEvaluation();
		}
		private bool CanSaveAs()
		{
			// Save-as skips the pending-signature check, so the evaluation can still be saved
			// under a new location while the current one awaits signatures.
			return AllowSave && !IsGxpAdministratorOnly && _model.CheckSaveAs();
		}
		private bool CanClose()
		{
			return _model.CheckClose();
		}

		private bool HasPendingEvaluationToolChangesThatTheUserWantsToKeep()
		{
			// With no evaluation open this returns false, so nothing blocks closing or saving.
			return _evaluationViewModel?.HasPendingEvaluationToolChangesThatTheUserWantsToKeep() ?? false;
		}

		private void OnServiceModeChanged(object sender, EventArgs eventArgs)
		{
			// When service mode is switched off while its settings page is shown, the previously
			// selected page is restored.
			if (!_serviceModeManager.IsServiceMode && SelectedViewModel == _serviceModeSettingsViewModel)
			{
				SelectedViewModel = _lastSelectedViewModel;
			}
			RaisePropertyChanged(() => IsServiceMode);
			_noInstrumentConnection.IsServiceMode = _serviceModeManager.IsServiceMode;
			_actionHistoryViewModel.ServiceModeChanged();
			// Reloads only the new, open or open-recent page if one of them is selected; other
			// pages are not refreshed.
			RefreshData();
		}

		private void RefreshData()
		{
			if (_selectedViewModel is NewEvaluationViewModel)
			{
				_newEvaluationViewModel.RefreshData();
			}
			else if (_selectedViewModel is OpenEvaluationViewModel)
			{
				_openEvaluationViewModel.RefreshData();
			}
			else if (_selectedViewModel is OpenRecentEvaluationViewModel)
			{
				_openRecentEvaluationViewModel.RefreshData();
			}
		}

		[SuppressMessage("Reliability", "RCS1046:Asynchronous method name should end with 'Async'.", Justification = "Invokes other methods that check permissions")]
		private async Task RunOpened()
		{
			// Saving stays disabled until EvaluationViewModel_EvaluationMethodApplied re-enables
			// it after the method has been applied with no run still running.
			AllowSave = false;
			bool showSaveButtonsWhenRunIsRunning = true;
			if (IsAnyOpenedRunRunning || IsGxpAdministratorOnly)
			{
				const string messageBothInstrumentAndUser = "It will not be possible to save or export this evaluation because at least one of the selected runs is still running";
				const string messageForUser = "It will not be possible to save changes made to this evaluation as a GxP Administrator";
				const string messageBothInstrumentAndInGxpAdministratorOnly = "It will not be possible to save or export this evaluation because at least one of the selected runs is still running, and because a GxP Administrator cannot save changes";
				// Chooses one message. For example, a running run seen by a pure GxP administrator
				// gets the combined message, while an administrator with no running run gets the
				// administrator-only message.
				string message = IsAnyOpenedRunRunning ? (IsGxpAdministratorOnly ? messageBothInstrumentAndInGxpAdministratorOnly : messageBothInstrumentAndUser) : messageForUser;
				string okButtonText = "_Open run";
				string cancelButtonText = "_Cancel";
				var completion = new TaskCompletionSource<bool>();
				// The message box is shown through the dispatcher, and its answer is handed back
				// through the TaskCompletionSource. The result is true only when the "Open run"
				// button, which returns SaveDraft, is pressed.
				Application.Current.Dispatcher.BeginInvoke(() => { completion.SetResult(_dialogService.ShowMessageBox(message, new[] { new DialogCommandButtonViewModel(okButtonText, DialogResponse.SaveDraft, false, true), new DialogCommandButtonViewModel(cancelButtonText, DialogResponse.Cancel, true) }, DialogImage.Alert) == DialogResponse.SaveDraft); });
				showSaveButtonsWhenRunIsRunning = await completion.Task;
			}

			if (!showSaveButtonsWhenRunIsRunning)
			{
				return;
			}

			_progressService.Show("Opening evaluation items", string.Empty, false);
			try
			{
				_progressService.UpdateIndeterminate();
				LoadNewOrOpenedEvaluation();
				// The handler is attached before the method is applied so the applied event cannot
				// be missed. The handler removes itself, so it runs once per opened evaluation.
				_evaluationViewModel.EvaluationMethodApplied += EvaluationViewModel_EvaluationMethodApplied;
				// The initial audit-trail entry is added before the method is applied.
				_evaluationViewModel.AddInitialAuditTrailEntry();
				await _evaluationViewModel.ApplyEvaluationMethod();
			}
			finally
			{
				_progressService.Close();
			}
		}

		private void EvaluationOpened()
		{
			LoadNewOrOpenedEvaluation();
			// A saved evaluation is opened without applying a method; its item views are
			// initialised and an item is selected instead.
			_evaluationViewModel.InitViewModels();
			_evaluationViewModel.SetSelectedItem();

			// The audit-trail request is cleared before the tool is shown, so it applies to this
			// one opening only.
			if (_isOpenRegulatedEvaluationAndShowAuditTrailNavigationInProgress)
			{
				_isOpenRegulatedEvaluationAndShowAuditTrailNavigationInProgress = false;
				_evaluationViewModel.NewEvaluationItemViewModel.ShowAuditTrailTool();
			}
		}

		private async Task<bool> IsOkToOpenNew()
		{
			// QueryClosing both asks the user and closes the current evaluation, so any true
			// result leaves nothing open.
			if (!await QueryClosing())
			{
				return false;
			}
			return true;
		}

		private void EvaluationViewModel_EvaluationMethodApplied(object sender, EventArgs e)
		{
			// While any opened run is still running, saving stays disabled. Otherwise saving is
			// enabled unless a close prompt is in progress.
			if (!IsAnyOpenedRunRunning)
			{
				AllowSave = !_isQueryClosing;
			}
			_evaluationViewModel.EvaluationMethodApplied -= EvaluationViewModel_EvaluationMethodApplied;
		}

		private void CloseFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
		{
			var item = e.Item as EvaluationBrowseData;
			// Only a close request for the evaluation that is open now closes it; other items and
			// other evaluations are ignored.
			if (item == null || !Equals(item.EvaluationId, _model.EvaluationId))
			{
				return;
			}
			CloseEvaluation();
		}

		private async void OpenFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
		{
			// The double-click protector wraps the whole open, so a repeated request during an
			// open does not start a second one.
			await _doubleClickProtector.DoubleClickProtected(async () =>
			{
				var evaluation = e.Item as EvaluationBrowseData;
				if (evaluation != null)
				{
					await OpenEvaluation(evaluation, e.IsOpenEvaluationVersion, e.VersionNumber);
				}
				else
				{
					var evaluationMethod = e.Item as EvaluationMethodBrowseData;
					if (evaluationMethod != null)
					{
						await PreviewMethod(evaluationMethod);
					}
					else
					{
						// Only evaluations and evaluation methods can be opened from the browser;
						// any other item type throws.
						throw new InvalidOperationException("Item type not supported.");
					}
				}
			});
		}

		async void IOpenItemCallback.OpenRunsWithEvaluationMethod(IEnumerable<IBrowseDataItem> runs, Guid evaluationTemplateId)
		{
			var runList = runs.ToList();
			// Arguments are checked before the protected block. A non-run item or an empty
			// template id throws at once, before anything is reset.
			if (runList.Any(i => !(i is RunBrowseData)))
			{
				throw new ArgumentException("All items must be runs", nameof(runs));
			}
			if (evaluationTemplateId == Guid.Empty)
			{
				throw new ArgumentException("evaluationTemplateId");
			}
			await _doubleClickProtector.DoubleClickProtected(async () =>
			{
				// Both the new and open pages are reset before the runs are opened.
				_newEvaluationViewModel.Reset();
				_openEvaluationViewModel.Reset();

				await OpenRuns(OpenMessageForRuns(runList), LogMessageForRuns(runList, null, evaluationTemplateId, Guid.Empty),
					() => _model.OpenRunsWithEvaluationMethod(runList.Select(r => r.Id).ToList(), evaluationTemplateId));
			});
			// Runs after the protected block, so the save-button visibility matches whatever
			// evaluation is open now, whether or not the open succeeded.
			UpdateSaveButtonsVisibility();
		}

		async void IOpenItemCallback.OpenRunsWithPublishedProcedureEvaluationMethod(IEnumerable<IBrowseDataItem> runs,
			Guid publishedProcedureId, int publishedProcedureVersion)
		{
			var runList = runs.ToList();
			if (runList.Any(i => !(i is RunBrowseData)))
			{
				throw new ArgumentException("All items must be runs", nameof(runs));
			}
			if (publishedProcedureId == Guid.Empty)
			{
				throw new ArgumentException("publishedProcedureId");
			}
			// Procedure versions start at 1, so zero or a negative version is rejected.
			if (publishedProcedureVersion <= 0)
			{
				throw new ArgumentException("publishedProcedureVersion");
			}
			await _doubleClickProtector.DoubleClickProtected(async () =>
			{
				// This path resets only the new evaluation page; the open page is left as it is.
				_newEvaluationViewModel.Reset();

				await OpenRuns(OpenMessageForRuns(runList), LogMessageForRuns(runList, null, Guid.Empty, publishedProcedureId),
					() => _model.OpenRunsWithPublishedProcedureEvaluationMethod(runList.Select(r => r.Id).ToList(), publishedProcedureId, publishedProcedureVersion));
			});
			UpdateSaveButtonsVisibility();
		}

		async void IOpenItemCallback.OpenRunsWithPredefinedEvaluationMethod(IEnumerable<IBrowseDataItem> runs,
			PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
		{
			var runList = runs.ToList();
			if (runList.Any(i => !(i is RunBrowseData)))
			{
				throw new ArgumentException("All items must be runs", nameof(runs));
			}

			await _doubleClickProtector.DoubleClickProtected(async () =>
			{
				_newEvaluationViewModel.Reset();
				_openEvaluationViewModel.Reset();

				// The predefined file's name is passed to the log message in place of an id, so
				// the log names the method file.
				await OpenRuns(OpenMessageForRuns(runList), LogMessageForRuns(runList, predefinedEvaluationMethodFile.Name, Guid.Empty, Guid.Empty),
					() => _model.OpenRunsWithPredefinedEvaluationMethod(runList.Select(r => r.Id).ToList(), predefinedEvaluationMethodFile));
			});
			UpdateSaveButtonsVisibility();
		}

		private void UpdateSaveButtonsVisibility()
		{
			RaisePropertyChanged(() => IsSaveVisible);
			RaisePropertyChanged(() => IsSaveDraftVisible);
			RaisePropertyChanged(() => IsSaveVersionVisible);
			RaisePropertyChanged(() => IsSaveAsVisible);
		}

		private static string OpenMessageForRuns(IEnumerable<IBrowseDataItem> runs)
		{
			// Joins the run names one per line for the progress dialog; for example, runs A and B
			// show as "A" and "B" on two lines.
			return string.Join(Environment.NewLine, runs.Select(r => r.Name));
		}

		private static string LogMessageForRuns(IEnumerable<IBrowseDataItem> runs, string predefinedEvaluationMethodFileName,
			Guid evaluationTemplateId, Guid publishedProcedureId)
		{
			// Builds the log text. For example, runs A and B opened with a template give "'A',
			// 'B'. Evaluation method id '<id>'". The predefined name takes priority over the
			// template id, which takes priority over the procedure id; with none of them the text
			// ends in ". ".
			var result = new StringBuilder(string.Join(", ", runs.Select(r => "'" + r.Name + "'")));
			result.Append(". ");
			if (!string.IsNullOrEmpty(predefinedEvaluationMethodFileName))
			{
				result.Append("Predefined method name '");
				result.Append(predefinedEvaluationMethodFileName);
				result.Append("'");
			}
			else if (evaluationTemplateId != Guid.Empty)
			{
				result.Append("Evaluation method id '");
				result.Append(evaluationTemplateId);
				result.Append("'");
			}
			else if (publishedProcedureId != Guid.Empty)
			{
				result.Append("Regulated procedure id '");
				result.Append(publishedProcedureId);
				result.Append("'");
			}

			return result.ToString();
		}

		async void IOpenItemCallback.PreviewMethod(PredefinedEvaluationMethodFile evaluationMethod)
		{
			// The preview is loaded on a background task inside a progress dialog. The preview
			// pane is shown only when loading returns OK, and other results show nothing here.
			var result = await ShowProgressDialog(() => Task.Run(() => _model.PreviewPredefinedEvaluationMethod(evaluationMethod)), "Opening", evaluationMethod.Name);
			if (result == OpenResult.OK)
			{
				ShowDialog(new EvaluationMethodPreviewDialogViewModel(_model.EvaluationMethodPreviewModel, ModalDialogCloseCommand));
			}
		}

		private async Task PreviewMethod(EvaluationMethodBrowseData evaluationMethod)
		{
			OpenResult result = await ShowProgressDialog(() => Task.Run(() => _model.PreviewEvaluationMethod(evaluationMethod.Id)), "Opening", evaluationMethod.Name);
			if (result == OpenResult.OK)
			{
				ShowDialog(new EvaluationMethodPreviewDialogViewModel(_model.EvaluationMethodPreviewModel, ModalDialogCloseCommand));
			}
		}

		private async Task PreviewPublishedVersionEvaluationMethod(Guid publishedVersionId, int version)
		{
			OpenResult result = await ShowProgressDialog(() => Task.Run(() => _model.PreviewPublishedEvaluationMethod(publishedVersionId, version)), "Opening", "Evaluation method from procedure revision");
			if (result == OpenResult.OK)
			{
				// The preview receives a save-as manager built from the procedure id, the version,
				// the method name and this, which implements
				// IPublishedEvaluationMethodSaveAsCallback.
				ShowDialog(new EvaluationMethodPreviewDialogViewModel(_model.EvaluationMethodPreviewModel, ModalDialogCloseCommand, new PublishedEvaluationMethodSaveAsManager(publishedVersionId, version, _model.EvaluationMethodPreviewModel.Name, this)));
			}
		}

		private async Task OpenRuns(string openMessage, string logMessage, Func<OpenResult> openRunsFunction)
		{
			// Runs are opened only after the current evaluation has been closed or left with the
			// user's agreement.
			if (!await IsOkToOpenNew())
			{
				return;
			}
			_loggerWithMemoryInfo.Info("Opening runs with evaluation method " + logMessage);
			OpenResult m = await ShowProgressDialog(async () => { return await Task.Run(openRunsFunction); }, "Opening",
				openMessage);
			if (m == OpenResult.OK)
			{
				// A successful open continues in RunOpened, which may still ask for confirmation
				// and then applies the evaluation method.
				await RunOpened();
			}
			else
			{
				// Runs have no item name or software version, so both are passed as empty strings.
				OpenResultErrorHandler(m, "", "");
			}
		}

		private void OpenResultErrorHandler(OpenResult openResult, string itemName, string createdInVersion)
		{
			// Results without a case, such as OK, show no message.
			switch (openResult)
			{
				case OpenResult.NoCurves:
					ShowError("The run contains no curves that the evaluation software currently supports.");
					break;
				case OpenResult.NoSensorgrams:
					ShowError("The run contains no sensorgrams that the evaluation software currently supports.");
					break;
				case OpenResult.UnrecognizedFormat:
					ShowError("The file cannot be opened. Unrecognized format.");
					break;
				case OpenResult.IncompatibleFormat:
					ShowError("The file cannot be opened. It is not a result file of a supported version.");
					break;
				case OpenResult.IncompatibleInstrument:
					ShowError("The file cannot be opened. It was not created by a supported instrument.");
					break;
				case OpenResult.UnavailableFeaturesUsed:
					ShowError(_model.GetMissingLicensesForFeaturesMessage("This evaluation uses features from unavailable extensions. Please enable the extensions listed below to open the evaluation."));
					break;
				case OpenResult.VersionNotSupported:
					// Formats the item name and the version text into the message; OpenEvaluation
					// passes the evaluation's software name and software version joined by a
					// space.
					ShowError(string.Format(CultureInfo.CurrentCulture, "Unable to open the evaluation ‘{0}’ because it has been generated by a newer software version." +
					                                                    Environment.NewLine +
					                                                    "Please update your software to version {1} to open the evaluation.",
						itemName, createdInVersion));
					break;
			}
		}

		private void ShowError(string errorMessage)
		{
			_dialogService.ShowMessageBoxError(errorMessage);
		}

		private async Task OpenEvaluation(EvaluationBrowseData evaluation, bool isOpenEvaluationVersion, int versionNumber)
		{
			if (!await IsOkToOpenNew())
			{
				return;
			}

			// The permission check comes after the current evaluation has been closed, so a
			// refused open still leaves nothing open.
			if (!_openItemGxPValidator.ValidateOpenEvaluationPermissions(evaluation))
			{
				return;
			}
			// For a version open, the current state of the evaluation is read again so it can be
			// compared. A missing record means the evaluation was deleted.
			EvaluationBrowseData currentEvaluation = isOpenEvaluationVersion ? _assayManager.EvaluationReader.GetEvaluation(evaluation.EvaluationId) : null;
			if (isOpenEvaluationVersion && currentEvaluation == null)
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the evaluation because it has been deleted");
				return;
			}
			// An old version means the requested version differs from the current one. If they
			// match, the evaluation is opened as the current evaluation.
			bool isOldEvaluationVersion = isOpenEvaluationVersion && evaluation.EvaluationVersion != currentEvaluation.EvaluationVersion;
			bool isActiveSignatureEvaluation = _model.IsActiveSignatureEvaluation(evaluation.EvaluationId);
			// Saving is blocked for old versions and for evaluations with pending signatures. A
			// pure GxP administrator is warned below, and CanSave blocks that case separately.
			AllowSave = !isOldEvaluationVersion && !isActiveSignatureEvaluation;
			if (isOldEvaluationVersion || isActiveSignatureEvaluation || IsGxpAdministratorOnly)
			{
				const string oldVersionMessage = "You are opening an old version of a regulated evaluation. Any changes will not be possible to save.";
				const string pendingSignaturesMessage = "You are opening a regulated evaluation with pending signatures. Any changes will not be possible to save.";
				const string messageForUser = "It will not be possible to save changes made to this evaluation as a GxP Administrator";
				// The message is chosen with old version first, then pending signatures, then the
				// administrator case.
				string message = isOldEvaluationVersion ? oldVersionMessage : isActiveSignatureEvaluation ? pendingSignaturesMessage : messageForUser;
				string okButtonText = "_Open evaluation";
				string cancelButtonText = "_Cancel";
				var completion = new TaskCompletionSource<bool>();
				Application.Current.Dispatcher.BeginInvoke(() => { completion.SetResult(_dialogService.ShowMessageBox(message, new[] { new DialogCommandButtonViewModel(okButtonText, DialogResponse.SaveDraft, false, true), new DialogCommandButtonViewModel(cancelButtonText, DialogResponse.Cancel, true) }, DialogImage.Alert) == DialogResponse.SaveDraft); });
				if (!await completion.Task)
				{
					return;
				}
			}

			_loggerWithMemoryInfo.Info("Opening evaluation '" + evaluation.Name + "'");
			// An old version is opened by version number; otherwise the evaluation is opened by
			// id.
			OpenResult m = await ShowProgressDialog(() => Task.Run(() => isOldEvaluationVersion ? _model.OpenEvaluationVersion(evaluation.Id, versionNumber) : _model.OpenEvaluation(evaluation.Id)),
				"Opening",
				evaluation.Name);
			if (m == OpenResult.OK)
			{
				EvaluationOpened();
			}
			else
			{
				// Passes the name and software details so the "newer software version" message can
				// show them.
				OpenResultErrorHandler(m, evaluation.Name, evaluation.SoftwareName + " " + evaluation.SoftwareVersion);
			}
		}

		private async Task<T> ShowProgressDialog<T>(Func<Task<T>> action, string title, string message)
		{
			try
			{
				// The progress window is shown before the action starts and closed in finally, so
				// it also closes if the action throws.
				_progressService.Show(title, message, true);
				return await action();
			}
			finally
			{
				_progressService.Close();
			}
		}

		public void NavigationWithinAndCrossApplicationOpenItem(object sender, EventArgs e)
		{
			var navigationItemEventArgs = e as NavigationItemEventArgs;
			// Events that are not NavigationItemEventArgs are ignored.
			if (navigationItemEventArgs == null)
			{
				return;
			}

			var navigationId = navigationItemEventArgs.ItemId;
			switch (navigationItemEventArgs.ItemType)
			{
				case NavigationTarget.RunsView:
					OpenRun(navigationId);
					break;
				case NavigationTarget.Evaluation:
					OpenRegulatedEvaluationAndShowAuditTrail(navigationId);
					break;
				case NavigationTarget.EvaluationRevisionHistory:
					ShowRegulatedEvaluationVersionHistory(navigationId);
					break;
				// Procedure revision history is handled only when the procedures page exists.
				// Otherwise no case matches and the request does nothing.
				case NavigationTarget.ProcedureRevisionHistory when _manageProcedureViewModel != null:
				case NavigationTarget.ProceduresView:
					ShowProcedureRevisionHistory(navigationId);
					break;
				case NavigationTarget.EvaluationMethodRevision:
					ShowEvaluationMethod(navigationId, navigationItemEventArgs.ItemVersion);
					break;
				case NavigationTarget.EvaluationView:
					OpenEvaluation(navigationId);
					break;
				case NavigationTarget.SelectedEvaluation:
					SelectEvaluation(navigationId);
					break;
				case NavigationTarget.SelectedProcedure:
					SelectProcedure(navigationId);
					break;
				case NavigationTarget.BrowseProcedures:
					OpenProcedureFolder(navigationId);
					break;
				case NavigationTarget.ViewEvaluationMethod:
					ShowEvaluationMethod(navigationId);
					break;
				case NavigationTarget.BrowseEvaluationMethods:
				case NavigationTarget.BrowseEvaluationViewPage:
					OpenEvaluationFolder(navigationId);
					break;
				// These targets are accepted and ignored here, as is any target that is not
				// listed.
				case NavigationTarget.ReportsView:
				case NavigationTarget.UsersView:
				case NavigationTarget.ChangePassword:
				case NavigationTarget.SessionTimeoutHandler:
				case NavigationTarget.ActionHistoryView:
					break;
			}
		}

		private void OpenEvaluation(Guid id)
		{
			// Looks up the evaluation fresh each time; a null result is reported as deleted.
			EvaluationBrowseData evaluationBrowseData = _assayManager.EvaluationReader.GetEvaluation(id);
			if (evaluationBrowseData is not null)
			{
				SelectEvaluation(evaluationBrowseData);
				// The open starts after the evaluation is selected in its folder. The returned
				// task is not awaited, so this method returns at the open's first await.
				OpenEvaluation(evaluationBrowseData, false, -1);
			}
			else
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the evaluation because it has been deleted");
			}
		}

		private void SelectEvaluation(Guid id)
		{
			EvaluationBrowseData evaluationBrowseData = _assayManager.EvaluationReader.GetEvaluation(id);
			if (evaluationBrowseData is not null)
			{
				SelectEvaluation(evaluationBrowseData);
			}
			else
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the evaluation because it has been deleted");
			}
		}

		private void SelectEvaluation(EvaluationBrowseData evaluation)
		{
			OpenEvaluationFolder(evaluation.FolderId);
			// Moves pagination to the page that holds the evaluation before searching the visible
			// items. It is selected only if it is on that page.
			_openEvaluationViewModel.FolderItemsViewModel.PaginationViewModel.SelectPageOfItem(evaluation.EvaluationId);
			var folderItemViewModel = _openEvaluationViewModel.FolderItemsViewModel.FolderItems.FirstOrDefault(f => f.Id == evaluation.EvaluationId);
			if (folderItemViewModel != null)
			{
				_openEvaluationViewModel.FolderItemsViewModel.FolderItemsGridViewModel.SelectedItem = folderItemViewModel;
			}
		}

		public void OpenProcedureFolder(Guid folderId)
		{
			// The folder's existence is checked before any navigation, so a deleted folder leaves
			// the current page unchanged.
			if (!_manageProcedureViewModel.FolderTreeViewModel.GetFoldersFlattened.Any(f => f.FolderItem.FolderId == folderId))
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the folder because it has been deleted");
				return;
			}

			MainNavigationItemSelection = MainNavigationItemSelection.ManageProcedures;
			ShowManageProcedures();
			_manageProcedureViewModel.FolderTreeViewModel.SetSelectedFolder(folderId);
		}

		public void OpenEvaluationFolder(Guid folderId)
		{
			// Search is turned off and its results are cleared, so the folder tree and its
			// contents are shown rather than search hits.
			_openEvaluationViewModel.SearchViewModel.IsSearchActive = false;
			((ISearchCallback)_openEvaluationViewModel).RemoveSearchResults();
			MainNavigationItemSelection = MainNavigationItemSelection.OpenEvaluationStep;
			SelectedViewModel = _openEvaluationViewModel;
			// Unlike OpenProcedureFolder, the open page is selected before the existence check, so
			// the user lands on it even when the folder is missing.
			if (!_openEvaluationViewModel.FolderTreeViewModel.GetFoldersFlattened.Any(f => f.FolderItem.FolderId == folderId))
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the folder because it has been deleted");
				return;
			}
			_openEvaluationViewModel.FolderTreeViewModel.SetSelectedFolder(folderId);
		}

		private void OpenRun(Guid id)
		{
			// Selecting the page first refreshes it, and the requested run is then opened in it.
			SelectedViewModel = _newEvaluationViewModel;
			_newEvaluationViewModel.OpenSpecificRun(id);
		}

		private void OpenRegulatedEvaluationAndShowAuditTrail(Guid id)
		{
			SelectedViewModel = _openEvaluationViewModel;
			_openEvaluationViewModel.OpenSpecificEvaluation(id);
			// The flag is set after the open request, and EvaluationOpened reads it to show the
			// audit trail tool.
			_isOpenRegulatedEvaluationAndShowAuditTrailNavigationInProgress = true;
		}

		private void ShowRegulatedEvaluationVersionHistory(Guid id)
		{
			SelectedViewModel = _openEvaluationViewModel;
			_openEvaluationViewModel.SelectSpecificEvaluation(id);
			_openEvaluationViewModel.ShowVersionHistory();
		}

		private void ShowProcedureRevisionHistory(Guid procedureId)
		{
			SelectedViewModel = _manageProcedureViewModel;
			SelectProcedureById(procedureId);
			// A null selection after lookup means no listed procedure has that id, which is
			// reported as deleted.
			if (_manageProcedureViewModel.SelectedPublishedProcedure == null)
			{
				_dialogService.ShowMessageBoxWarning("Failed to open the procedure because it has been deleted");
			}
		}

		public void SelectProcedure(Guid procedureId)
		{
			SelectedViewModel = _manageProcedureViewModel;
			SelectProcedureById(procedureId);
		}

		/// <summary>
		/// Selects the procedure among those listed; its revision history shows while it is selected.
		/// </summary>
		private void SelectProcedureById(Guid procedureId)
		{
			// If the list is null or nothing matches, the selection is set to null.
			_manageProcedureViewModel.SelectedPublishedProcedure = _manageProcedureViewModel.PublishedProcedures?.FirstOrDefault(p => p.PublishedProcedureModel.PublishedProcedureId == procedureId);
		}

		public async void ShowEvaluationMethod(Guid publishedProcedureId, int version)
		{
			await PreviewPublishedVersionEvaluationMethod(publishedProcedureId, version);
		}

		public async void ShowEvaluationMethod(Guid evaluationMethodId)
		{
			OpenResult result = await ShowProgressDialog(() => Task.Run(() => _model.PreviewEvaluationMethod(evaluationMethodId)), "Opening", "Evaluation method");
			if (result == OpenResult.OK)
			{
				ShowDialog(new EvaluationMethodPreviewDialogViewModel(_model.EvaluationMethodPreviewModel, ModalDialogCloseCommand));
			}
		}

		public void ShowRunMethod(Guid publishedProcedureId, int version)
		{
			// Asks the navigator to start the Control application at the run method revision for
			// this procedure version.
			_navigator.StartAnotherApplication(SolratoInsightApplicationType.Control, NavigationTarget.RunsMethodRevision, publishedProcedureId, version);
		}

		public void ShowRunMethod(Guid runId)
		{
			// Uses the run id with version 0 for the same target.
			_navigator.StartAnotherApplication(SolratoInsightApplicationType.Control, NavigationTarget.RunsMethodRevision, runId, 0);
		}

		public void PropagateTreeRefresh()
		{
			// The page that is not shown is refreshed first and the shown page last.
			if (SelectedViewModel is OpenEvaluationViewModel)
			{
				_newEvaluationViewModel.RefreshData();
				_openEvaluationViewModel.RefreshData();
			}
			else
			{
				_openEvaluationViewModel.RefreshData();
				_newEvaluationViewModel.RefreshData();
			}
		}

		/// <summary>
		/// Returns a new command on each read; each one hides the dialog pane.
		/// </summary>
		private ICommand ModalDialogCloseCommand => new DelegateCommand(HideDialog);

		bool _dialogPaneVisible;
		public bool DialogPaneVisible
		{
			get => _dialogPaneVisible;
			set => SetAndRaise(value, () => DialogPaneVisible, ref _dialogPaneVisible);
		}

		object _dialogContent;
		public object DialogContent
		{
			get => _dialogContent;
			set => SetAndRaise(value, () => DialogContent, ref _dialogContent);
		}

		public void ShowDialog(object viewModel)
		{
			// Content is set before the pane becomes visible, and HideDialog hides the pane before
			// clearing it, so the pane is never visible without content.
			DialogContent = viewModel;
			DialogPaneVisible = true;
		}

		public void HideDialog()
		{
			DialogPaneVisible = false;
			DialogContent = null;
		}

		private bool _disposed;
		protected override void Dispose(bool disposing)
		{
			// The guard makes repeated Dispose calls do the cleanup once, while the base Dispose
			// is still called every time.
			if (!_disposed)
			{
				if (disposing)
				{
					// Unsubscribes from the assay manager before disposing it.
					_assayManager.OpenFolderItemRequested -= OpenFolderItem;
					_assayManager.CloseFolderItemRequested -= CloseFolderItem;
					_assayManager.Dispose();
					if (_evaluationViewModel != null)
					{
						_evaluationViewModel.Dispose();
						_evaluationViewModel = null;
					}
					if (_newEvaluationViewModel != null)
					{
						_newEvaluationViewModel.Dispose();
						_newEvaluationViewModel = null;
					}
					if (_openEvaluationViewModel != null)
					{
						_openEvaluationViewModel.Dispose();
						_openEvaluationViewModel = null;
					}
					if (_openRecentEvaluationViewModel != null)
					{
						_openRecentEvaluationViewModel.Dispose();
						_openRecentEvaluationViewModel = null;
					}
					if (_serviceModeManager != null)
					{
						// Removes the service-mode handler before dropping the reference, so a
						// later mode change cannot reach this disposed object.
						_serviceModeManager.ServiceModeChanged -= OnServiceModeChanged;
						_serviceModeManager = null;
					}
					if (_manageProcedureViewModel != null)
					{
						_manageProcedureViewModel.Dispose();
						_manageProcedureViewModel = null;
					}
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
