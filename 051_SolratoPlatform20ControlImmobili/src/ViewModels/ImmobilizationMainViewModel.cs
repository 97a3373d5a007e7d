/*
 * Drives the two-step editor for an immobilization method. The constructor builds the method model
 * and its MethodBuilderMethod, then SetUpNavigationViewModel creates the method-definition step,
 * the positioning step and the toolbar buttons. Each step change goes through
 * UpdateActiveNavigationStep, which enables and runs positioning only on the positioning step of
 * an unstarted run and disables it everywhere else, then refreshes button visibility, help context
 * and command states. Queueing calls CheckAddToRunQueue to set the start button state, then
 * AddToRunQueue, which validates, preruns, checks the published version and compatibility, writes
 * the persisted definition into Model and queues the run.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using Solrato.Platform20.Common;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Common.Print;
    using Solrato.Platform20.Common.Resources.Components.NavigationView;
    using Solrato.Platform20.Common.Selection;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Common.Components.Microplate;
    using Solrato.Platform20.Control.Common.Dialogs;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using Solrato.Platform20.Control.HotelPresentation.Models;
    using Solrato.Platform20.Control.Immobilization.Business;
    using Solrato.Platform20.Control.Immobilization.Models;
    using Solrato.Platform20.Control.Immobilization.ViewModels;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
    using Solrato.Platform20.Control.Interfaces.MultiSystem;
    using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.Control.MdlGeneration;
    using Solrato.Platform20.Control.MethodBuilder.Models;
    using Solrato.Platform20.Control.MethodBuilderModel;
    using Solrato.Platform20.Control.MethodBuilderModel.Factories;
    using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
    using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
    using Solrato.Platform20.Control.MethodBuilderPresentation.Gxp;
    using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
    using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Models;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// ImmobilizationMainViewModel.
    /// </summary>
    [Export]
    [SuppressMessage("csharpsquid", "S1200", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S1451", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S109", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S104", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S138", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S4200", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S3776", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    [SuppressMessage("csharpsquid", "S131", Justification = "No need to update to version 2019r3. Requires too much time and effort for little benefit.")]
    public class ImmobilizationMainViewModel : ImmobilizationViewModelBase<MethodTemplate>, IMethodBuilderMethodCallBack
    {
        /// <summary>
        /// The help.
        /// </summary>
        private readonly IHelpManager _help;

        /// <summary>
        /// The published version id.
        /// </summary>
        private readonly Guid? _publishedVersionId;

        /// <summary>
        /// The published version number.
        /// </summary>
        private readonly int _publishedVersionNumber;

        /// <summary>
        /// The Disposing flag.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The reference to the gxp info.
        /// </summary>
        private readonly MethodTemplateGxpInfo _gxpInfo;

        /// <summary>
        /// The dialog service.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The reference to the Control software.
        /// </summary>
        private IControlSoftware _controlSoftware;

        /// <summary>
        /// Reference to the print view model.
        /// </summary>
        private NavigationToolBarButtonViewModel _printButtonViewModel;

        /// <summary>
        /// Reference to the export positions view model.
        /// </summary>
        private NavigationToolBarButtonViewModel _exportPositionsViewModel;

        /// <summary>
        /// Reference to the Prerun View Model.
        /// </summary>
        private NavigationToolBarButtonViewModel _prerunButtonViewModel;

        /// <summary>
        /// Reference to the View MDL View Model.
        /// </summary>
        private NavigationToolBarButtonViewModel _viewMdlButtonViewModel;

        /// <summary>
        /// Result processor attached to every queued run in AddToRunQueue; it is created once in
        /// the constructor and reused for each send.
        /// </summary>
        private readonly IStartMethodActivityProcessor _immobilizationResultCalculator;

        /// <summary>
        /// Session whose database connection string and user name open the published-procedure
        /// services when a regulated method is queued.
        /// </summary>
        private readonly SolratoSessionInfo _session;
        private readonly FlowPathProvider _flowPathProvider;
        /// <summary>
        /// One well color provider, created in the constructor and shared by both plate metadata
        /// retrievers and by the method and positioning view models, so all of them color wells the
        /// same way.
        /// </summary>
        private readonly IWellColorProvider _wellColorProvider;
        /// <summary>
        /// Chosen once in the constructor from the flow cell count; it picks the navigation title
        /// suffix and configures the ligand table logic.
        /// </summary>
        private InstrumentTypeFamily _instrumentTypeFamily;
        /// <summary>
        /// Ties the ligand tables set in the method to the ligand runner for the chosen instrument
        /// family; it is built before the method model so it can be passed into it.
        /// </summary>
        private LigandTableLogicProvider _ligandTableLogicProvider { get; }

        /// <summary>
        /// True for both the Internal and the Service levels; it is re-read on every call, so it
        /// follows live service-mode changes without caching.
        /// </summary>
        private bool IsServiceMode => _controlSoftware.ServiceMode == ServiceModeLevel.Internal ||
                                      _controlSoftware.ServiceMode == ServiceModeLevel.Service;

        /// <summary>
        /// Gets the navigation view model.
        /// </summary>
        public NavigationViewModel NavigationViewModel { get; private set; }

        /// <summary>
        /// Gets the view model of the active navigation step.
        /// </summary>
        public object SelectedNavigationStepViewModel => NavigationViewModel?.ActiveStep.StepViewModel;

        /// <summary>
        /// Builds the whole editor. The order matters: MethodBuilderMethod comes first with
        /// positioning disabled, the instrument family before the ligand logic, the method model
        /// before the navigation steps that read it, and compatibility is updated before the steps
        /// are built.
        /// </summary>
        [SuppressMessage("", "ReSharper DoNotCallOverridableMethodsInConstructor", Justification = "We know what we are doing.")]
        public ImmobilizationMainViewModel(
            ImmobilizationChemistryConfiguration immobilizationChemistryConfiguration,
            MethodTemplate model,
            ImmobilizationMethod method,
            IControlService controlService,
            IMainNavigationControl mainNavigationControl,
            IMdlGenerator mdlGenerator,
            IHelpManager help,
            bool isGxPMode,
            MethodTemplateGxpInfo gxpInfo,
            IControlSoftware controlSoftware,
            AssayManager assayManager,
            IDialogService dialogService,
            ILogHandler logHandler,
            SolratoSessionInfo session,
            IInstrument instrument,
            IInstrumentTypeSettings instrumentTypeSettings,
            FullSystemConfiguration systemConfiguration,
            ActiveConfigurations activeConfigurations,
            FlowPathProvider flowPathProvider)
            : base(model, controlService, mainNavigationControl, mdlGenerator, assayManager, controlSoftware, dialogService, logHandler)
        {
            // Passing this as the last argument registers the view model as the method-builder
            // callback, so compatibility changes come back through CompatibilityUpdated.
            // Positioning starts off and is only switched on when the positioning step becomes
            // active.
            MethodBuilderMethod methodBuilderMethod = new MethodBuilderMethod(method, activeConfigurations, dialogService, gxpInfo.MethodViewShouldBeGxpRestricted, null, this);
            methodBuilderMethod.PositioningHandler.DisablePositioning();

            _help = help;
            _publishedVersionId = gxpInfo.PublishedVersionId;
            _publishedVersionNumber = gxpInfo.PublishedVersion;
            _gxpInfo = gxpInfo;

            // The base constructor and the lines above have already received model, so this check
            // only guards the work that follows, such as reading model.Name.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Set before any view model is built, because the plate factories, the navigation
            // steps and the save buttons all branch on this flag.
            IsGxpPublishedMode = gxpInfo.MethodViewShouldBeGxpRestricted;

            _session = session;
            _flowPathProvider = flowPathProvider;
            InstrumentTypeSettings = instrumentTypeSettings;
            ActiveConfigurations = activeConfigurations;

            // A null system configuration throws here, before the rack and chip configuration are
            // read from it.
            SystemConfiguration = systemConfiguration ?? throw new ArgumentNullException(nameof(systemConfiguration));
            _controlSoftware = controlSoftware;
            _wellColorProvider = new MethodBuilderWellColorProvider();
            var rackDefinitions = new RackDefinitions(systemConfiguration.RackConfiguration.SupportedRackTypes);

            _immobilizationResultCalculator = new ImmobilizationResultCalculator(logHandler);
            // Two flow cells select the 8-needle family; any other count, such as one or four,
            // selects the 1-needle family.
            _instrumentTypeFamily = _flowPathProvider.FlowCells.Count() == 2 ? InstrumentTypeFamily.Solrato8Needle : InstrumentTypeFamily.Solrato1Needle;

            //Setup connection between set ligand tables and ligand runner
            _ligandTableLogicProvider = new LigandTableLogicProvider(_instrumentTypeFamily, method);

            // CurrentlyDockedChip is read at this moment and handed to the model, so the model
            // starts from the chip docked when the editor opens.
            ImmobilizationMethodModel = new ImmobilizationMethodModel(
                model,
                immobilizationChemistryConfiguration,
                method,
                systemConfiguration.ChipConfiguration.SupportedChipTypes,
                rackDefinitions,
                CurrentlyDockedChip,
                instrument,
                logHandler,
                ActiveConfigurations,
                _ligandTableLogicProvider,
                IsGxpPublishedMode,
                methodBuilderMethod);

            DisplayName = model.Name;

            _dialogService = dialogService;

            // Every editor starts Unstarted; CheckSave, CheckClose, ValidateMethodStep and
            // UpdateActiveNavigationStep branch on this state, and only a successful queue request
            // moves it to Running.
            CurrentRunState = RunState.Unstarted;

            // Both handlers are removed again in Dispose; leaving them attached would keep this
            // view model alive through the control software's events.
            _controlSoftware.Instrument.IsOnlineChanged += InstrumentOnIsOnlineChanged;
            _controlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;

            // Starts with an empty list; CompatibilityUpdated later replaces the whole list with
            // one entry per instrument type.
            InstrumentTypesCompatibilityViewModel = new InstrumentTypesCompatibilityViewModel(new List<InstrumentTypeDisplayViewModel>());
            ImmobilizationMethodModel.MethodBuilderMethod.UpdateCompatibility();

            // Needs ImmobilizationMethodModel, the flow path provider and the well color provider,
            // which are all assigned above.
            SetUpNavigationViewModel(gxpInfo, logHandler, isGxPMode);

            // In published mode the steps may open on the positioning step, so positioning, the
            // buttons and the help context are brought into line right away instead of waiting for
            // the first step change.
            if (IsGxpPublishedMode)
            {
                UpdateActiveNavigationStep();
            }
        }

        /// <summary>
        /// Refreshes and saves the current edits, checks compatibility, then copies the template
        /// and saves the copy as a new method. When the save succeeds, the editor switches its
        /// control service, template, name and Model over to the copy.
        /// </summary>
        protected override void SaveAs()
        {
            // Refresh so that we pick up all changes
            ImmobilizationMethodViewModel.PositioningSettingsViewModel.Refresh();

            // Cycle instances and positioning are rebuilt before Save so that the saved definition
            // matches what the editor currently shows.
            ImmobilizationMethodViewModel.RefreshCycleInstancesAndRunPositioning();
            ImmobilizationMethodViewModel.Save();

            // An incompatible template stops Save As after the in-place save above has already
            // run; the message from the check is shown and no copy is made.
            if (!ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.CheckAndUpdateMethodTemplateCompatibility(
                ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate, 
                ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.Method, 
                out var message))
            {
                DialogService.ShowMessageBoxInfo(message);
                return;
            }

            MethodTemplate originalMethod = ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate;
            if (originalMethod != null)
            {
                // The copy is made from the template held by the method model, so the new method
                // carries the edits saved just above.
                MethodTemplate newMethodTemplate = AssayManager.CopyMethod(originalMethod);
                IControlService savedControlService = ControlSoftware.SaveAsMethod(newMethodTemplate);
                // A null result from SaveAsMethod leaves the editor on the original template and
                // control service.
                if (savedControlService != null)
                {
                    // The old control service is disposed before the new one replaces it, so the
                    // editor holds only one open service.
                    ControlService?.Dispose();

                    ControlService = savedControlService;

                    ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate = newMethodTemplate;

                    DisplayName = newMethodTemplate.Name;
                    Model = newMethodTemplate;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one immobilization step has flow cells that are not GxP-locked.
        /// A null step list, or a list with no immobilization steps, returns false; other step
        /// kinds are skipped.
        /// </summary>
        private bool AnyUnLockedFlowCellInSteps()
        {
            if (ImmobilizationMethodModel.Method.AssaySteps != null)
            {
                foreach (AssayStep assayStep in ImmobilizationMethodModel.Method.AssaySteps)
                {
                    if (assayStep is AssayStepImmobilization assayStepMethodCommandsWithStartInfo)
                    {
                        // State if any flow cell is unlocked
                        if (!assayStepMethodCommandsWithStartInfo.IsGxPLockedFlowCells)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the navigation view model and its two steps, then the toolbar buttons. The save
        /// buttons appear only for editable methods, print and export start hidden, and the service
        /// buttons take their first visibility from ServiceModeButtonVisible.
        /// </summary>
        protected void SetUpNavigationViewModel(MethodTemplateGxpInfo gxpInfo, ILogHandler logHandler, bool isGxPMode)
        {
            // Stays empty when the family matches neither branch, which leaves the title without a
            // series suffix.
            var chipType = string.Empty;

            if (_instrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                chipType = " - 1 Series";
            }

            if (_instrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle)
            {
                chipType = " - 8 Series";
            }

            // The conditional covers only the first operand, so a published method gets the bare
            // title "Procedure" and an unpublished one gets, for example, "Immobilization - 8
            // Series".
            NavigationViewModel = new NavigationViewModel
            {
                Title = gxpInfo.IsPublishedMethod ? "Procedure" : "Immobilization" + chipType
            };

            NavigationViewModel.ActiveStepChanged += ActiveNavigationStepChangedHandler;

            // First throws if All is empty, so at least one active configuration must exist; only
            // the first configuration's factories are used.
            IViewModelFactories viewModelFactories = ActiveConfigurations.All.First().ViewModelFactories;

            // Both positioning settings view models built by the factories share this one context,
            // so they see the same positioning settings.
            var positioningViewModelContext = new PositioningViewModelContext(ImmobilizationMethodModel.MethodBuilderMethod.PositioningSettings, _dialogService);
            var newPositioningSettingsViewModel = new NewPositioningSettingsViewModel(
                ImmobilizationMethodModel.MethodBuilderMethod.PositioningSettings,
                viewModelFactories.GeneralPositioningSettingsFactory.CreateViewModel(positioningViewModelContext),
                viewModelFactories.GroupPositioningHeaderSettingsFactory.CreateViewModel(positioningViewModelContext),
                viewModelFactories.GroupPositioningSettingsFactory,
                _dialogService);

            var methodVialMetadataRetriever = new MethodVialMetadataRetriever(
                new NullControlsHandler(IsGxpPublishedMode),
                _wellColorProvider,
                IsGxpPublishedMode);
            // The drag-drop callback moves vials through the shared positioning and hotel
            // selection handlers; the GxP flag is passed in so published methods can limit edits.
            var immobilizationMethodDragDropCallback = new MethodPlateDragDropCallback(
                ImmobilizationMethodModel.Method,
                ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler,
                ImmobilizationMethodModel.MethodBuilderMethod.HotelSelectionHandler,
                IsGxpPublishedMode,
                ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles);
            // The method plate factory supports drag and drop and hotel selection, and excludes
            // the locking vial state.
            var immobilizationMethodPlateViewModelFactory = new PlateViewModelFactory(
                methodVialMetadataRetriever,
                immobilizationMethodDragDropCallback,
                ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles,
                ImmobilizationMethodModel.MethodBuilderMethod.HotelSelectionHandler,
                VialStateExclusion.ExcludeLocking,
                ExtraPlateOperations.None);

            var sampleTransferMethodVialMetadataProvider = new MethodVialMetadataRetriever(new NullControlsHandler(IsGxpPublishedMode), _wellColorProvider, IsGxpPublishedMode);
            // The sample-transfer factory has no drag and drop and no hotel selection, shows every
            // vial state, and allows rectangle selection instead.
            var sampleTransferMethodPlateViewModelFactory = new PlateViewModelFactory(
                sampleTransferMethodVialMetadataProvider,
                NoDragDropCallback.Instance,
                ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles,
                NullSelectionHandler<HotelPosition>.Instance,
                VialStateExclusion.IncludeAllStates,
                ExtraPlateOperations.RectangleSelection);

            ImmobilizationMethodViewModel = new ImmobilizationMethodViewModel(
                Model,
                true,
                ImmobilizationMethodModel,
                newPositioningSettingsViewModel,
                ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler,
                isGxPMode,
                IsGxpPublishedMode,
                _controlSoftware,
                _dialogService,
                logHandler,
                _wellColorProvider,
                _flowPathProvider,
                ActiveConfigurations,
                ImmobilizationMethodModel.MethodBuilderMethod);

            // The last argument is true when the method is not published, or when it is published
            // and some step still has unlocked flow cells; ValidateMethodStep is the step's
            // validator.
            NavigationViewModel.Steps.Add(
                new NavigationStepViewModel(
                    ImmobilizationMethodViewModel.StepName,
                    "Immobilization.Navigation.MethodDefinition",
                    ImmobilizationMethodViewModel,
                    ValidateMethodStep,
                    IsGxpPublishedMode && AnyUnLockedFlowCellInSteps() || !IsGxpPublishedMode));

            ImmobilizationPositioningViewModel = new ImmobilizationPositioningViewModel(
                ImmobilizationMethodModel,
                newPositioningSettingsViewModel,
                ActiveConfigurations,
                ImmobilizationMethodModel.AvailableRackDefinitions,
                immobilizationMethodPlateViewModelFactory,
                sampleTransferMethodPlateViewModelFactory,
                _wellColorProvider,
                ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler,
                _dialogService,
                IsGxpPublishedMode,
                isGxPMode,
                ImmobilizationMethodModel.MethodBuilderMethod);

            // The last argument here is the exact opposite of step 1's in every case. For example,
            // a published method whose flow cells are all locked gets false for step 1 and true
            // for step 2, and an unpublished method gets true and false.
            NavigationViewModel.Steps.Add(
                new NavigationStepViewModel(
                    "2. Positioning and plate layout",
                    "Immobilization.Navigation.PositioningAndPlateLayout",
                    ImmobilizationPositioningViewModel,
                    ValidateMethodStep,
                    IsGxpPublishedMode && (!AnyUnLockedFlowCellInSteps())));

            // The start button runs AddToRunQueueCommand, whose enabled state comes from
            // CheckAddToRunQueue; users without run permission never see the button.
            NavigationViewModel.StartButtonText = "Send to queue";
            NavigationViewModel.StartButtonCommand = AddToRunQueueCommand;
            NavigationViewModel.ShowStartButton = gxpInfo.UserCanRunFromMethod;
            // Only a first tooltip; CheckAddToRunQueue rewrites it each time the command's state
            // is re-evaluated.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                ? "Cannot send to queue while an interactive run is ongoing" : "Add method to Activity queue";

            // GxP-restricted views get no Save or Save As button, so the toolbar offers no way to
            // change a published method.
            if (!gxpInfo.MethodViewShouldBeGxpRestricted)
            {
                NavigationViewModel.ToolBarItemsFirstGroup.Add(
                    new NavigationToolBarButtonViewModel(
                        "Save immobilization",
                        "Save immobilization",
                        Level2NavigationActionButtonType.Save,
                        SaveCommand));

                NavigationViewModel.ToolBarItemsFirstGroup.Add(
                    new NavigationToolBarButtonViewModel(
                        "Save as new immobilization",
                        "Save as new immobilization",
                        Level2NavigationActionButtonType.SaveAs,
                        SaveAsCommand));
            }

            // Add print and export to text options
            // Visibility must be false, otherwise it is initialized as if visible
            _printButtonViewModel = new NavigationToolBarButtonViewModel(
                "Print",
                "Print current workspace",
                Level2NavigationActionButtonType.Print,
                PrintCommand)
            {
                IsVisible = false
            };
            NavigationViewModel.ToolBarItemsSecondGroup.Add(_printButtonViewModel);

            // Visibility must be false, otherwise it is initialized as if visible
            _exportPositionsViewModel = new NavigationToolBarButtonViewModel(
                "Export positions",
                "Export positions to text file",
                Level2NavigationActionButtonType.ExportPositions,
                ExportPositionsCommand)
            {
                IsVisible = false
            };
            NavigationViewModel.ToolBarItemsSecondGroup.Add(_exportPositionsViewModel);

            // The named visibility flag is set here for the first time, which already lets Service
            // mode show the button on step 1; UpdateServiceButtonsVisibility later narrows it to
            // the positioning step.
            _prerunButtonViewModel = new NavigationToolBarButtonViewModel(
                "Prerun",
                "Prerun method",
                "Prerun",
                Level2NavigationActionButtonType.Prerun,
                PrerunCommand,
                isServiceButton: true)
            {
                IsVisible = ServiceModeButtonVisible
            };
            NavigationViewModel.ToolBarServiceItems.Add(_prerunButtonViewModel);

            _viewMdlButtonViewModel = new NavigationToolBarButtonViewModel(
                "View MDL",
                "View MDL",
                "ViewMdl",
                Level2NavigationActionButtonType.ViewMdl,
                ShowMdlCommand,
                isServiceButton: true)
            {
                IsVisible = ServiceModeButtonVisible
            };
            NavigationViewModel.ToolBarServiceItems.Add(_viewMdlButtonViewModel);

            // Every positioning run, successful or not, re-evaluates whether the start button may
            // be enabled, because CheckAddToRunQueue reads LastPositioningSuccessful.
            ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler.PositioningUpdated += OnPositioningUpdated;
        }

        private void OnPositioningUpdated(object sender, EventArgs e)
        {
            AddToRunQueueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Service level shows the buttons on any step; Internal level shows them only on the
        /// positioning step.
        /// </summary>
        private bool ServiceModeButtonVisible => (SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel && _controlSoftware.ServiceMode == ServiceModeLevel.Internal)|| _controlSoftware.ServiceMode == ServiceModeLevel.Service;

        /// <summary>
        /// Gets or sets the immobilization method model.
        /// </summary>
        /// <value>The immobilization method model.</value>
        public ImmobilizationMethodModel ImmobilizationMethodModel { get; set; }

        public ImmobilizationPositioningViewModel ImmobilizationPositioningViewModel { get; set; }

        /// <summary>
        /// Runs the method builder's incompatibility repair once, when the editor first opens, and
        /// shows its info text only when that text is not blank.
        /// </summary>
        public override void InitialOpening()
        {
            string updateInfo = ImmobilizationMethodModel.MethodBuilderMethod.FixMethodIncompatibilitiesAndCompileInfoMessages();

            if (!string.IsNullOrWhiteSpace(updateInfo))
            {
                _dialogService.ShowMessageBoxInfo(updateInfo);
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c>
        ///     to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless, while the base Dispose still runs on
            // each call.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (NavigationViewModel != null)
                    {
                        // The handler is detached before the navigation view model is disposed, so
                        // disposing it cannot call back into this instance.
                        NavigationViewModel.ActiveStepChanged -= ActiveNavigationStepChangedHandler;
                        NavigationViewModel.Dispose();
                        NavigationViewModel = null;
                    }

                    if (ImmobilizationMethodViewModel != null)
                    {
                        ImmobilizationMethodViewModel.Dispose();
                        ImmobilizationMethodViewModel = null;
                    }

                    if (_controlSoftware != null)
                    {
                        _controlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;

                        // The instrument may already be gone, so the IsOnlineChanged handler is
                        // removed only when one is still present.
                        if (_controlSoftware.Instrument != null)
                        {
                            _controlSoftware.Instrument.IsOnlineChanged -= InstrumentOnIsOnlineChanged;
                        }

                        _controlSoftware = null;
                    }

                    _printButtonViewModel = null;
                    _prerunButtonViewModel = null;
                    _viewMdlButtonViewModel = null;

                    // This line uses ImmobilizationMethodModel without a null check, so the method
                    // model must still be set when Dispose runs.
                    ImmobilizationMethodModel.MethodBuilderMethod?.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Method To Policy validation
        /// <summary>
        /// Gets a value indicating whether the input validation error.
        /// Check if all required inputs are set to validate.
        /// </summary>
        /// <value><c>true</c> if [input validation error]; otherwise, <c>false</c>.</value>
        private bool InputValidationError
        {
            // Only cycle items in step 1's queue are checked; the first one with an error returns
            // true, and an empty queue returns false.
            get
            {
                foreach (var stepQueueViewModel in ImmobilizationMethodViewModel.StepQueueViewModel.StepQueueItems)
                {
                    if (stepQueueViewModel.Content is CycleViewModel bufferViewModel)
                    {
                        if (bufferViewModel.HasError)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method error.
        /// Check if the Method has some Method errors
        /// </summary>
        /// <value><c>true</c> if [method error]; otherwise, <c>false</c>.</value>
        private MethodValidationResult MethodError => ImmobilizationMethodModel.Method.Validate();
        #endregion

        /// <summary>
        /// Gets or sets the instrument types settings.
        /// </summary>
        /// <value>
        /// The instrument types setting.
        /// </value>
        public IInstrumentTypeSettings InstrumentTypeSettings { get; }

        /// <summary>
        /// Gets the active configurations.
        /// </summary>
        protected ActiveConfigurations ActiveConfigurations { get; }

        /// <summary>
        /// Gets the system configuration.
        /// </summary>
        public FullSystemConfiguration SystemConfiguration { get; }

        /// <summary>
        /// Gets or sets the instrument types compatibility view model.
        /// </summary>
        public InstrumentTypesCompatibilityViewModel InstrumentTypesCompatibilityViewModel { get; set; }

        #region Method To Queue Validation methods
        /// <summary>
        /// Opens the check method run dialog.
        /// </summary>
        /// <returns>Value indicating whether the method was ok to run or not</returns>
        private bool ValidateMethodReadyForRun()
        {
            // Checks run from cheapest to most external: inputs, method rules, positioning, plate
            // ids, connection, docked chip, chip type, chip reuse. The first failure shows its
            // message and returns false.
            if (InputValidationError)
            {
                _dialogService.ShowMessageBoxInfo("At least one needed value is missing or incorrect. Unable to continue.");
                return false;
            }

            MethodValidationResult result = MethodError;
            if (!result.MethodOk)
            {
                _dialogService.ShowMessageBoxInfo(result.ErrorText);
                return false;
            }

            // A failed positioning run returns false here without any message of its own.
            if (!ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler.RunPositioning())
            {
                return false;
            }

            // Read after RunPositioning, so it reflects the plate ids of the positioning just
            // done.
            if (ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler.PlateNameError)
            {
                _dialogService.ShowMessageBoxError("Plate ids cannot be empty or the same as any other plate id.");
                return false;
            }

            if (!ControlSoftware.IsOnline)
            {
                _dialogService.ShowMessageBoxInfo("Instrument connection must exist before method can be sent to queue." + Environment.NewLine + "Please connect to an instrument and try again.");
                return false;
            }

            // A missing chip is reported before the type comparison, which would otherwise compare
            // against no chip.
            if (ControlSoftware.Instrument.CurrentChip == null)
            {
                _dialogService.ShowMessageBoxInfo("A chip of type " + CurrentlySelectedChip + " must be docked." + Environment.NewLine + "Please dock the correct chip type and try again.");
                return false;
            }

            if (!IsSelectedChipValid)
            {
                string message = "The selected chip type " + CurrentlySelectedChip +
                                 " is different from the docked chip type " + CurrentlyDockedChip + "." + Environment.NewLine +
                                 "Please dock the correct chip type and try again.";

                _dialogService.ShowMessageBoxInfo(message);
                return false;
            }

            // Asked only when no run is attached to this editor. Cancel is the default button, so
            // only an explicit "Send to queue" returns true.
            if (CurrentRun == null && IsSpotReused())
            {
                // Avoid scenario where user accidentally uses up his/her last good chip.
                string requestSendMethodToQueueWhenChipIsInUse = "The current immobilization will overwrite the existing chip." + Environment.NewLine +
                                                                "Do you really want to send to queue?";

                bool isUserPresedYes = _dialogService.ShowMessageBox(requestSendMethodToQueueWhenChipIsInUse,
                    new[]
                    {
                        new DialogCommandButtonViewModel("_Send to queue", DialogResponse.Ok, false, false),
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, true), // DefaultButton
                    },
                    DialogImage.Warning) == DialogResponse.Ok;
                return isUserPresedYes;
            }

            return true;
        }

        /// <summary>
        /// Leaving step 1 for the positioning step of an unstarted run succeeds only when
        /// MergeCyclesIfPossible succeeds. Any other move, or any move once the run state is not
        /// Unstarted, is allowed.
        /// </summary>
        private bool ValidateMethodStep(NavigationStepViewModel toStep)
        {
            if (toStep.StepViewModel.GetType() == typeof(ImmobilizationPositioningViewModel) && CurrentRunState == RunState.Unstarted)
            {
                return ImmobilizationMethodViewModel.MergeCyclesIfPossible();
            }

            return true;
        }
        #endregion

        #region Implementation of CheckSave and CheckClose
        /// <summary>
        /// Checks whether the Save operation for this model is allowed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the Save operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckSave()
        {
            // Models that are not method templates can always be saved; for templates, a running
            // or ready run blocks saving, and otherwise the GxP edit permission decides.
            if (!Model.IsOfType(typeof(MethodTemplate)))
            {
                return true;
            }

            if (CurrentRunState == RunState.Running || CurrentRunState == RunState.Ready)
            {
                return false;
            }

            return _gxpInfo.UserCanEditAndSaveMethod;
        }

        /// <summary>
        /// Checks whether the closed operation for this model is allowed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the Close operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckClose()
        {
            if (!Model.IsOfType(typeof(MethodTemplate)))
            {
                return true;
            }

            // Only a running state blocks closing; Ready and Unstarted editors may close.
            bool enabled = CurrentRunState != RunState.Running;

            return enabled;
        }

        public override bool QueryClosing()
        {
            // Users who cannot edit and save close without the base query; for the others, the
            // base query decides.
            return !_gxpInfo.UserCanEditAndSaveMethod || base.QueryClosing();
        }

        #endregion

        #region Navigation Step Changed Handling

        private void ActiveNavigationStepChangedHandler(object sender, EventArgs e)
        {
            UpdateActiveNavigationStep();
        }

        /// <summary>
        /// Called on every step change and from the constructor in published mode. The step's type
        /// picks whether positioning runs; button visibility, help context and command states are
        /// refreshed either way.
        /// </summary>
        private void UpdateActiveNavigationStep()
        {
            if (SelectedNavigationStepViewModel == null)
            {
                return;
            }

            // Positioning is enabled only here, after cycle instances and positioning settings are
            // refreshed, so RunPositioning works on current data; the estimates need that
            // positioning result.
            if (SelectedNavigationStepViewModel.GetType() == typeof(ImmobilizationPositioningViewModel) && CurrentRunState == RunState.Unstarted)
            {
                ImmobilizationMethodModel.RefreshCycleInstances();
                ImmobilizationMethodViewModel.PositioningSettingsViewModel.Refresh();

                PositioningHandler positioningHandler = ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler;
                positioningHandler.EnablePositioning();

                positioningHandler.RunPositioning();
                UpdateTimeAndBufferEstimates();
            }
            else
            {
                // Off any other step, or once a run has started, positioning is switched off so
                // edits do not trigger repositioning.
                ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler.DisablePositioning();
            }

            // Print and export are shown only on the positioning step; their commands check the
            // same condition through CheckPrint and CheckExportPositions.
            _printButtonViewModel.IsVisible = SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel;
            _exportPositionsViewModel.IsVisible = SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel;
            _viewMdlButtonViewModel.IsVisible = SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel && IsServiceMode;
            // Sets the View MDL visibility again to the same step-and-service-mode condition as
            // the line above and also updates Prerun.
            UpdateServiceButtonsVisibility();
            UpdateHelpContext();
            RaisePropertyChanged(() => SelectedNavigationStepViewModel);

            // The queue, print and export commands all depend on the active step, so each of them
            // re-evaluates after a change.
            AddToRunQueueCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
            ExportPositionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Preruns the MDL code to fill the buffer, runtime and water estimates on the positioning
        /// step. Any exception resets all three to zero instead of stopping the step change.
        /// </summary>
        private void UpdateTimeAndBufferEstimates()
        {
            try
            {
                MdlMethodData mdlMethodData = PrerunMdl(GetMdlCodeFromMethod, ActiveConfigurations);
                ImmobilizationPositioningViewModel.UpdateEstimations(
                    mdlMethodData.EstimatedBufferConsumption,
                    mdlMethodData.EstimatedRuntime,
                    mdlMethodData.EstimatedWaterConsumption);
            }
            catch (Exception)
            {
                // Preruns method step might not have been done yet - or last time something was changed
                ImmobilizationPositioningViewModel.UpdateEstimations(0, TimeSpan.Zero, 0);
            }
        }
        #endregion

        /// <summary>
        /// The queue command's state depends on IsOnline, so it is re-evaluated on each connect or
        /// disconnect.
        /// </summary>
        private void InstrumentOnIsOnlineChanged(object sender, EventArgs eventArgs)
        {
            AddToRunQueueCommand.RaiseCanExecuteChanged();
        }

        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            UpdateServiceButtonsVisibility();
        }

        /// <summary>
        /// Both service buttons need the positioning step and Internal or Service level; a
        /// service-mode change on step 1 therefore hides them.
        /// </summary>
        private void UpdateServiceButtonsVisibility()
        {
            bool visible = SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel && IsServiceMode;
            _prerunButtonViewModel.IsVisible = visible;
            _viewMdlButtonViewModel.IsVisible = visible;
        }

        #region Implementation of Command Strategy

        /// <summary>
        /// Checks whether the pre-run operation for this model is allowed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the pre-run operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckPrerun()
        {
            return true;
        }

        /// <summary>
        /// Prereuns this instance.
        /// </summary>
        protected override void Prerun()
        {
            // The true argument is not the false that AddToRunQueue passes for the same prerun.
            PrerunMethod(true, ActiveConfigurations);
        }

        /// <summary>
        /// Checks whether the mdl operation for this model is allowed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the mdl operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckShowMdl()
        {
            return true;
        }

        /// <summary>
        /// Shows the MDL.
        /// </summary>
        protected override void ShowMdl()
        {
            // The dialog gets the MDL text generated from the method at the moment it opens.
            _dialogService.ShowModalDialog(new ShowMdlDialogViewModel("MDL Code", GetMdlCodeFromMethod));
        }

        /// <summary>
        /// Checks whether the add to run queue operation for this model is allowed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the add to run queue operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckAddToRunQueue()
        {
            // Each failing branch writes its reason into the start button tooltip before returning
            // false, so the disabled button explains itself. Queueing is never allowed from step
            // 1.
            if (!_controlSoftware.IsOnline)
            {
                NavigationViewModel.StartButtonTooltip = "No instrument connection";
                return false;
            }

            if (SelectedNavigationStepViewModel is ImmobilizationMethodViewModel)
            {
                NavigationViewModel.StartButtonTooltip = "Method cannot be added to queue from this step";
                return false;
            }

            // Compatibility is checked only when an instrument type is known; with no current
            // instrument, the check is skipped.
            InstrumentType? instrumentType = _controlSoftware?.Instrument?.CurrentInstrument?.Type;
            if (instrumentType != null && !ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.SupportedInstrumentTypes.Contains(instrumentType.Value))
            {
                var message = "Method not compatible with connected instrument";
                // The tooltip lists the errors for the connected type on separate lines, for
                // example "Method not compatible with connected instrument", then "<type> does not
                // support:", then one error per line.
                InstrumentTypeCompatibility incompatibleInstrumentType = ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.CurrentCompatibilities
                    .FirstOrDefault(compability => compability.InstrumentType == instrumentType);
                if (incompatibleInstrumentType != null)
                {
                    message += Environment.NewLine + instrumentType.Value.ToDisplayString() + " does not support:";
                    foreach (var error in incompatibleInstrumentType.Errors)
                    {
                        message += Environment.NewLine + error;
                    }
                }

                NavigationViewModel.StartButtonTooltip = message;
                return false;
            }

            if (!ImmobilizationMethodModel.MethodBuilderMethod.PositioningHandler.LastPositioningSuccessful)
            {
                NavigationViewModel.StartButtonTooltip = "Failed to position all solutions";
                return false;
            }

            // The predicate accepts every key, so a validation error on any parameter disables
            // queueing.
            if (ImmobilizationMethodModel.MethodBuilderMethod.ParameterModel.GetValidationErrors(key => true).Any())
            {
                NavigationViewModel.StartButtonTooltip = "Missing or invalid input in step 1";
                return false;
            }

            // Set before the interactive-run check so the tooltip stays accurate whether the
            // method passes or fails that last check.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                ? "Cannot send to queue while an interactive run is ongoing"
                : "Add method to Activity queue";

            if (_controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the Print operation for this model is allowed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the Print operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckPrint()
        {
            return SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel;
        }

        /// <summary>
        /// Prints the assays selected.
        /// </summary>
        protected override void Print()
        {
            // The step is checked again here, so printing from any other step does nothing even if
            // the command fires.
            if (!(SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel immobilizationPositioningViewModel))
            {
                return;
            }

            PrintFactory.Print(immobilizationPositioningViewModel, this.DisplayName, false);
        }

        /// <summary>
        /// Checks whether the export positions operation for this model is allowed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the positions operation for this model is allowed; otherwise <c>false</c>.
        /// </returns>
        protected override bool CheckExportPositions()
        {
            return SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel;
        }

        /// <summary>
        /// Exports the positions selected.
        /// </summary>
        protected override void ExportPositions()
        {
            if (!(SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel immobilizationPositioningViewModel))
            {
                return;
            }

            // Exports the hotel view model of the positioning step to a text file picked through
            // the dialog service.
            Solrato.Platform20.Common.Export.PositionExport.ExportToTextFile(
                _dialogService, immobilizationPositioningViewModel?.HotelViewModel);
        }

        /// <summary>
        /// Add to Run Queue
        /// </summary>
        protected override void AddToRunQueue()
        {
            // The prerun runs only after validation passes, because && stops at the first false.
            if (ValidateMethodReadyForRun() && PrerunMethod(false, ActiveConfigurations))
            {
                // Read before the Model fields are overwritten below, so it records whether the
                // user's edits were saved.
                bool methodSaved = !MethodHasChanges();

                if (IsGxpPublishedMode)
                {
                    // First, get the current state of the publish method version, given its version number and publish method id.
                    // Second, we must run the command to get the current publish method version active state.In order to do that
                    // we need to get the assay method model list that will be used to add it into the method.
                    using (var readerService = new PublishedProcedureService(_session.Database.ConnectionString))
                    using (var stateService = new PublishedProcedureVersionStatusService(_session.Database.ConnectionString, _session.User.Username))
                    {
                        // Without a published version id, the id lookup is skipped and null flows
                        // into the inactive branch below.
                        var publishedProcedureId =
                            _publishedVersionId.HasValue ?
                                readerService.GetPublishedProcedureId(_publishedVersionId.Value, _publishedVersionNumber) :
                                null;

                        // Queueing is blocked when no procedure id is found or the active version
                        // differs; for example, editing version 3 while version 4 is active stops
                        // here.
                        if (!publishedProcedureId.HasValue ||
                            readerService.GetActivePublishedVersion(publishedProcedureId.Value)?.VersionNumber != _publishedVersionNumber)
                        {
                            using (var controlService = new ControlService(_session.Database.ConnectionString))
                            {
                                string publishedProcedureName = _publishedVersionId.HasValue ? controlService.GetPublishedProcedureName(_publishedVersionId.Value) : null;
                                _dialogService.ShowMessageBoxInfo(
                                    "The regulated procedure " +
                                    publishedProcedureName + " [" +
                                    _publishedVersionNumber.ToString(CultureInfo.CurrentCulture) + "]" + Environment.NewLine +
                                    "is not allowed to queue since it is not active.");
                                return;
                            }
                        }
                    }
                }

                // The compatibility check is repeated just before queueing, and an incompatible
                // template stops the send with the handler's message.
                if (!this.ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.CheckAndUpdateMethodTemplateCompatibility(
                    this.ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate, this.ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.Method, out var message))
                {
                    _dialogService.ShowMessageBoxInfo(message);
                    return;
                }

                // Model gets the current name, description and persisted definition with its
                // format version, so the queued run carries the edited method even when it was not
                // saved.
                Model.Name = ImmobilizationMethodModel.MethodTemplate.Name;
                Model.Description = ImmobilizationMethodModel.MethodTemplate.Description;
                Model.Definition = Solrato.Platform20.Common.MethodBuilderModel.Models.PersistHandler.Persist(this.ImmobilizationMethodViewModel.ImmobilizationMethodModel.Method);
                Model.DefinitionVersion = Solrato.Platform20.Common.MethodBuilderModel.Models.PersistHandler.PersistFormatVersion;

                string mdlCode = this.GetMdlCodeFromMethod;

                // Published runs are labelled "Regulated run"; the required chip type comes from
                // the selected chip, and the published id and number let the run be tied to its
                // version.
                var runMethodParameters = new QueueRunMethodParameters(
                    MethodRunType.Immobilization,
                    ImmobilizationMethodModel.Method,
                    IsGxpPublishedMode ? "Regulated run" : "Immobilization run",
                    false,
                    mdlCode,
                    Model)
                {
                    Processor = _immobilizationResultCalculator,
                    RequiredChipType = ImmobilizationMethodModel.SelectedChip.Id,
                    IsMethodSaved = methodSaved,
                    PublishedVersionId = _publishedVersionId,
                    PublishedVersionNumber = _publishedVersionNumber
                };

                InstrumentActivityRequestResult result = ControlSoftware.AddMethodRunToQueue(runMethodParameters);
                // On success the editor marks the run as running, raises its started event and
                // closes itself.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
                {
                    CurrentRunState = RunState.Running;
                    OnRaiseStartedEvent();
                    Close();
                }

                // Error results show their text; other result types do nothing and leave the
                // editor open.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    _dialogService.ShowMessageBoxError(result.ErrorText);
                }
            }
        }
        #endregion // Command-strategy

        #region Help Topic
        /// <summary>
        /// Finds the help topic.
        /// </summary>
        /// <returns>
        /// The help topic, corresponding to the current instance.
        /// </returns>
        public HelpPages FindHelpTopic()
        {
            // Only the positioning step has its own topic; every other step maps to the method
            // definition page.
            if (SelectedNavigationStepViewModel is ImmobilizationPositioningViewModel)
            {
                return HelpPages.ImmobilizationPositioning;
            }

            return HelpPages.ImmobilizationMethodDef;
        }

        private void UpdateHelpContext()
        {
            // Any supported instrument type that belongs to series 1 selects the series 1 help;
            // otherwise series 8 is used.
            var seriesType = Model.SupportedInstrumentTypes.Any(i => i.InstrumentType.IsSeries1InstrumentType())
                ? HelpInstrumentSeriesTypes.Series1
                : HelpInstrumentSeriesTypes.Series8;

            if (_help != null)
            {
                // The topic is passed as a delegate, so help lookups read the active step at the
                // time of the request, not when this context is set.
                _help.CurrentContext = new ControlHelpMethodContext(() => FindHelpTopic(), seriesType);
            }
        }
        #endregion

        /// <summary>
        /// Called back by the method builder through the callback interface. It replaces the whole
        /// display list with one entry per current compatibility, carrying that entry's errors.
        /// </summary>
        public void CompatibilityUpdated()
        {
            var displayModels = new List<InstrumentTypeDisplayViewModel>();
            foreach (var compatibility in ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.CurrentCompatibilities)
            {
                displayModels.Add(new InstrumentTypeDisplayViewModel(compatibility.InstrumentType.ToDisplayString()) { Errors = compatibility.Errors });
            }

            InstrumentTypesCompatibilityViewModel.InstrumentTypeDisplayViewModels = displayModels;
        }
    }
}
