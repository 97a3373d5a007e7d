/*
 * Runs the four-step method editor for one method template and its in-memory Method, and sends the
 * finished method to the instrument activity queue. The steps are method definition, variables and
 * positioning, cycle overview and plate layout. The constructor wraps the Method in a
 * MethodBuilderMethod and takes its positioning handler. It then builds the navigation steps and
 * toolbar buttons and subscribes to instrument and positioning events; Dispose removes those
 * subscriptions and disposes the step view models. Each change of step turns positioning on or off
 * and refreshes the new step; for the cycle overview and plate layout it also preruns generated
 * MDL to show estimates. ShownItem swaps the whole view to an import or epitope binning screen and
 * back. Save, save as, convert and queueing first persist the Method into a template definition,
 * and all but convert pass a compatibility check before acting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Clipboard;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Resources.Components.NavigationView;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Common.Dialogs;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
using Solrato.Platform20.Control.MethodBuilderPresentation.Gxp;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using ExternalDataImportModel = Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport.ExternalDataImportModel;
using InstrumentType = Solrato.Platform20.DAL.Entity.Models.InstrumentType;
using RackType = Solrato.Platform20.Common.Positioning.RackPositions.RackType;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class MethodBuilderMainViewModel : FolderItemNavigationFlowViewModelBase<MethodTemplate>, IExternalDataImportNavigation, IDataImport, IMethodBuilderMethodCallBack
    {
        /// <summary>
        /// Adapts IControlSoftware to IChipProvider for the epitope binning setup. Both properties
        /// read the software's values on every access, so they follow chip changes without caching
        /// anything.
        /// </summary>
        private class ControlSoftwareChipProviderAdapter : IChipProvider
        {
            public ControlSoftwareChipProviderAdapter(IControlSoftware software)
            {
                Software = software;
            }

            private IControlSoftware Software { get; }

            public ChipState ChipState => Software.ChipState;

            public Chip CurrentChip => Software.CurrentChip;
        }

        /// <summary>
        /// Cycle overview step, kept in a field so its estimated runtime can be set after each step
        /// change. Dispose sets it to null.
        /// </summary>
        private CycleRunListViewModel              _cycleRunListStep;
        /// <summary>
        /// Replaced by the service returned from SaveAsMethod, and the old one is disposed at that
        /// point. Dispose also disposes it.
        /// </summary>
        private IControlService                    _controlService;
        private readonly IDialogService            _dialogService;
        private readonly ILogger                   _logger;
        private readonly RackDefinitions           _rackDefinitions;
        private readonly IHelpManager              _help;
        /// <summary>
        /// Identifies the published procedure version. Together with _publishedVersionNumber it is
        /// checked in AddToRunQueue and is copied into the queue parameters.
        /// </summary>
        private readonly Guid?                     _publishedVersionId;
        private readonly int                       _publishedVersionNumber;
        private readonly IPositioningHandler       _positioningHandler;
        private readonly MethodTemplateGxpInfo     _gxpInfo;
        /// <summary>
        /// Not readonly because Dispose sets it to null after removing the event handlers.
        /// </summary>
        private          IControlSoftware          _controlSoftware;
        private          bool                      _disposed;
        /// <summary>
        /// Holds this view model, an ExternalDataImportViewModel or an
        /// EpitopeBinningSetupViewModel. FindHelpTopic checks it before the navigation step.
        /// </summary>
        private          object                    _shownItem;
        /// <summary>
        /// Toolbar buttons whose IsVisible depends on the active step. They are created in
        /// SetupNavigationViewModel and updated on every step change.
        /// </summary>
        private          NavigationToolBarButtonViewModel _printButtonViewModel;
        /// <summary>
        /// Stays null when the view is GxP restricted, because the convert button is then never
        /// created.
        /// </summary>
        private          NavigationToolBarButtonViewModel _convertButtonViewModel;
        private          NavigationToolBarButtonViewModel _preRunButtonViewModel;
        private          NavigationToolBarButtonViewModel  _exportPositionsViewModel;
        private readonly SolratoSessionInfo                _session;
        private readonly AssayManager                      _assayManager;
        private readonly FlowPathProvider                  _flowPathProvider;
        private          string                       _automationId;

        public PositioningSettingsViewModel PositioningSettingsViewModel { get; }
        public ActiveConfigurations ActiveConfigurations { get; }
        public string               AutomationId
        {
            get => _automationId;
            set
            {
                _automationId = value;
                RaisePropertyChanged(() => AutomationId);
            }
        }

        public MethodViewModel MethodDefinition { get; set; }
        public MethodTemplate  MethodTemplate   { get; private set; }
        private ModularizationFactory ModularizationFactory { get; }
        public bool                   IsGxpPublishedMode { get; }

        public Method Method { get; private set; }

        public NavigationViewModel NavigationViewModel { get; private set; }

        private EnterVariablesViewModel EnterVariablesViewModel { get; set; }

        private PlateLayoutViewModel _plateLayoutViewModel;

        /// <summary>
        /// True only for the Internal and Service levels. This gates the Prerun and View MDL
        /// buttons.
        /// </summary>
        private bool IsServiceMode => _controlSoftware.ServiceMode == ServiceModeLevel.Internal
                                   || _controlSoftware.ServiceMode == ServiceModeLevel.Service;

        /// <summary>
        /// Becomes null once Dispose has cleared NavigationViewModel.
        /// </summary>
        public object SelectedStepViewModel => NavigationViewModel?.ActiveStep.StepViewModel;

        public object ShownItem
        {
            get => _shownItem;
            private set
            {
                // ReSharper disable once ExplicitCallerInfoArgument
                SetAndRaise(value, () => ShownItem, ref _shownItem);
                // Each change of the shown item refreshes the help context, so help follows
                // overlays such as the data import screen.
                UpdateHelpContext();
            }
        }

        /// <summary>
        /// After disposal it reports no errors, because the method model it would query has been
        /// disposed. Otherwise base errors win. After that, any parameter validation error counts,
        /// since the predicate accepts every key.
        /// </summary>
        public override bool HasErrors
        {
            get
            {
                if (_disposed)
                {
                    return false;
                }

                if (base.HasErrors)
                {
                    return true;
                }

                return MethodBuilderMethodModel.ParameterModel.GetValidationErrors(_ => true).Any();
            }
        }

        /// <summary>
        /// Calls Method.Validate afresh on every read; the result is not stored.
        /// </summary>
        public MethodValidationResult MethodError => Method.Validate();

        public IMdlGenerator MdlGenerator { get; }

        private NavigationToolBarButtonViewModel _viewMdlButtonViewModel;

        private InstrumentTypeFamily _instrumentTypeFamily;

        /// <summary>
        /// A new command is built on each read. The MDL text is generated only when the command
        /// executes, so it reflects the Method at that moment.
        /// </summary>
        public ICommand ViewMdlCommand =>
            new DelegateCommand(() =>
                _dialogService.ShowModalDialog(new ShowMdlDialogViewModel(Resources.CycleRunlistViewModel_MDL_code, MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode))));

        public MethodBuilderMethod MethodBuilderMethodModel { get; }

        /// <summary>
        /// The order of assignments matters. MethodBuilderMethodModel must exist before its
        /// positioning handler is taken. Positioning stays disabled while the steps are built.
        /// MethodTemplate must be set before ShownItem, because the ShownItem setter updates the
        /// help context from it.
        /// </summary>
        public MethodBuilderMainViewModel(MethodTemplate model, Method methodModel, IControlService controlService, IDialogService dialogService, IMainNavigationControl mainNavigationControl, IHelpManager help, ModularizationFactory modularizationFactory, bool isGxPMode, MethodTemplateGxpInfo gxpInfo, IControlSoftware controlSoftware, SolratoSessionInfo session, AssayManager assayManager, ActiveConfigurations activeConfigurations, FlowPathProvider flowPathProvider, MethodFamilyConverter methodFamilyConverter)
            : base(model, mainNavigationControl)
        {
            // This view model is passed as the IMethodBuilderMethodCallBack, so compatibility
            // changes reach CompatibilityUpdated.
            MethodBuilderMethodModel =new MethodBuilderMethod(methodModel, activeConfigurations, dialogService, gxpInfo.MethodViewShouldBeGxpRestricted, methodFamilyConverter, this);
            _controlService  = controlService;
            _dialogService = dialogService;
            _logger = LogManager.GetLogger(this);
            _controlSoftware       = controlSoftware;
            _rackDefinitions = activeConfigurations.ValidRackDefinitions;
            _flowPathProvider = flowPathProvider;
            // Picks the configuration that matches the connected instrument's type. With no
            // instrument or no match it falls back to the first included configuration, and First
            // throws if none is included. Its MDL generator is used for every MDL this view
            // creates.
            MethodBuilderConfiguration instrumentType = activeConfigurations.Included.FirstOrDefault(c => c.SystemConfiguration.InstrumentTypeEnum == controlSoftware?.Instrument?.CurrentInstrument?.Type) ??
                                                            activeConfigurations.Included.First();
            MdlGenerator = instrumentType.MethodBuilderInstrumentConfiguration.MethodMdlGenerator;
            _positioningHandler    = MethodBuilderMethodModel.PositioningHandler;
            // Keeps positioning from running while the hotel and step view models are set up.
            // OnActiveNavigationStepChangedHandler enables it again for every step except the
            // method definition.
            _positioningHandler.DisablePositioning();
            ActiveConfigurations = activeConfigurations;
            _help               = help;
            _publishedVersionId = gxpInfo.PublishedVersionId;
            _publishedVersionNumber = gxpInfo.PublishedVersion;
            _gxpInfo            = gxpInfo;
            _session               = session;
            _assayManager          = assayManager;
            MethodTemplate   = model;
            ModularizationFactory        = modularizationFactory;
            IsGxpPublishedMode      = gxpInfo.MethodViewShouldBeGxpRestricted;
            Method                  = methodModel;

            // Builds the method's hotel from the valid rack definitions before any view model
            // reads Method.Hotel.
            Method?.CreateHotel(_rackDefinitions);
            // More than one channel selection marks the method as 8-needle, so zero or one
            // selection gives the 1-needle family. This choice feeds the title and the
            // single-needle flag of the method view.
            _instrumentTypeFamily = Method.ChannelSelections.Count > 1 ? InstrumentTypeFamily.Solrato8Needle : InstrumentTypeFamily.Solrato1Needle;
            if (model != null)
            {                
                DisplayName           = model.Name;                
            }

            PositioningSettingsViewModel = new PositioningSettingsViewModel(Method, _positioningHandler, IsGxpPublishedMode, isGxPMode);

            // Both handlers are removed in Dispose, so the control software stops holding a
            // reference to this view model.
            _controlSoftware.Instrument.IsOnlineChanged += InstrumentOnIsOnlineChanged;
            _controlSoftware.ServiceModeChanged         += ControlSoftwareOnServiceModeChanged;

            ShownItem                        = this;
            // CompatibilityUpdated assigns into this view model, so it is created with an empty
            // list before compatibility is first computed.
            InstrumentTypesCompatibilityViewModel = new InstrumentTypesCompatibilityViewModel(new List<InstrumentTypeDisplayViewModel>());
            MethodBuilderMethodModel.UpdateCompatibility();            

            // Each positioning run re-evaluates whether Send to queue can execute.
            _positioningHandler.PositioningUpdated += OnRepositioning;

            SetupNavigationViewModel(PositioningSettingsViewModel, isGxPMode, gxpInfo);
            // When model is null this is just "MethodBuilder.Main." with nothing appended.
            AutomationId = "MethodBuilder.Main." + model?.Name;
        }

        /// <summary>
        /// Builds the four navigation steps in a fixed order and then the toolbar buttons. It ends
        /// by applying the active step's state once, so button visibility is right from the start.
        /// It needs Method, ActiveConfigurations and ModularizationFactory to be set already.
        /// </summary>
        protected void SetupNavigationViewModel(PositioningSettingsViewModel positioningSettingsViewModel, bool isGxPMode, MethodTemplateGxpInfo gxpInfo)
        {
            // A GxP restricted view disables step 1 when channels are locked and gets no Save,
            // Save as or Convert button.
            bool isInInCompatibleReadOnlyMode = gxpInfo.MethodViewShouldBeGxpRestricted;
            string methodFamilyText = "";
            if (_instrumentTypeFamily is  InstrumentTypeFamily.Solrato1Needle)
            {
                methodFamilyText = " - 1 Series"; 
            }
            if (_instrumentTypeFamily is  InstrumentTypeFamily.Solrato8Needle)
            {
                methodFamilyText = " - 8 Series"; 
            }
            // The conditional operator binds more loosely than the concatenation. A published
            // method therefore shows just "Procedure", while any other shows, for example, "Method
            // Builder - 8 Series".
            NavigationViewModel = new NavigationViewModel()
            {
                Title = gxpInfo.IsPublishedMethod ? "Procedure" : "Method Builder" + methodFamilyText
            };
            NavigationViewModel.ActiveStepChanged += ActiveStepChangedHandler;
            // The step types and commands offered in the editor come from the guiding
            // configuration only, not from every included configuration.
            MethodBuilderInstrumentConfiguration replicateInstrumentConfiguration = ActiveConfigurations.GuidingConfiguration.MethodBuilderInstrumentConfiguration;

            MethodDefinition = new MethodViewModel(Method, MethodBuilderMethodModel, positioningSettingsViewModel, ActiveConfigurations,
                ModularizationFactory.AvailableAssayStepsInMethodBuilder(replicateInstrumentConfiguration.SupportedAssayStepTypes),
                ModularizationFactory.AvailableInjectionTypesAnalyteCommand(), ModularizationFactory.AvailableCommandTypesInMethodBuilder(replicateInstrumentConfiguration.SupportedCommands), _flowPathProvider, MethodBuilderMethodModel.ControlSolutionHandler,
                ModularizationFactory.IsDilutionSupported(),  _instrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle,isGxPMode, isInInCompatibleReadOnlyMode);

            // The last flag is false only when the view is restricted and channels are locked.
            // Step 2 below gets exactly the opposite condition.
            NavigationViewModel.Steps.Add(new NavigationStepViewModel("1. Method definition", "MethodBuilder.Navigation.MethodDefinition", MethodDefinition, !isInInCompatibleReadOnlyMode || !Method.IsGxPLockedChannels));

            // True if any supported instrument type is a series 1 type. Epitope binning setup is
            // then turned off even when the factory supports it.
            bool isSeries1 = MethodTemplate.SupportedInstrumentTypes.Any(i => i.InstrumentType.IsSeries1InstrumentType());

            EnterVariablesViewModel = new EnterVariablesViewModel(MethodBuilderMethodModel, Method, ActiveConfigurations.ValidRackDefinitions, _dialogService, ActiveConfigurations,
                                                                  isGxPMode, isInInCompatibleReadOnlyMode, ModularizationFactory.IsEpitopeBinningSetupSupported() && !isSeries1, this);
            NavigationViewModel.Steps.Add(new NavigationStepViewModel("2. Variables and positioning", "MethodBuilder.Navigation.VariablesAndPositioning", EnterVariablesViewModel, isInInCompatibleReadOnlyMode && Method.IsGxPLockedChannels));

            // The second argument is true when any included configuration is a Solrato8KPlus,
            // Solrato8K or Solrato1KPlus.
            _cycleRunListStep = new
                CycleRunListViewModel(Method,
                                      ActiveConfigurations.Included.Any(item => item.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato8KPlus

                                                                             || item.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato8K
                                                                             || item.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato1KPlus));
            NavigationViewModel.Steps.Add(new NavigationStepViewModel("3. Cycle overview", "MethodBuilder.Navigation.CycleOverview", _cycleRunListStep));

            // One colour provider is shared by the vial metadata retriever and the plate layout,
            // so both colour wells alike.
            MethodBuilderWellColorProvider methodBuilderWellColorProvider = new MethodBuilderWellColorProvider();
            MethodVialMetadataRetriever    sourceHotelVialMetadataRetriever =
                new MethodVialMetadataRetriever(MethodBuilderMethodModel.ControlSolutionHandler, methodBuilderWellColorProvider, IsGxpPublishedMode);
            // Solution and sample hotels get separate factory instances with the same settings.
            // The needle count comes from the first included configuration.
            PlateViewModelFactory solutionHotelViewModelFactory = new PlateViewModelFactory(sourceHotelVialMetadataRetriever, NoDragDropCallback.Instance,
                                                                                            ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles, NullSelectionHandler<HotelPosition>.Instance, 
                                                                                            VialStateExclusion.ExcludeLocking, ExtraPlateOperations.None);
            PlateViewModelFactory sampleHotelViewModelFactory = new PlateViewModelFactory(sourceHotelVialMetadataRetriever, NoDragDropCallback.Instance,
                                                                                          ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles, NullSelectionHandler<HotelPosition>.Instance,
                                                                                          VialStateExclusion.ExcludeLocking, ExtraPlateOperations.None);
            _plateLayoutViewModel =
                new PlateLayoutViewModel(Method, MethodBuilderMethodModel.PositioningHandler, solutionHotelViewModelFactory, sampleHotelViewModelFactory, methodBuilderWellColorProvider, ActiveConfigurations,
                                        isInInCompatibleReadOnlyMode, isGxPMode, _dialogService);
            NavigationViewModel.Steps.Add(new NavigationStepViewModel("4. Plate layout", "MethodBuilder.Navigation.PlateLayout", _plateLayoutViewModel));
            NavigationViewModel.StartButtonText    = "Send to queue";
            // Send to queue runs AddToRunQueueCommand, whose availability is decided by
            // CheckAddToRunQueue.
            NavigationViewModel.StartButtonCommand = AddToRunQueueCommand;
            NavigationViewModel.ShowStartButton    = gxpInfo.UserCanRunFromMethod;
            // This is only the initial tooltip; CheckAddToRunQueue overwrites it each time the
            // command's state is re-evaluated.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                                                         ? "Cannot send to queue while an interactive run is ongoing"
                                                         : "Add method to Activity queue";
            if (!gxpInfo.MethodViewShouldBeGxpRestricted)
            {
                // Save and Save as are added only for unrestricted views.
                NavigationViewModel.ToolBarItemsFirstGroup.Add(new NavigationToolBarButtonViewModel("Save method", "Save method", Level2NavigationActionButtonType.Save, SaveCommand));
                NavigationViewModel.ToolBarItemsFirstGroup.Add(new NavigationToolBarButtonViewModel("Save as new method", "Save as new method",
                                                                                                    Level2NavigationActionButtonType.SaveAs, SaveAsCommand));

                _convertButtonViewModel = new NavigationToolBarButtonViewModel("Convert method", "Convert method",
                                                                               Level2NavigationActionButtonType.Convert,
                                                                               ConvertCommand);
                NavigationViewModel.ToolBarItemsSecondGroup.Add(_convertButtonViewModel);
            }
            // Print, export, prerun and View MDL start hidden. The step-change handler called at
            // the end shows them on the steps where they belong.
            _printButtonViewModel = new NavigationToolBarButtonViewModel("Print", "Print current workspace", Level2NavigationActionButtonType.Print, PrintCommand){
                IsVisible = false
            };
            NavigationViewModel.ToolBarItemsSecondGroup.Add(_printButtonViewModel);
            _exportPositionsViewModel = new NavigationToolBarButtonViewModel("Export positions", "Export positions to text file", Level2NavigationActionButtonType.ExportPositions, ExportPositionsCommand){
                IsVisible = false
            };
            NavigationViewModel.ToolBarItemsSecondGroup.Add(_exportPositionsViewModel);

            // Prerun and View MDL sit among the service items and appear only in service mode.
            _preRunButtonViewModel = new("Prerun", "Prerun method", "MethodBuilder.Navigation.Prerun",
                                         Level2NavigationActionButtonType.Prerun, PrerunCommand, true)
            {
                IsVisible = false
            };
            NavigationViewModel.ToolBarServiceItems.Add(_preRunButtonViewModel);
            _viewMdlButtonViewModel = new("View MDL", "View MDL", "MethodBuilder.Navigation.ViewMdl", Level2NavigationActionButtonType.ViewMdl,
                                          ViewMdlCommand, true)
            {
                IsVisible = false
            };
            NavigationViewModel.ToolBarServiceItems.Add(_viewMdlButtonViewModel);

            // Applies the refresh, positioning state and button visibility for the step that is
            // active right after setup.
            OnActiveNavigationStepChangedHandler();
        }

        private bool IsLockedChannels()
        {
            // Counts as locked only in a GxP published view; the same channel lock in an editable
            // view does not count.
            return Method.IsGxPLockedChannels && IsGxpPublishedMode;
        }

        /// <summary>
        /// Reads clipboard data into a new import view model. Only on success are default column
        /// mappings set and the import screen shown; otherwise the result is returned and the view
        /// stays unchanged.
        /// </summary>
        public ImportActionResult ImportDataFromClipboard(IImportAssayStep importAssayStep)
        {
            ExternalDataImportViewModel viewModel = GetExternalDataImportViewModel(importAssayStep);
            ImportActionResult          result    = viewModel.RetrieveDataFromClipboard();
            if (!result.IsSuccessful)
            {
                return result;
            }

            viewModel.InitiateDefaultColumnMapping();

            ShownItem = viewModel;

            return result;
        }

        public void FixPotentialMethodIssuesAndReportThem()
        {
            // Fixes incompatibilities in the method model and shows the collected notes only when
            // the text is not blank.
            string info = MethodBuilderMethodModel.FixMethodIncompatibilitiesAndCompileInfoMessages();
            
            if (!string.IsNullOrWhiteSpace(info))
            {
                _dialogService.ShowMessageBoxInfo(info);
            }
        }

        /// <summary>
        /// Works like the clipboard import, except that a cancelled file choice also returns early
        /// without showing the import screen.
        /// </summary>
        public ImportActionResult ImportDataFromFile(IImportAssayStep importAssayStep)
        {
            ExternalDataImportViewModel viewModel = GetExternalDataImportViewModel(importAssayStep);
            ImportActionResult          result    = viewModel.RetrieveDataFromFile();
            if (!result.IsSuccessful || result.IsCanceled)
            {
                return result;
            }

            viewModel.InitiateDefaultColumnMapping();

            ShownItem = viewModel;

            return result;
        }

        /// <summary>
        /// Shows the epitope binning setup for the given step in place of the method builder.
        /// </summary>
        public void EpitopeBinningSetup(Method method, AssayStep assayStep)
        {
            // The same plate list is passed for both plate parameters. The assay step control is
            // created from the step's transient id.
            List<RackDefinition> plates = AvailablePlates();
            ShownItem = new EpitopeBinningSetupViewModel(method, assayStep, MethodBuilderMethodModel.CreateAssayStepControl(assayStep.TransientUniqueId), this,
                                                         _dialogService, IsGxpPublishedMode, plates, plates, new ControlSoftwareChipProviderAdapter(_controlSoftware));
        }

        /// <summary>
        /// Sample plates and mixed sample and reagent plates.
        /// </summary>
        private List<RackDefinition> AvailablePlates()
        {
            // Lists sample plates first, then sample-and-reagent plates; duplicates are not
            // removed.
            return _rackDefinitions.AvailableRackDefinitions(RackType.Sample).Concat(_rackDefinitions.AvailableRackDefinitions(RackType.SampleAndReagent)).ToList();
        }

        private ExternalDataImportViewModel GetExternalDataImportViewModel(IImportAssayStep importAssayStep)
        {
            // The import model of this version works on the step itself: it is the step whose
            // template holds the import step's top-level commands.
            List<BaseCommand> templateCommands = importAssayStep.TemplateCommandList.ToList();
            // Keeps only top-level commands: a command is dropped when it appears among the
            // children of any other template command. For example, with A holding child B and a
            // separate C, the result is A, C.
            List<BaseCommand> commands = templateCommands.Where(c => !templateCommands.Any(p => p.ChildCommands.Contains(c))).ToList();
            // Finds the step whose cycle template lists exactly these commands in the same order.
            // First throws if no step matches.
            AssayStep assayStep = Method.AllStepsRecursively().First(s => s.CycleTemplate.CommandList.SequenceEqual(commands));

            // The model gets the hotel, tray count, GxP lock state, running buffer and the whole
            // method. This view model is passed as the callback used to close the import.
            ExternalDataImportViewModel viewModel = new(
                new ExternalDataImportModel(commands, assayStep, AvailablePlates(), Method.Hotel,
                                            Method.PositioningSettings.DefinedNumberOfTrays, IsLockedChannels(), Method.RunningBuffer, Method), this,
                new SystemClipboard(), _dialogService, IsGxpPublishedMode, Method.ConcentrationUnitSettings);
            return viewModel;
        }

        public void RemoveAllCyclesInCurrentStep()
        {
            // Forwards to the variables step, which SetupNavigationViewModel creates.
            EnterVariablesViewModel.RemoveAllCyclesInStep();
        }

        public bool AskUserTooFewPositionsAvailableChangeToAutoPopulate()
        {
            // Delegates to the positioning handler, which owns both the prompt and the answer.
            return _positioningHandler.AskUserTooFewPositionsAvailableChangeToAutoPopulate();
        }

        /// <summary>
        /// Maps the EmptyPositioningVial placeholder back to null. CloseAfterImport does the
        /// reverse when it stores the content.
        /// </summary>
        public PositioningVial CurrentCustomReagentFlaskContent => Method.CustomReagentFlaskContent is EmptyPositioningVial ? null : Method.CustomReagentFlaskContent;

        public InstrumentTypesCompatibilityViewModel InstrumentTypesCompatibilityViewModel { get; set; }

        /// <summary>
        /// Refreshes the tables and plate definitions with positioning disabled, so the refreshes
        /// do not each trigger positioning. The finally block re-enables positioning even if a
        /// refresh throws. Positioning then runs once, after the flask content is stored.
        /// </summary>
        public void CloseAfterImport(List<CycleInstance> newCycles, PositioningVial customReagentFlaskContent, object sender)
        {
            _positioningHandler.DisablePositioning();
            try
            {
                UpdateCustomVariableTables();
                UpdatePlateDefinitions();
                
                EnterVariablesViewModel.Refresh();

                // Switches the view back to the method builder before positioning runs.
                CloseDataImport(null);
            }
            finally
            {
                _positioningHandler.EnablePositioning();
            }
            // A null flask content is stored as an EmptyPositioningVial, never as null.
            Method.CustomReagentFlaskContent = customReagentFlaskContent ?? new EmptyPositioningVial();

            _positioningHandler.RunPositioning();
        }

        public void CloseDataImport(object sender)
        {
            ShownItem = this;
        }

        /// <summary>
        /// Copies plate names and rack types from the hotel into the positioning settings. Each
        /// tray holds two racks, so index i reads slot i % 2 of tray i / 2. With three trays,
        /// indices 0 to 5 run, and index 3 reads tray 1, slot 1. PlateDefinitions needs at least
        /// twice as many entries as there are trays.
        /// </summary>
        private void UpdatePlateDefinitions()
        {
            for (int rackTrayIndex = 0; rackTrayIndex < Method.Hotel.Trays.Count * 2; rackTrayIndex++)
            {
                Method.PositioningSettings.PlateDefinitions[rackTrayIndex].PlateName = ((RackTray)Method.Hotel.Trays[rackTrayIndex / 2])[rackTrayIndex % 2].Name;
                Method.PositioningSettings.PlateDefinitions[rackTrayIndex].PlateType = ((RackTray)Method.Hotel.Trays[rackTrayIndex / 2])[rackTrayIndex % 2].RackDefinition.Name;
            }
        }

        /// <summary>
        /// Touches only assay step items; every command form in them reloads its custom variables
        /// after an import.
        /// </summary>
        private void UpdateCustomVariableTables()
        {
            foreach (var stepItem in MethodDefinition.StepQueueViewModel.StepQueueItems)
            {
                switch (stepItem.Content)
                {
                    case MethodEditor.AssayStepViewModel assayStepViewModel:
                    {
                        foreach (var baseCommandViewModel in assayStepViewModel.CommandForms)
                        {
                            baseCommandViewModel.UpdateCustomVariables();
                        }

                        break;
                    }
                }
            }
        }

        private void ActiveStepChangedHandler(object sender, EventArgs e)
        {
            OnActiveNavigationStepChangedHandler();
        }

        /// <summary>
        /// Positioning is switched off for the method definition step and on for all others before
        /// any refresh, so the later RefreshAndRunPositioning calls can position. The type checks
        /// compare exact types, so a subclass of these view models takes no branch.
        /// </summary>
        private void OnActiveNavigationStepChangedHandler()
        {
            BusyMouseCursor.Show();
            var activeViewModel = NavigationViewModel.ActiveStep.StepViewModel;
            var activeViewModelType = activeViewModel.GetType();

            if (activeViewModelType == typeof(MethodViewModel))
            {
                MethodBuilderMethodModel.PositioningHandler.DisablePositioning();
                (activeViewModel as MethodViewModel)?.Refresh();
            }
            else
            {
                MethodBuilderMethodModel.PositioningHandler.EnablePositioning();
            }

            if (activeViewModelType == typeof(EnterVariablesViewModel))
            {
                ((EnterVariablesViewModel)activeViewModel).RefreshAndRunPositioning();
            }
            else if (activeViewModelType == typeof(CycleRunListViewModel))
            {
                // The cycle overview and plate layout both depend on positions, so the variables
                // step is refreshed and positioned first.
                NavigationViewModel.GetFirstStepViewModelOfType<EnterVariablesViewModel>().RefreshAndRunPositioning();
                ((CycleRunListViewModel)activeViewModel).Refresh();
                try
                {
                    // Here the prerun only feeds the estimates, and a failure message appears only
                    // with a debugger attached. When the all-configurations prerun runs no
                    // configuration, mdlMethodData is null. The read below then throws, and the
                    // catch sets the runtime to zero.
                    if (!PrerunMdl(MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode), out string errorMessage, out MdlMethodData mdlMethodData))
                    {
                        ShowMessageIfInDebugMode(errorMessage);
                    }
                    _cycleRunListStep.EstimatedRuntimeViewModel.EstimatedRuntime = mdlMethodData.EstimatedRuntime;
                }
                catch (Exception exception)
                {
                    _cycleRunListStep.EstimatedRuntimeViewModel.EstimatedRuntime = TimeSpan.Zero;
                    _logger.Warn(exception);
                }
            }
            else if (activeViewModelType == typeof(PlateLayoutViewModel))
            {
                NavigationViewModel.GetFirstStepViewModelOfType<EnterVariablesViewModel>().RefreshAndRunPositioning();
                try
                {
                    if (!PrerunMdl(MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode), out string errorMessage, out MdlMethodData mdlMethodData))
                    {
                        ShowMessageIfInDebugMode(errorMessage);
                    }
                    // Buffer, runtime and water estimates all come from the same prerun. On any
                    // exception they are reset to zero and a warning is logged.
                    _plateLayoutViewModel.UpdateEstimations(mdlMethodData.EstimatedBufferConsumption, mdlMethodData.EstimatedRuntime, mdlMethodData.EstimatedWaterConsumption);
                    _plateLayoutViewModel.UpdateSolutionVolumeSummary();
                }
                catch (Exception exception)
                {
                    _plateLayoutViewModel.UpdateEstimations(0, TimeSpan.Zero, 0);
                    _logger.Warn(exception);
                }
            }

            // Print and Export positions are visible only on the plate layout step.
            var isPlateLayoutVisible = SelectedStepViewModel is PlateLayoutViewModel;
            _printButtonViewModel.IsVisible = isPlateLayoutVisible;
            _exportPositionsViewModel.IsVisible = isPlateLayoutVisible;

            if (_convertButtonViewModel != null)
            {
                // Convert shows only on the method definition step. When no converter is set,
                // conversion counts as possible.
                _convertButtonViewModel.IsVisible = (SelectedStepViewModel is MethodViewModel) && (MethodBuilderMethodModel.MethodFamilyConverter?.IsConvertPossible(MethodTemplate) ?? true);
            }

            UpdateServiceButtonsVisibility();
            UpdateHelpContext();

            // These commands re-evaluate their can-execute state because each one depends on the
            // selected step.
            RaisePropertyChanged(() => SelectedStepViewModel);
            AddToRunQueueCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
            ExportPositionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Prerun errors raised while moving between steps are logged and shown only with a
        /// debugger attached; otherwise they are dropped.
        /// </summary>
        private void ShowMessageIfInDebugMode(string message)
        {
            if (!Debugger.IsAttached)
            {
                return;
            }
            _logger.Error(message);
            _dialogService.ShowMessageBoxError(message);
        }

        public bool MethodHasChanges()
        {
            // Deserialises the saved definition and compares it with the in-memory Method through
            // MethodComparer; any difference counts as a change.
            Method   originalMethod = PersistHandler.GetMethod(Model.Definition);
            bool isMethodChanged = !new MethodComparer().Equals(originalMethod, Method);
            return isMethodChanged;
        }

        /// <summary>
        /// Without edit rights, or with no changes, it returns true at once without asking.
        /// </summary>
        public override bool QueryClosing()
        {
            if (!_gxpInfo.UserCanEditAndSaveMethod || !MethodHasChanges())
            {
                return true;
            }
            // The labels and responses are paired as follows: Save gives SaveChanges, Don't save
            // gives Cancel, and Cancel gives SaveAs. So Cancel returns false, Don't save returns
            // true without saving, and Save returns whatever SaveMethod returns. Any other
            // response returns true.
            DialogResponse result = _dialogService.ShowMessageBox("Unsaved changes exist. Do you want to save changes before closing?", new[] {
                new DialogCommandButtonViewModel("_Save", DialogResponse.SaveChanges, false, true), new DialogCommandButtonViewModel("_Don't save", DialogResponse.Cancel, false, false),
                new DialogCommandButtonViewModel("_Cancel", DialogResponse.SaveAs, true, false),
            }, DialogImage.Question);
            switch (result)
            {
                case DialogResponse.SaveAs:
                {
                    return false;
                }

                case DialogResponse.Cancel:
                {
                    return true;
                }

                case DialogResponse.SaveChanges:
                {
                    return SaveMethod();
                }
            }

            return true;
        }

        public override void InitialOpening()
        {
            // Runs when the view first opens, so incompatibilities are fixed and reported before
            // any editing.
            FixPotentialMethodIssuesAndReportThem();
        }

        protected override void Save()
        {
            SaveMethod();
        }

        /// <summary>
        /// Repositions if needed, persists the Method into Model, then updates feature and
        /// compatibility data before saving. The old definition and version are kept so they can be
        /// restored when the control software refuses the save or throws
        /// DatabaseUpdateFailedException, which is then rethrown. Returns true only when the save
        /// succeeded.
        /// </summary>
        private bool SaveMethod()
        {
            RunPositioningIfNeeded();

            bool methodWasSaved = false;
            string  originalDefinition         = Model.Definition;
            int    originalDefinitionVersion  = Model.DefinitionVersion;

            Model.Definition = PersistHandler.Persist(Method);
            Model.DefinitionVersion = PersistHandler.PersistFormatVersion;
            
            ModularizationFactory.UpdateDatabaseFeatures(Model, Method);

            // On an incompatibility the info text is shown and false is returned without calling
            // the control software.
            if (!MethodBuilderMethodModel.CompatibilityHandler.CheckAndUpdateMethodTemplateCompatibility(Model, MethodBuilderMethodModel.Method, out string info))
            {
                _dialogService.ShowMessageBoxInfo(info);
                return false;
            }

            try
            {
                if (_controlSoftware.SaveMethod(Model, _controlService))
                {
                    methodWasSaved = true;
                    DisplayName    = Model.Name;
                }
                else
                {
                    Model.Definition          = originalDefinition;
                    Model.DefinitionVersion   = originalDefinitionVersion;
                }
            }
            catch (DatabaseUpdateFailedException)
            {
                Model.Definition          = originalDefinition;
                Model.DefinitionVersion   = originalDefinitionVersion;
                throw;
            }

            return methodWasSaved;
        }

        /// <summary>
        /// Repositions before saving only when positioning has already produced results. That is
        /// the case when some step's first cycle instance has first command data with at least one
        /// position row, and channel 0 of that row has a solution position. A method that was never
        /// positioned is saved as it is.
        /// </summary>
        private void RunPositioningIfNeeded()
        {
            bool isMethodRun = false;
            foreach (AssayStep assayStep in Method.AllStepsRecursively())
            {
                CommandCycleData commandCycleData = assayStep.CycleRunCollection.CycleInstanceList.FirstOrDefault()?.CycleDataRow.TotalCommandCycleDataList().FirstOrDefault();
                // The pattern requires PositionRows to be non-null with at least one row before
                // row 0 is read.
                if (commandCycleData?.PositionRows is {Count: > 0} && commandCycleData.PositionRows[0].Channels[0].SolutionPosition != null)
                {
                    isMethodRun = true;
                    break;
                }
            }
            if (isMethodRun)
            {
                _positioningHandler.RunPositioning(false, false);
            }
        }

        /// <summary>
        /// Save as applies exactly the same checks as Save.
        /// </summary>
        protected override bool CheckSaveAs()
        {
            return CheckSave();
        }

        /// <summary>
        /// Requires both the base check and edit-and-save rights from the GxP info.
        /// </summary>
        protected override bool CheckSave()
        {
            if (!base.CheckSave())
            {
                return false;
            }

            return _gxpInfo.UserCanEditAndSaveMethod;
        }

        /// <summary>
        /// Persists into the current Model, copies it through the assay manager and saves the copy.
        /// Only when the control software returns a service does the view switch to the copy and
        /// dispose the old service; otherwise it keeps the original template.
        /// </summary>
        protected override void SaveAs()
        {
            RunPositioningIfNeeded();

           
            Model.Definition = PersistHandler.Persist(Method);
            Model.DefinitionVersion = PersistHandler.PersistFormatVersion;
            
            MethodTemplate copiedMethodTemplate = _assayManager.CopyMethod(Model);

            ModularizationFactory.UpdateDatabaseFeatures(copiedMethodTemplate, Method);
            
            // An incompatible copy is not saved; the info text is shown and nothing else changes.
            if (!MethodBuilderMethodModel.CompatibilityHandler.CheckAndUpdateMethodTemplateCompatibility(copiedMethodTemplate, MethodBuilderMethodModel.Method, out string info))
            {
                _dialogService.ShowMessageBoxInfo(info);
                return;
            }

            IControlService controlService = _controlSoftware.SaveAsMethod(copiedMethodTemplate);
            if (controlService != null)
            {
                _controlService?.Dispose();
                _controlService = controlService;
                MethodTemplate  = copiedMethodTemplate;
                Model  = copiedMethodTemplate;
                DisplayName     = copiedMethodTemplate.Name;
            }
        }

        /// <summary>
        /// Persists the current Method into the template, opens the converted template in a new
        /// view, then shows any conversion notes.
        /// </summary>
        protected override void ConvertMethod()
        {
            MethodTemplate.Definition = PersistHandler.Persist(Method);
            string conversionInfo = null;
            // conversionInfo stays null when no converter is set, so no message is shown
            // afterwards.
            MethodTemplate convertedMethodTemplate = MethodBuilderMethodModel.MethodFamilyConverter?.ConvertMethodTemplate(MethodTemplate, out conversionInfo);
            MainNavigationControl.OpenMethod(convertedMethodTemplate, true);
            if (!string.IsNullOrEmpty(conversionInfo))
            {
                _dialogService.ShowMessageBoxInfo(conversionInfo);
            }
        }

        protected override bool CheckConvertMethod()
        {
            return true;
        }

        protected override bool CheckPrerun()
        {
            return true;
        }

        protected override void Prerun()
        {
            PrerunMethod(true);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, each with its own error message:
        /// validation errors, method validation, positioning, plate ids, then MDL prerun. The
        /// success dialog is shown only when asked for, as the Prerun button does.
        /// </summary>
        private bool PrerunMethod(bool presentMessageOnSuccess)
        {
            if (HasErrors)
            {
                _dialogService.ShowMessageBoxError("The method is not valid and cannot be sent to the activity queue. \n\nPlease review the method definition, variables and positioning.");
                return false;
            }

            MethodValidationResult validationResult = MethodError;
            if (!validationResult.MethodOk)
            {
                _dialogService.ShowMessageBoxError(validationResult.ErrorText);
                return false;
            }

            // A failed positioning run returns false without a message here.
            if (!_positioningHandler.RunPositioning())
            {
                return false;
            }

            if (_positioningHandler.PlateNameError)
            {
                _dialogService.ShowMessageBoxError("Plate ids cannot be empty or the same as any other plate id.");
                return false;
            }

            if (!PrerunMdl(MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode), out string errorMessage, out MdlMethodData mdlMethodData))
            {
                _dialogService.ShowModalDialog(new ShowPrerunErrorDialogViewModel(Resources.CycleRunlistViewModel_Prerun_Errors, errorMessage));
                return false;
            }

            if (presentMessageOnSuccess)
            {
                _dialogService.ShowModalDialog(new ShowPrerunErrorDialogViewModel(Resources.CycleRunlistViewModel_Prerun, Resources.CycleRunlistViewModel_Prerun_Successfull));
            }

            return true;
        }

        /// <summary>
        /// With an online instrument whose type is among the active configurations, only that
        /// instrument checks the MDL. Otherwise the MDL is checked offline against the included
        /// configurations.
        /// </summary>
        private bool PrerunMdl(string mdlString, out string errorMessage, out MdlMethodData mdlMethodData)
        {
            if (_controlSoftware.Instrument.ConnectionState == ConnectionState.Online
                && ActiveConfigurations.ContainsInstrumentType(_controlSoftware.Instrument.CurrentInstrument.Type))
            {
                return PrerunMdlInConnectedInstrumentConfiguration(mdlString, out errorMessage, out mdlMethodData);
            }

            return PrerunMdlInAllIncludedConfigurations(mdlString, out errorMessage, out mdlMethodData);
        }

        private bool PrerunMdlInConnectedInstrumentConfiguration(string mdlString, out string errorMessage, out MdlMethodData mdlMethodData)
        {
            mdlMethodData = _controlSoftware.PreRunMethod(mdlString);
            if (mdlMethodData.ContainsErrors)
            {
                // Error messages are joined with newlines; an empty string means success.
                errorMessage = string.Join("\n", mdlMethodData.Errors.Select(e => e.Message));
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Preruns the MDL in every included configuration that is not marked incompatible. A
        /// configuration without a compatibility record is also prerun, because the
        /// null-conditional test then yields true. Errors are grouped under each instrument type
        /// name. mdlMethodData ends as the result of the last configuration prerun, or null if none
        /// was.
        /// </summary>
        private bool PrerunMdlInAllIncludedConfigurations(string mdlString, out string errorMessage, out MdlMethodData mdlMethodData)
        {
            bool        success = true;
            var         builder = new StringBuilder();
            mdlMethodData = null;
            foreach (var methodBuilderConfiguration in ActiveConfigurations.Included)
            {
                var compatibility = MethodBuilderMethodModel.CompatibilityHandler.CurrentCompatibilities
                    .FirstOrDefault(x => x.InstrumentType == methodBuilderConfiguration.SystemConfiguration.InstrumentTypeEnum);

                if (compatibility?.Errors.Any() != true)
                {
                    mdlMethodData = methodBuilderConfiguration.MethodBuilderInstrumentConfiguration.MdlCommandConfiguration.Prerun(mdlString);
                    if (mdlMethodData.ContainsErrors)
                    {
                        success = false;
                        builder.AppendLine(methodBuilderConfiguration.SystemConfiguration.InstrumentType);
                        foreach (var syntaxError in mdlMethodData.Errors)
                        {
                            builder.AppendLine(syntaxError.Message);
                        }
                    }
                }
            }
            errorMessage = builder.ToString();
            return success;
        }

        /// <summary>
        /// The checks run in a fixed order: offline, method definition step, incompatible
        /// instrument, step 1 input, step 2 input, positioning, interactive run. The first failure
        /// writes its reason into the start button tooltip. A validation key with Cycle -1 belongs
        /// to step 1 and any other cycle to step 2, so errors only on cycle 0 report step 2.
        /// </summary>
        protected override bool CheckAddToRunQueue()
        {
            if (!_controlSoftware.IsOnline)
            {
                NavigationViewModel.StartButtonTooltip = "No instrument connection";
                return false;
            }

            if (SelectedStepViewModel is MethodViewModel)
            {
                NavigationViewModel.StartButtonTooltip = "Method cannot be added to the queue from this step";
                return false;
            }

            // Applies only when an instrument type is known. The tooltip then lists each
            // compatibility error for that type on its own line.
            if (_controlSoftware?.Instrument?.CurrentInstrument?.Type is { } instrumentType && !MethodBuilderMethodModel.CompatibilityHandler.SupportedInstrumentTypes.Contains(instrumentType))
            {
                string incompatibilityString = "Method not compatible with connected instrument";

                InstrumentTypeCompatibility failedCompatibility = MethodBuilderMethodModel.CompatibilityHandler.CurrentCompatibilities.FirstOrDefault(compability => compability.InstrumentType == instrumentType);
                if (failedCompatibility != null)
                {
                    incompatibilityString += Environment.NewLine + instrumentType.ToDisplayString() + " does not support:";
                    foreach (string error in failedCompatibility.Errors)
                    {
                        incompatibilityString += Environment.NewLine + error;
                    }
                }

                NavigationViewModel.StartButtonTooltip = incompatibilityString;
                return false;
            }

            if (MethodBuilderMethodModel.ParameterModel.GetValidationErrors(key => key.Cycle == -1).Any())
            {
                NavigationViewModel.StartButtonTooltip = "Missing or invalid input in step 1";
                return false;
            }

            if (MethodBuilderMethodModel.ParameterModel.GetValidationErrors(key => key.Cycle != -1).Any())
            {
                // The message also names a positioning failure when the last positioning run did
                // not succeed.
                if (MethodBuilderMethodModel.PositioningHandler.LastPositioningSuccessful)
                {
                    NavigationViewModel.StartButtonTooltip = "Missing or invalid input in step 2";
                }
                else
                {
                    NavigationViewModel.StartButtonTooltip = "Missing or invalid input in step 2, or failed to position all solutions";
                }

                return false;
            }

            if (!MethodBuilderMethodModel.PositioningHandler.LastPositioningSuccessful)
            {
                NavigationViewModel.StartButtonTooltip = "Failed to position all solutions";
                return false;
            }

            // The tooltip is reset once all earlier checks pass, so a reason from an earlier
            // failed check does not linger.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                                                         ? "Cannot send to queue while an interactive run is ongoing"
                                                         : "Add method to Activity queue";
            // Queueing is refused while an interactive run is active, and the tooltip set just
            // above states why.
            if (_controlSoftware.CurrentRunningInstrumentActivity != null && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun)
            {
                return false;
            }

            return true;
        }

        private void OnRepositioning(object sender, EventArgs e)
        {
            AddToRunQueueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Queues the method after a silent prerun, a persist into the template, a compatibility
        /// check and long-run warnings. In GxP published mode it also checks that the published
        /// version is still active. The view closes only when the queue request succeeds.
        /// </summary>
        protected override void AddToRunQueue()
        {
            if (!PrerunMethod(false))
            {
                return;
            }

            // Taken before the template definition is rewritten below, and passed to the queue as
            // IsMethodSaved.
            bool isMethodSaved = !MethodHasChanges();

            MethodTemplate.Definition        = PersistHandler.Persist(Method);
            MethodTemplate.DefinitionVersion = PersistHandler.PersistFormatVersion;

            if (!MethodBuilderMethodModel.CompatibilityHandler.CheckAndUpdateMethodTemplateCompatibility(MethodTemplate, MethodBuilderMethodModel.Method, out string info))
            {
                _dialogService.ShowMessageBoxInfo(info);
                return;
            }

            // Prerun again only to get the estimated runtime for the warnings; PrerunMethod has
            // already checked for errors.
            PrerunMdl(MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode), out _, out MdlMethodData mdlMethodData);

            double durationInHours = mdlMethodData.EstimatedRuntime.TotalHours;

            // Warns when the collection rate is at least 40 and the estimate exceeds 12 hours. Any
            // answer other than OK stops queueing.
            if (Method.DataCollectionRate >= 40 && durationInHours > 12 && _dialogService.ShowMessageBoxOkCancel("This is a long run that uses 40 Hz data collection rate, resulting in a large amount of data. If the computer does not have sufficient free memory, Solrato Insight software may be unable to save and/or open this run. Do you want to continue?") != DialogResponse.OK)
            {
                // Collection rate 40 & duration beyond 12 hrs, warning throw
                return;
            }

            InstrumentType instrumentType = InstrumentTypeExtensions.FromInstrumentTypeString(_controlSoftware.InstrumentType);
            // Operator precedence groups this as (Solrato8Pro or T200, and over 60 hours) or over
            // 72 hours. So the two named types are warned above 60 hours and every other type only
            // above 72 hours. For example, 65 hours prompts on a T200 but not on a Solrato1Pro.
            if ((instrumentType == InstrumentType.Solrato8KPlus || instrumentType == InstrumentType.SolratoT200) && durationInHours > 60
                || durationInHours > 72)
            {
                if (_dialogService.ShowMessageBoxOkCancel("This run duration exceeds instrument specifications. There is a risk of run failure or difficulties in saving and/or opening the data using Solrato Insight software. Do you want to continue?") != DialogResponse.OK)
                {
                    return;
                }
            }

            if (IsGxpPublishedMode)
            {
                using (PublishedProcedureService publishedProcedureService = new PublishedProcedureService(_session.Database.ConnectionString))
                using (PublishedProcedureVersionStatusService versionStatusService = new PublishedProcedureVersionStatusService(_session.Database.ConnectionString, _session.User.Username))
                {
                    // Without a published version id there is no procedure id, so the version
                    // counts as inactive and queueing stops.
                    Guid? publishedProcedureId = _publishedVersionId.HasValue
                                                     ? publishedProcedureService.GetPublishedProcedureId(_publishedVersionId.Value, _publishedVersionNumber)
                                                     : null;
                    // Counts as active only when the procedure's active version number equals this
                    // view's version number.
                    bool isActiveVersion = publishedProcedureId.HasValue
                                           && publishedProcedureService.GetActivePublishedVersion(publishedProcedureId.Value)?.VersionNumber == _publishedVersionNumber;
                    if (!isActiveVersion)
                    {
                        using (ControlService controlService = new ControlService(_session.Database.ConnectionString))
                        {
                            string procedureName = _publishedVersionId.HasValue ? controlService.GetPublishedProcedureName(_publishedVersionId.Value) : null;
                            // Shows the procedure name and version number, then returns without
                            // queueing.
                            _dialogService.ShowMessageBoxInfo(string.Format("The regulated procedure {0} [{1}]", procedureName, _publishedVersionNumber) + Environment.NewLine + "is not allowed to queue since it is not active.");
                            return;
                        }
                    }
                }
            }

            // The MDL is generated again from the current Method for the queued run. The run name
            // depends on GxP published mode.
            QueueRunMethodParameters parameters = new(MethodRunType.MethodBuilder, Method, IsGxpPublishedMode ? "Regulated run" : "Method run", false, MdlGenerator.GenerateMdl(Method, IsGxpPublishedMode), MethodTemplate)
            {
                IsMethodSaved = isMethodSaved, PublishedVersionId = _publishedVersionId, PublishedVersionNumber = _publishedVersionNumber
            };
            InstrumentActivityRequestResult requestResult = _controlSoftware.AddMethodRunToQueue(parameters);
            // Only Success and Error are handled; any other result type leaves the view open with
            // no message.
            switch (requestResult.Result)
            {
                case InstrumentActivityRequestResult.ResultType.Success:
                {
                    OnRaiseStartedEvent();
                    Close();
                    break;
                }

                case InstrumentActivityRequestResult.ResultType.Error:
                {
                    _dialogService.ShowMessageBoxError(requestResult.ErrorText);
                    break;
                }
            }
        }

        protected override bool CheckPrint()
        {
            return SelectedStepViewModel is PlateLayoutViewModel;
        }

        /// <summary>
        /// Does nothing unless the plate layout step is active, matching CheckPrint.
        /// </summary>
        protected override void Print()
        {
            if (!(SelectedStepViewModel is PlateLayoutViewModel))
            {
                return;
            }

            PrintFactory.Print((PlateLayoutViewModel)SelectedStepViewModel, DisplayName);
        }

        protected override bool CheckExportPositions()
        {
            return SelectedStepViewModel is PlateLayoutViewModel;
        }

        protected override void ExportPositions()
        {
            if (!(SelectedStepViewModel is PlateLayoutViewModel))
            {
                return;
            }

            // Exports from the plate layout's hotel view model.
            PositionExport.ExportToTextFile(_dialogService, (SelectedStepViewModel as PlateLayoutViewModel)?.HotelViewModel);
        }

        /// <summary>
        /// The online state decides the first check in CheckAddToRunQueue.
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
        /// Prerun and View MDL show only on the cycle overview or plate layout step, and only in
        /// service mode. This runs both on step changes and on service mode changes.
        /// </summary>
        private void UpdateServiceButtonsVisibility()
        {
            bool isVisible = (SelectedStepViewModel is CycleRunListViewModel || SelectedStepViewModel is PlateLayoutViewModel) && IsServiceMode;
            _preRunButtonViewModel.IsVisible = isVisible;
            _viewMdlButtonViewModel.IsVisible = isVisible;
        }

        /// <summary>
        /// Overlays take priority over the navigation step. When none of the listed types is shown
        /// or selected, the method definition page is the default.
        /// </summary>
        public HelpPages FindHelpTopic()
        {
            if (ShownItem is ExternalDataImportViewModel)
            {
                return HelpPages.MethEdExternalData;
            }

            if (ShownItem is EpitopeBinningSetupViewModel)
            {
                return HelpPages.MethEdEpitopeBinningData;
            }

            if (SelectedStepViewModel is PlateLayoutViewModel)
            {
                return HelpPages.MethEdPlateLayout;
            }

            if (SelectedStepViewModel is CycleRunListViewModel)
            {
                return HelpPages.MethEdCycleOverview;
            }

            if (SelectedStepViewModel is EnterVariablesViewModel)
            {
                return HelpPages.MethEdVariablesPositioning;
            }

            return HelpPages.MethEdMethodDefinition;
        }

        /// <summary>
        /// The topic is passed as the FindHelpTopic delegate, so help looks it up at the time it is
        /// needed. Series 1 help is chosen if any supported instrument type is series 1. Nothing
        /// happens when no help manager was given.
        /// </summary>
        private void UpdateHelpContext()
        {
            var supportedInstrumentType = MethodTemplate.SupportedInstrumentTypes.Any(i => i.InstrumentType.IsSeries1InstrumentType()) 
                                              ? HelpInstrumentSeriesTypes.Series1Type 
                                              : HelpInstrumentSeriesTypes.Series8Type;
            if (_help != null)
            {
                _help.CurrentContext = new ControlHelpMethodContext(FindHelpTopic, supportedInstrumentType);
            }
        }

        /// <summary>
        /// Guarded by _disposed, so it runs once. When disposing, event handlers are removed and
        /// the step view models, method model, Method and control service are disposed and cleared.
        /// _disposed is set for either value of disposing, and the base is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (NavigationViewModel != null)
                    {
                        NavigationViewModel.ActiveStepChanged -= ActiveStepChangedHandler;
                        NavigationViewModel.Dispose();
                        NavigationViewModel = null;
                    }

                    // Once _disposed is set below, HasErrors stops reading this disposed model.
                    MethodBuilderMethodModel.Dispose();
                    _positioningHandler.PositioningUpdated -= OnRepositioning;
                    
                    EnterVariablesViewModel?.Dispose();
                    EnterVariablesViewModel = null;

                    _cycleRunListStep?.Dispose();
                    _cycleRunListStep = null;

                    MethodDefinition?.Dispose();
                    MethodDefinition = null;

                    Method.Dispose();
                    Method = null;

                    if (_controlService != null)
                    {
                        _controlService.Dispose();
                        _controlService = null;
                    }

                    _plateLayoutViewModel?.Dispose();
                    _plateLayoutViewModel = null;

                    if (_controlSoftware != null)
                    {
                        _controlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;
                        // The instrument may be absent, so its handler is removed only when it
                        // exists.
                        if (_controlSoftware.Instrument != null)
                        {
                            _controlSoftware.Instrument.IsOnlineChanged -= InstrumentOnIsOnlineChanged;
                        }
                        _controlSoftware = null;
                    }

                    _printButtonViewModel = null;
                    _preRunButtonViewModel = null;
                    _viewMdlButtonViewModel = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Callback from MethodBuilderMethod. It rebuilds the display list from the current
        /// compatibilities and replaces the whole list instead of editing it in place.
        /// </summary>
        public void CompatibilityUpdated()
        {
            var viewModels = new List<InstrumentTypeDisplayViewModel>();
            foreach (var compability in MethodBuilderMethodModel.CompatibilityHandler.CurrentCompatibilities)
            {
                viewModels.Add(new InstrumentTypeDisplayViewModel(compability.InstrumentType.ToDisplayString())
                {
                    Errors = compability.Errors
                });
            }

            InstrumentTypesCompatibilityViewModel.InstrumentTypeDisplayViewModels = viewModels;
        }
    }
}
