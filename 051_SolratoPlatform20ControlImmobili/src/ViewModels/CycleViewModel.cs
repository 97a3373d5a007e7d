/*
 * Presents one immobilization assay step as an editable cycle. It wraps the step's commands in
 * command view models held in a commands container, offers the instrument's flow-cell combinations
 * as selectable choices, and copies ligand names and molecular weights from a shared ligand table
 * provider into the step's cycle data. The constructor builds the flow path provider, gets the
 * cycle id, copies ligand data into the model, creates the command view models and the 2- or
 * 6-flow-cell ligand table and flow path view models, selects the initial flow path, and
 * subscribes to the provider's update event; Dispose unsubscribes. Command view models report back
 * through the callback interfaces this class implements: copy, remove, flow path changed and
 * selection changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.Immobilization.Models;
using Solrato.Platform20.Control.Immobilization.Services;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    public class CycleViewModel : ValidationBase, IItemsControlDropTargetViewModel, ICycleViewModelCallback, IFlowPathViewModelCallback, ICopyRemoveCallback, IFlowPathCommandViewModelCallback, IStepQueueItemContentViewModel, IDisposable, ICommandSelectionSynchronizerCallback<IImmobilizationCommand>
    {
        #region Private Fields

        private bool _disposed;
        private readonly NewPositioningSettingsViewModel _positioningSettingsViewModel;
        /// <summary>
        /// Not readonly because it is rebuilt whenever a flow path selection is made.
        /// CreateCommandViewModel hands the current instance to each new command view model.
        /// </summary>
        private FlowPathProvider _flowPathProvider;
        private readonly ActiveConfigurations _activeConfigurations;
        private readonly LigandTableLogicProvider _ligandTableLogicProvider;
        private readonly IProvider<string> _runningBufferProvider;
        private readonly MethodBuilderMethod _methodBuilderMethod;
        private readonly ImmobilizationCommandViewModelFactory _commandViewModelFactory;
        /// <summary>
        /// Key for this cycle in the ligand table provider. It is read once from GetCycleId, and
        /// every provider query and update below filters by it.
        /// </summary>
        private readonly int _cycleId;
        private readonly IImmobilizationUpdateViewModelCallback _callback;
        private readonly LockState _lockingState;
        /// <summary>
        /// Created after the selection synchronizer and after the first ligand-table sync, so it is
        /// still null during the constructor's first model update; Commands reads it with a null
        /// check for that reason.
        /// </summary>
        private readonly CommandsContainer<IImmobilizationCommand> _commandsContainer;
        private readonly ICommandSelectionSynchronizer _commandSelectionSynchronizer;
        /// <summary>
        /// Stays false until the first StepItemSelected call, so that first selection does not
        /// rebuild what the constructor has just built.
        /// </summary>
        private bool _hasBeenSelected;
        /// <summary>
        /// Mirrors ObjectIndex of the selected flow path entry. It is written by the selection
        /// setter and by the public index setter.
        /// </summary>
        private int _localSelectedFlowPathSelectionImmobilizationViewModelIndex;

        /// <summary>
        /// Tooltips returned by AimForTargetLevelChoiceButtonToolTip, one for each reason the
        /// aim-for choice is disabled.
        /// </summary>
        protected const string ToolTipAimForNotSupportedForChip = "The selected chip type does not support aim for target level.";
        protected const string ToolTipAimForNotSupportedForOldMethods = "Aim for target level is not supported in methods from previous software versions.\r\nAdd a step or create a new method to enable the Aim for target level functionality.";
        protected const string ToolTipAimForNotAllowedForFlowCellOneOnly = "Aim for target level is not supported for flow cell one only.";

        private List<FlowPathSelectionImmobilizationViewModel> _flowPathSelectionImmobilizationViewModels;
        private FlowPathSelectionImmobilizationViewModel _selectedFlowPathSelectionImmobilizationViewModel;
        private bool _isCustomMode;
        private string _name;
        private IImmobilizationCommandForm _selectedCommandViewModel;

        #endregion Private Fields

        #region Public Properties

        public int CycleId => _cycleId;

        public ObservableCollection<FlowCellViewModel> FlowCellCollection { get; }

        /// <summary>
        /// Gets the assay step of this immobilization cycle.
        /// </summary>
        /// <value>The assay step.</value>
        public AssayStepImmobilization AssayStep { get; private set; }

        /// <summary>
        /// Validation state combines command errors and flow-cell errors, so HasErrors reflects
        /// both at once.
        /// </summary>
        public override bool HasErrors => HasError;

        public bool HasError => CommandError() || ChannelCellError();

        /// <summary>
        /// Null until the commands container is created in the constructor, so callers that may run
        /// earlier must handle null.
        /// </summary>
        public IEnumerable<IImmobilizationCommand> Commands => _commandsContainer?.Commands;

        public FlowPathViewModel FlowPathViewModel { get; }

        public List<FlowPathSelectionImmobilizationViewModel> FlowPathSelectionImmobilizationViewModels
        {
            get => _flowPathSelectionImmobilizationViewModels;
            set
            {
                _flowPathSelectionImmobilizationViewModels = value;
                RaisePropertyChanged(() => FlowPathSelectionImmobilizationViewModels);
            }
        }

        /// <summary>
        /// The setter only stores the number; it does not change
        /// SelectedFlowPathSelectionImmobilizationViewModel and raises no change notification.
        /// </summary>
        public int SelectedFlowPathSelectionImmobilizationViewModelIndex
        {
            get
            {
                return _localSelectedFlowPathSelectionImmobilizationViewModelIndex;
            }

            set
            {
                _localSelectedFlowPathSelectionImmobilizationViewModelIndex = value;
            }

        }

        /// <summary>
        /// Setting a flow path entry writes its flow cells into the step and rebuilds the flow path
        /// provider. It rewrites command flow paths when the cells differ, passes the selectable
        /// cells to the ligand table, and refreshes every command view model with the new provider.
        /// </summary>
        public FlowPathSelectionImmobilizationViewModel SelectedFlowPathSelectionImmobilizationViewModel
        {
            get => _selectedFlowPathSelectionImmobilizationViewModel;

            set
            {
                // Null is ignored, so the selection can never be cleared. A failed lookup in
                // UpdateUsedFlowCells therefore leaves the previous entry selected.
                if (_selectedFlowPathSelectionImmobilizationViewModel == value || value == null)
                {
                    return;
                }

                // Finds the step's ligand injection command, which is either a ligand analyte or a
                // test injection, so its single-cell choice can be carried across a switch between
                // two-cell selections.
                bool ligandInjectChanged = false;
                var injectCommand = AssayStep.CycleTemplate.CommandList
                    .OfType<BaseImmobilizationCommand>()
                    .FirstOrDefault(x => LigandCommand.Is(x, CommandType.Analyte) || x.CommandType == CommandType.ImmobilizationLigandTestInjection);
                // On the first selection from the constructor, the old entry is null, so
                // ligandInjectChanged stays false.
                if (injectCommand != null && _selectedFlowPathSelectionImmobilizationViewModel != null)
                {
                    FlowPathValue currentSelection = injectCommand.FlowPathValue;
                    // True only when moving from one two-cell selection to another while the
                    // injection currently uses one cell. For example, from {1,2} to {3,4} with the
                    // injection on {1}, the injection is later moved to a one-cell path of the new
                    // provider.
                    ligandInjectChanged =
                        _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue.FlowCellsInOrder.Length == 2 &&
                        value.FlowPathValue.FlowCellsInOrder.Length == 2 &&
                    currentSelection.FlowCellsInOrder.Length == 1;
                }


                _selectedFlowPathSelectionImmobilizationViewModel = value;
                // Ordered comparison made before the step's flow path is overwritten. For example,
                // {1,2} against {2,1} counts as a different selection.
                bool isSameFlowPathSelected = AssayStep.FlowPathValue.FlowCellsInOrder.SequenceEqual(
                    _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue.FlowCellsInOrder);
                AssayStep.FlowPathValue = _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue;

                // The provider allows only single selection when the chosen entry has exactly one
                // flow cell.
                _flowPathProvider = CreateCurrentFlowPathProvider(
                    _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue.FlowCellsInOrder,
                    _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue.FlowCellsInOrder.Count() == 1);
                _methodBuilderMethod?.UpdateCompatibility();

                RaisePropertyChanged(() => IsAimForSupported);
                RaisePropertyChanged(() => IsAimForAllowed);

                // Command flow paths are rewritten only on a real change. Reselecting the same
                // cells, as the constructor and UpdateUsedFlowCells do, keeps each command's own
                // path.
                if (!isSameFlowPathSelected)
                {
                    UpdateFlowPathInCommandModel();
                }

                // Runs after UpdateFlowPathInCommandModel has set the injection to the full path,
                // so this assignment wins and restores a single cell.
                if (ligandInjectChanged)
                {
                    injectCommand.FlowPathValue = new FlowPathValue(_flowPathProvider.FlowPaths.First(path => path.FlowCells.Count == 1).FlowCells.ToArray());
                }

                _localSelectedFlowPathSelectionImmobilizationViewModelIndex = _selectedFlowPathSelectionImmobilizationViewModel.ObjectIndex;
                // The ligand table learns the new selectable cells before the command view models
                // are refreshed with the new provider and the aim-for values are recomputed.
                _ligandTableLogicProvider.SetSelectableFlowCells(_cycleId, _selectedFlowPathSelectionImmobilizationViewModel.FlowPathValue.FlowCellsInOrder.ToList());
                UpdatePossibleFlowPathSelections();
                RefreshAimForCommand();
                RaisePropertyChanged(() => AimForTargetLevelChoiceButtonToolTip);

            }
        }

        public bool IsCustomMode
        {
            get => _isCustomMode;
            set
            {
                if (_isCustomMode == value)
                {
                    return;
                }

                // Copy and remove are offered only in custom mode, and never for the ligand
                // analyte or test injection command, so the ligand injection cannot be copied or
                // removed.
                _isCustomMode = value;
                foreach (var command in Commands)
                {
                    command.CommandForm.IsCustomMethod = value;

                    bool isInjectOnly =
                        !LigandCommand.Is(command.CommandForm.Model, CommandType.Analyte) &&
                        command.CommandForm.CommandType != CommandType.ImmobilizationLigandTestInjection &&
                        value;
                    command.TieCommand.IsRemoveAvailable = isInjectOnly;
                    command.TieCommand.IsCopyAvailable = isInjectOnly;
                }
                // Adding and reordering commands are both tied to custom mode; CommandMoved also
                // refuses moves outside it.
                FlowPathViewModel.IsAddCommandVisible = value;
                FlowPathViewModel.IsDragDropAllowed = value;
                RaisePropertyChanged(() => IsCustomMode);
            }
        }

        public bool IsLocked => _lockingState.IsLocked;

        public bool IsLockable => _lockingState.IsLockable;

        public string Name
        {
            get => _name;

            set
            {
                // The value is validated with the step's name verifier and written into
                // AssayStep.Name through the lambdas passed here.
                SetViewModelStringProperty(
                    value,
                    out _name,
                    () => Name,
                    v => AssayStep.Name = v,
                    v => AssayStep.VerifyAssayStepName().Validate(v),
                    true,
                    true);

                // Alternatives get the step's stored name rather than the raw input, so they
                // always match the step itself.
                foreach (var alternative in AssayStep.AssayStepImmobilizationAlternatives)
                {
                    alternative.Name = AssayStep.Name;
                }

                // Null-conditional because the constructor sets Name before any callback has been
                // assigned.
                StepContentItemViewModelCallback?.NameChanged();
            }
        }

        public string InitialName { get; }

        /// <summary>
        /// Fixed values required by the step queue item interface; a cycle has no comments, no
        /// description and no temperature.
        /// </summary>
        public string Comment1 => string.Empty;

        public string Comment2 => string.Empty;

        public string Description => string.Empty;

        public IStepItemContentViewModelCallback StepContentItemViewModelCallback { get; set; }

        public bool IsGxPLocked { get; set; }

        public bool IsTemperatureStep => false;

        /// <summary>
        /// Decides whether aim-for can be used and why not. A step that is itself aim-for is
        /// allowed only if its template has commands. Otherwise its aim-for alternatives are
        /// checked: none means an older method; any alternative with commands defers to the
        /// selected flow path's IsAimForSupported; otherwise no commands.
        /// </summary>
        private AimForAllowedType IsAimForAllowedForCommandsDefined
        {
            get
            {
                if (AssayStep.ImmobilizationStepType == ImmobilizationStepType.AimFor)
                {
                    if (!AssayStep.CycleTemplate.CommandList.Any())
                    {
                        return AimForAllowedType.AimForDefinitionDoNotContainCommands;
                    }
                    return AimForAllowedType.AimForAllowed;
                }

                var ligandAimSteps = AssayStep.AssayStepImmobilizationAlternatives.FindAll(x => x.ImmobilizationStepType == ImmobilizationStepType.AimFor);
                if (ligandAimSteps.Count == 0)
                {
                    return AimForAllowedType.AimForDefinitionIsNotAvailable;
                }
                if (ligandAimSteps.Any(x => x.CycleTemplate.CommandList.Any()))
                {
                    // Reads the selected flow path entry without a null check, so this branch
                    // relies on a selection having been made, which the constructor does.
                    return !SelectedFlowPathSelectionImmobilizationViewModel.IsAimForSupported
                        ? AimForAllowedType.SelectedFlowCellDoNotSupportAimFor
                        : AimForAllowedType.AimForAllowed;
                }
                return AimForAllowedType.AimForDefinitionDoNotContainCommands;
            }
        }

        public List<MethodType> SupportedMethodTypes { get; }

        public bool IsAimForAllowed => IsAimForAllowedForCommandsDefined == AimForAllowedType.AimForAllowed;

        /// <summary>
        /// Both flags depend only on the method types passed to the constructor; they do not depend
        /// on the flow path.
        /// </summary>
        public bool IsAimForSupported => SupportedMethodTypes.Contains(MethodType.AimFor);

        public bool IsContactTimeSupported => SupportedMethodTypes.Contains(MethodType.ContactTime);

        /// <summary>
        /// The step type change is delegated to the callback. The flow path list is then rebuilt,
        /// because selectability depends on whether the step type is AimFor.
        /// </summary>
        public ImmobilizationStepType HowToImmobilizeSelection
        {
            get => AssayStep.ImmobilizationStepType;
            set
            {
                if (AssayStep.ImmobilizationStepType == value)
                {
                    return;
                }
                _callback.ChangeImmobilizationStepType(this, value);
                UpdateUsedFlowCells();
                RaisePropertyChanged(() => HowToImmobilizeSelection);
            }
        }

        public bool IsAnyCommandSelected => SelectedCommandViewModel != null;

        /// <summary>
        /// Maps each reason from IsAimForAllowedForCommandsDefined to a tooltip. An allowed state
        /// returns an empty string, so no tooltip is shown.
        /// </summary>
        public string AimForTargetLevelChoiceButtonToolTip
        {
            get
            {
                switch (IsAimForAllowedForCommandsDefined)
                {
                    case AimForAllowedType.AimForAllowed:
                        return string.Empty;
                    case AimForAllowedType.AimForDefinitionDoNotContainCommands:
                        return ToolTipAimForNotSupportedForChip;
                    case AimForAllowedType.AimForDefinitionIsNotAvailable:
                        return ToolTipAimForNotSupportedForOldMethods;
                    case AimForAllowedType.SelectedFlowCellDoNotSupportAimFor:
                        return ToolTipAimForNotAllowedForFlowCellOneOnly;
                    default:
                        return ToolTipAimForNotSupportedForChip;
                }
            }
        }

        public LigandTableViewModelBase LigandTableViewModel { get; set; }

        public IImmobilizationCommandForm SelectedCommandViewModel
        {
            get => _selectedCommandViewModel; set
            {
                // The guard only skips when an equal non-null value is assigned, so assigning null
                // when the value is already null still raises both notifications.
                if (_selectedCommandViewModel != null && _selectedCommandViewModel == value)
                {
                    return;
                }

                _selectedCommandViewModel = value;

                RaisePropertyChanged(() => SelectedCommandViewModel);
                RaisePropertyChanged(() => IsAnyCommandSelected);
            }
        }

        public static int MaxTextLength => 50;

        public IImmobilizationAssayStepModel AssayStepModel { get; }

        /// <summary>
        /// True when any included configuration belongs to the 1-needle instrument family; the GxP
        /// flow-cell locking options exist only there.
        /// </summary>
        private bool Is1SeriesMode => _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato1Needle);

        public ICommand LockFlowCellUsageCommand { get; }

        public ICommand UnlockFlowCellUsageCommand { get; }

        /// <summary>
        /// Locking is offered only when the flow cells are not yet GxP locked and the lock state is
        /// lockable but not locked. Unlocking ignores IsLocked and is instead gated by
        /// IsGxPUnlockEnabled.
        /// </summary>
        public bool IsGxPLockingAvailable => !AssayStep.IsGxPLockedFlowCells && _lockingState.IsLockable && !_lockingState.IsLocked && Is1SeriesMode;

        public bool IsGxPUnlockingAvailable => AssayStep.IsGxPLockedFlowCells && _lockingState.IsLockable && Is1SeriesMode;

        public bool IsGxPUnlockEnabled => !_lockingState.IsLocked;

        public bool IsGxPLockedFlowCell => _lockingState.IsLocked && AssayStep.IsGxPLockedFlowCells;

        public bool IsGxPLockableFlowCell => _lockingState.IsLockable && AssayStep.IsGxPLockedFlowCells;

        #endregion Public Properties

        private void UnlockFlowCellUsage()
        {
            SetIsGxPLockedFlowCellsValue(false);
        }

        private void LockFlowCellUsage()
        {
            SetIsGxPLockedFlowCellsValue(true);
        }

        /// <summary>
        /// The flag is written to the step and to every alternative so they stay consistent, and
        /// the four GxP properties that depend on it are re-announced. The flow path selection list
        /// is not rebuilt here.
        /// </summary>
        private void SetIsGxPLockedFlowCellsValue(bool value)
        {
            AssayStep.IsGxPLockedFlowCells = value;
            if (AssayStep.AssayStepImmobilizationAlternatives != null)
            {
                foreach (var alternative in AssayStep.AssayStepImmobilizationAlternatives)
                {
                    alternative.IsGxPLockedFlowCells = value;
                }
            }

            RaisePropertyChanged(() => IsGxPLockingAvailable);
            RaisePropertyChanged(() => IsGxPUnlockingAvailable);
            RaisePropertyChanged(() => IsGxPLockedFlowCell);
            RaisePropertyChanged(() => IsGxPLockableFlowCell);
        }

        #region Constructor

        public CycleViewModel(
            AssayStepImmobilization assayStep,
            IImmobilizationUpdateViewModelCallback callback,
            NewPositioningSettingsViewModel positioningSettingsViewModel,
            bool isCustomMode,
            LockState lockState,
            FlowPathProvider flowPathProvider,
            ActiveConfigurations activeConfigurations,
            List<MethodType> supportedMethodTypes,
            LigandTableLogicProvider ligandTableLogicProvider,
            IWellColorProvider colorProvider,
            IImmobilizationParameterProvider parameterProvider,
            IImmobilizationAssayStepModel assayStepModel,
            IProvider<string> runningBufferProvider,
            MethodBuilderMethod methodBuilderMethod)
        {
            _flowPathProvider = flowPathProvider;
            _activeConfigurations = activeConfigurations;
            _isCustomMode = isCustomMode;

            // Only the step is checked for null; the other dependencies are used directly and will
            // throw on first use if missing.
            AssayStep = assayStep ?? throw new ArgumentNullException(nameof(assayStep));
            _callback = callback;
            _positioningSettingsViewModel = positioningSettingsViewModel;
            _ligandTableLogicProvider = ligandTableLogicProvider;
            // InitialName keeps the name as loaded. Setting Name then validates it and copies it
            // to the alternatives.
            InitialName = AssayStep.Name;
            Name = AssayStep.Name;
            _lockingState = lockState;
            SupportedMethodTypes = supportedMethodTypes;
            AssayStepModel = assayStepModel;
            _runningBufferProvider = runningBufferProvider;
            _methodBuilderMethod = methodBuilderMethod;

            // Uses the first included configuration's immobilization positioning retriever; First
            // throws when no configuration is included.
            _commandViewModelFactory = new ImmobilizationCommandViewModelFactory(
                methodBuilderMethod.Method,
                parameterProvider,
                new MixPositioningGroupsRetriever(activeConfigurations.Included.First().MethodBuilderInstrumentConfiguration.PositioningGroupRetrievers.ImmobilizationConfiguration, methodBuilderMethod.Method.PositioningSettings),
                colorProvider,
                lockState);

            // Only injection and wash can be added by the user. CommandTypeToString throws for any
            // other command type.
            var addCommands =
                new List<CommandTypeViewModel>
                {
                    new CommandTypeViewModel(CommandTypeToString(CommandType.Analyte),
                        new DelegateCommand(() => AddNewCommand(CommandType.Analyte))),
                    new CommandTypeViewModel(CommandTypeToString(CommandType.Wash),
                        new DelegateCommand(() => AddNewCommand(CommandType.Wash)))
                };

            // The provider is rebuilt from the step's own flow cells with single selection on. The
            // step's flow path must match one of the instrument's immobilization selections, or
            // CreateCurrentFlowPathProvider throws.
            _flowPathProvider = CreateCurrentFlowPathProvider(AssayStep.FlowPathValue.FlowCellsInOrder, true);
            // The cycle id must be known before the model sync and the flow-cell collection, since
            // both filter by it.
            _cycleId = _ligandTableLogicProvider.GetCycleId(assayStep);

            // First sync runs before the commands and FlowPathViewModel exist; both are
            // null-checked inside.
            UpdateFromLigandTableLogicProviderToModel(null, EventArgs.Empty);
            FlowCellCollection = BuildFlowCellCollectionLigandTableLogicProvider(_ligandTableLogicProvider);
            // The provider lambda reads _commandsContainer only when invoked, so the container can
            // be created after the synchronizer.
            _commandSelectionSynchronizer = new CommandSelectionSynchronizer<IImmobilizationCommand>(
                new CommandSelectionSynchronizerCommandsProvider<IImmobilizationCommand>(() => _commandsContainer.Commands),
                this);
            List<IImmobilizationCommand> commandViewModels = CreateCommandList();
            _commandsContainer = new CommandsContainer<IImmobilizationCommand>(commandViewModels);
            // Marks the ligand injection command as selected. First throws if the template has
            // neither a ligand analyte nor a test injection command.
            commandViewModels.First(command => LigandCommand.Is(command.CommandForm.Model, CommandType.Analyte) || command.CommandForm.CommandType == CommandType.ImmobilizationLigandTestInjection).TieCommand.IsSelected = true;

            // The 1-needle family gets the six-flow-cell ligand table and flow path views; every
            // other family gets the two-flow-cell versions.
            if (_ligandTableLogicProvider.InstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                LigandTableViewModel = new LigandTableWith6FlowCellsViewModel(
                    assayStep,
                    FlowCellCollection, _lockingState, _ligandTableLogicProvider, _cycleId);
                FlowPathViewModel = new FlowPathWith6FlowCellsViewModel(addCommands, _commandsContainer, IsCustomMode, _lockingState.IsLockable, _lockingState.IsLocked, this);
            }
            else
            {
                LigandTableViewModel = new LigandTableWith2FlowCellsViewModel(
                    assayStep,
                    FlowCellCollection, _lockingState, _ligandTableLogicProvider, _cycleId);
                FlowPathViewModel = new FlowPathWith2FlowCellsViewModel(addCommands, _commandsContainer, IsCustomMode, _lockingState.IsLockable, _lockingState.IsLocked, this);
            }
            FlowPathViewModel.IsDragDropAllowed = _isCustomMode;
            // Must run after the commands and FlowPathViewModel exist, because the selection
            // setter refreshes the command view models and the aim-for command.
            InitiateFlowPathImmobilizationSelections();
            RefreshAimForCommand();
            LockFlowCellUsageCommand = new DelegateCommand(LockFlowCellUsage);
            UnlockFlowCellUsageCommand = new DelegateCommand(UnlockFlowCellUsage);
            // Subscribed last so that provider updates never reach a half-built object; Dispose
            // removes the handler.
            _ligandTableLogicProvider.LigandTableLogicUpdate += UpdateFromLigandTableLogicProviderToModel;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Copies the ligand table state into the model. It sets channel usage on the step, writes
        /// ligand names and molecular weights into this cycle's injection cycle data, and marks the
        /// injection commands as having a variable molecular weight. Color and aim-for view state
        /// are then refreshed.
        /// </summary>
        private void UpdateFromLigandTableLogicProviderToModel(object sender, EventArgs args)
        {
            var logicLigandObjects = _ligandTableLogicProvider.LigandObjectsList;

            // Channel usage is set both on the selection object and through the step, which also
            // receives the current running buffer.
            foreach (var channelSelection in AssayStep.ChannelSelections)
            {
                bool isChannelUsed = _ligandTableLogicProvider.IsChannelUsed(channelSelection.ChannelNumber, _cycleId);
                channelSelection.IsChannelUsed = isChannelUsed;
                AssayStep.SetIsChannelUsed(channelSelection.ChannelNumber, isChannelUsed, _runningBufferProvider.GetData());
            }

            CommandType[] commandTypeImmobilization = GetCommandTypeImmobilization(AssayStep);

            bool isMolecularWeightVariable = false;
            foreach (var ligand in logicLigandObjects)
            {
                // Ligand rows for other cycles are skipped.
                if (ligand.CycleId != _cycleId)
                {
                    continue;
                }

                // Looks up the injection cycle data for this ligand's channel for each relevant
                // command type; types with no matching data are dropped.
                var commandChannelCycleDatas = commandTypeImmobilization.Select(
                    type => GetCommandChannelCycleDataByCommandType(AssayStep, ligand.ChannelId, type)).
                    Where(x => x != null).ToList();
                // For a two-cell selection, the ligand must sit on the first cell of the first
                // found command's flow path; otherwise it must sit on the step's single cell.
                // Example: step {1,2} with injection on {2} applies only ligands on flow cell 2.
                // First throws if no cycle data was found.
                int channelNumberFromSelectedFlowCell = AssayStep.FlowPathValue.FlowCellsInOrder.Length == 2
                    ? commandChannelCycleDatas.First().Command.FlowPathValue.FlowCellsInOrder.First()
                    : AssayStep.FlowPathValue.FlowCellsInOrder.First();
                if (ligand.FlowCellId != channelNumberFromSelectedFlowCell)
                {
                    continue;
                }

                foreach (var channelCommand in commandChannelCycleDatas)
                {
                    channelCommand.SolutionName = ligand.LigandName;
                    // Parsed with the current culture. Text that does not parse clears the weight
                    // instead of keeping an old value.
                    if (double.TryParse(ligand.MolecularWeight, out var molecularWeight))
                    {
                        channelCommand.MolecularWeight = molecularWeight;
                        // One parsed weight anywhere in this cycle is enough to mark the commands
                        // as variable.
                        isMolecularWeightVariable = true;
                    }
                    else
                    {
                        channelCommand.MolecularWeight = null;
                    }
                }
            }

            // The flag is written only to the first cycle instance's matching commands, and only
            // when this cycle has ligand rows and at least one instance.
            if (logicLigandObjects.Any(ligand => ligand.CycleId == _cycleId) && AssayStep.CycleRunCollection.CycleInstanceList.Any())
            {
                CycleInstance cycleInstance = AssayStep.CycleRunCollection.CycleInstanceList.First();
                List<CommandCycleData> commandCycleDatas = cycleInstance.CycleDataRow.TotalCommandCycleDataList().Where(x => commandTypeImmobilization.Any(t => LigandCommand.Is(x.Command, t))).ToList();
                foreach (CommandCycleData commandCycleData in commandCycleDatas)
                {
                    commandCycleData.Command.IsMolecularWeightVariable = isMolecularWeightVariable;
                }
            }

            foreach (var command in Commands ?? Enumerable.Empty<IImmobilizationCommand>())
            {
                command.CommandForm.RefreshColor();
            }
            FlowPathViewModel?.RefreshCommands();
            RefreshAimForCommand();
        }

        /// <summary>
        /// Contact-time steps inject as an analyte; aim-for steps use both the test injection and
        /// the aim-for inject command types.
        /// </summary>
        private static CommandType[] GetCommandTypeImmobilization(AssayStepImmobilization assayStep)
        {
            return assayStep.ImmobilizationStepType == ImmobilizationStepType.ContactTime
                ? new[] { CommandType.Analyte }
                : new[] { CommandType.ImmobilizationLigandTestInjection, CommandType.ImmobilizationLigandAimForInject };
        }


        /// <summary>
        /// Creates one flow cell view model for every ligand object in the provider, without
        /// filtering by cycle, each bound to this cycle's id; ChannelCellError checks all of them.
        /// </summary>
        private ObservableCollection<FlowCellViewModel> BuildFlowCellCollectionLigandTableLogicProvider(LigandTableLogicProvider ligandTableLogicProvider)
        {

            var flowCellViewModelList = new ObservableCollection<FlowCellViewModel>();

            foreach (var flowCell in ligandTableLogicProvider.LigandObjectsList)
            {
                var flowCellViewModel = new FlowCellViewModel(
                    _lockingState, ligandTableLogicProvider, flowCell.ObjectId, _cycleId);

                flowCellViewModelList.Add(flowCellViewModel);
            }
            return flowCellViewModelList;
        }

        /// <summary>
        /// Display labels for the add-command menu; any type other than analyte or wash throws.
        /// </summary>
        public static string CommandTypeToString(CommandType type)
        {
            switch (type)
            {
                case CommandType.Analyte:
                    return "Injection";
                case CommandType.Wash:
                    return "Wash";
                default:
                    throw new ArgumentException(@"Unrecognized type.", nameof(type));
            }
        }

        /// <summary>
        /// Switches to another step object. Command view models are rebuilt from
        /// AssayStepModel.CommandsInOrder rather than from the new step's template, and the ligand
        /// injection is selected again; First throws if there is none.
        /// </summary>
        public void ResetAssayStep(AssayStepImmobilization assayStep)
        {
            AssayStep = assayStep;
            Name = AssayStep.Name;

            _commandsContainer.ClearCommands();

            LigandTableViewModel.ResetAssayStep(assayStep);

            foreach (BaseImmobilizationCommand injectCommandModel in AssayStepModel.CommandsInOrder)
            {
                _commandsContainer.AddCommand(
                    CreateCommandViewModel(injectCommandModel));
            }
            _commandsContainer.Commands.First(command =>
                LigandCommand.Is(command.CommandForm.Model, CommandType.Analyte) || command.CommandForm.CommandType == CommandType.ImmobilizationLigandTestInjection).TieCommand.IsSelected = true;
        }

        /// <summary>
        /// Standard dispose pattern: the event handler is removed only on an explicit dispose, and
        /// only once; the base class is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _ligandTableLogicProvider.LigandTableLogicUpdate -= UpdateFromLigandTableLogicProviderToModel;
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the first command from the specific channelNumber and commandType.
        /// </summary>
        public static CommandChannelCycleData GetCommandChannelCycleDataByCommandType(
            AssayStepImmobilization assayStep,
            int channelNumber,
            CommandType commandTypeImmobilization)

        {
            // With no cycle instances, a fresh command with empty text and zero is wrapped in a
            // channel entry that is not attached to the step, so writes to it do not reach any
            // cycle data.
            if (!assayStep.CycleRunCollection.CycleInstanceList.Any())
            {
                return new CommandChannelCycleData(CommandFactory.CreateCommand(commandTypeImmobilization, "", 0), channelNumber, "");
            }

            // Every command in the first instance is cast to BaseImmobilizationCommand, which
            // throws on any other command type.
            CommandCycleData injectCommandCycleData = assayStep.CycleRunCollection.CycleInstanceList.First().CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(x => LigandCommand.Is((BaseImmobilizationCommand)x.Command, commandTypeImmobilization));

            // Returns null when there is no matching command, no injection position row, no
            // channel with this number, or a channel that is not CommandChannelCycleData.
            return injectCommandCycleData?.PositionRows.FirstOrDefault(x => x.PositionRowType == PositionRowType.Injection)?.Channels.
                FirstOrDefault(c => c.ChannelNumber == channelNumber) as CommandChannelCycleData;
        }

        /// <summary>
        /// Only a different cycle view model is a valid drop target; dropping a cycle on itself is
        /// refused.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            var cycleViewModel = dragViewModel as CycleViewModel;
            return cycleViewModel != null && cycleViewModel != this;
        }

        /// <summary>
        /// Called by the selection synchronizer when a command is selected, so the detail pane
        /// follows that selection.
        /// </summary>
        public void CommandSelectedChanged(IImmobilizationCommand command)
        {
            SelectedCommandViewModel = command.CommandForm;
        }

        /// <summary>
        /// Mix settings go only to the first test-inject view model, which then revalidates so that
        /// errors reflect the new values.
        /// </summary>
        public void OnMixSettingsChanged(bool isMix, string mixSolution, string mixFraction)
        {
            var injectCommand = Commands?.Select(c => c.CommandForm).OfType<CommandLigandTestInjectViewModel>().FirstOrDefault();
            if (injectCommand != null)
            {
                injectCommand.IsMix = isMix;
                injectCommand.MixFractionViewModel.Value = mixFraction;
                injectCommand.MixSolutionViewModel.Value = mixSolution;
                injectCommand.Revalidate();
            }
        }

        /// <summary>
        /// Ligand table changes can alter which flow cells and channels the aim-for command may
        /// use, so its values are recomputed.
        /// </summary>
        public void OnChannelSelectionChanged()
        {
            LigandTableViewModel.OnChannelSelectionChanged();
            RefreshAimForCommand();
        }
        public void RemoveCommand(ITieCommand tieCommand)
        {
            if (tieCommand == null)
            {
                throw new ArgumentNullException(nameof(tieCommand));
            }

            // The command is removed from the model by its unique id first, then from the
            // container, and positioning settings are refreshed to match.
            int index = _commandsContainer.IndexOfCommand(tieCommand);
            var commandViewModel = _commandsContainer[index];
            IImmobilizationCommandForm commandForm = commandViewModel.CommandForm;

            int commandViewModelIndex = _commandsContainer.IndexOfCommand(commandViewModel);
            AssayStepModel.RemoveCommand(commandForm.Model.UniqueId);
            _commandsContainer.RemoveCommand(commandViewModel);
            _positioningSettingsViewModel.Refresh();

            // Selection is moved only if the removed command was the selected one.
            if (SelectedCommandViewModel != commandForm)
            {
                return;
            }

            // Reselection rule: empty list means no selection; removing the first command or
            // leaving one command selects index 0; otherwise the previous neighbor is selected.
            // Example: removing index 3 of 5 selects the new index 2.
            if (_commandsContainer.Commands.Count == 0)
            {
                SelectedCommandViewModel = null;
            }
            else if (_commandsContainer.Commands.Count == 1 || commandViewModelIndex == 0)
            {
                _commandsContainer.Commands[0].TieCommand.IsSelected = true;
            }
            else
            {
                _commandsContainer.Commands[commandViewModelIndex - 1].TieCommand.IsSelected = true;
            }
        }

        public void CopyCommand(ITieCommand tieCommand)
        {
            if (tieCommand == null)
            {
                throw new ArgumentNullException(nameof(tieCommand));
            }

            int index = _commandsContainer.IndexOfCommand(tieCommand);
            var commandViewModel = _commandsContainer[index];

            // The model makes the copy and returns its id; the view model for it is placed
            // directly after the original. Example: copying index 1 inserts at index 2.
            Guid commandId = AssayStepModel.CopyCommand(commandViewModel.CommandForm.Model.UniqueId);
            BaseImmobilizationCommand copiedCommand = AssayStepModel.CommandsInOrder.First(cmd => cmd.UniqueId == commandId);

            int placement = index + 1;
            IImmobilizationCommand viewModelCopiedCommand = CreateCommandViewModel(copiedCommand);
            _commandsContainer.InsertCommand(placement, viewModelCopiedCommand);

            // All tie commands are cleared first so that only the copy ends up selected, and the
            // detail pane and flow path view are pointed at it.
            foreach (IImmobilizationCommand command in _commandsContainer.Commands)
            {
                command.TieCommand.IsSelected = false;
            }
            viewModelCopiedCommand.TieCommand.IsSelected = true;
            _positioningSettingsViewModel.Refresh();
            SelectedCommandViewModel = viewModelCopiedCommand.CommandForm;
            FlowPathViewModel.SetSelectedCommand(viewModelCopiedCommand.TieCommand);
        }

        /// <summary>
        /// A flow cell is in use if any command's flow path view model reports it as used.
        /// </summary>
        public bool IsFlowCellInUse(int flowCellNumber)
        {
            return Commands.Any(commandViewModel => commandViewModel.CommandForm.FlowPathViewModel.IsFlowCellUsed(flowCellNumber));
        }

        /// <summary>
        /// Cycles here never mark a flow cell as a reference cell.
        /// </summary>
        public bool IsFlowCellRef(int flowCellNumber)
        {
            return false;
        }

        /// <summary>
        /// Returning false tells the caller the move was refused, which happens outside custom
        /// mode; otherwise the step's own command order is changed.
        /// </summary>
        public bool CommandMoved(int fromIndex, int toIndex)
        {
            if (!_isCustomMode)
            {
                return false;
            }
            AssayStep.MoveCommand(fromIndex, toIndex, false);
            return true;
        }

        /// <summary>
        /// Called when a command's flow path changes. A change on the ligand injection is pushed to
        /// the ligand table and copied to every other command that supports an alternative path.
        /// The aim-for command's flow cell is then kept inside its own path.
        /// </summary>
        public void FlowPathChanged(object sender)
        {
            FlowPathViewModel?.RefreshFlowPathUsage();

            // Flow path callbacks can arrive while the constructor is still building commands;
            // nothing past the usage refresh can run then.
            if (_commandsContainer == null)
                return;

            var senderFlowPathCommand = Commands.FirstOrDefault(command => command.CommandForm.FlowPathViewModel == sender);
            if ((senderFlowPathCommand != null && LigandCommand.Is(senderFlowPathCommand.CommandForm.Model, CommandType.Analyte)) || (senderFlowPathCommand != null && senderFlowPathCommand.CommandForm.CommandType == CommandType.ImmobilizationLigandTestInjection))
            {
                // Reads the injection from the template model rather than the view model, and
                // throws if the template has no ligand injection.
                var ligandInjectCommand = AssayStep.CycleTemplate.CommandList.OfType<BaseImmobilizationCommand>().First(x => LigandCommand.Is(x, CommandType.Analyte) || x.CommandType == CommandType.ImmobilizationLigandTestInjection);

                _ligandTableLogicProvider.SetSelectedFlowCellsOnLigand(
                    _cycleId, ligandInjectCommand.FlowPathValue.FlowCellsInOrder.ToList(),
                    _flowPathProvider.IsSingleSelected);

                foreach (var immobilizationCommand in AssayStep.CycleTemplate.CommandList.OfType<BaseImmobilizationCommand>()
                        .Where(x => x.SupportsAlternativePath && x != ligandInjectCommand))
                {
                    // Commands already on the injection's cells are left alone; the others get a
                    // new flow path value and their view models are refreshed.
                    if (immobilizationCommand.FlowPathValue.FlowCellsInOrder
                        .SequenceEqual(ligandInjectCommand.FlowPathValue.FlowCellsInOrder))
                    {
                        continue;
                    }

                    immobilizationCommand.FlowPathValue =
                        new FlowPathValue(ligandInjectCommand.FlowPathValue.FlowCellsInOrder);

                    var command = Commands.FirstOrDefault(x => x.CommandForm.BaseCommandModel == immobilizationCommand);
                    command?.CommandForm.RefreshFlowPath(command.CommandForm.FlowPathViewModel.FlowPathProvider, false);
                }
            }
            FlowPathViewModel?.RefreshCommands();


            // Example: an aim-for command with path {3,4} and flow cell 1 gets flow cell 3.
            var command1 = AssayStep.CycleTemplate.CommandList?.OfType<LigandAimForImmobilizationCommand>().FirstOrDefault();
            if (command1 != null && !command1.FlowPathValue.FlowCellsInOrder.Contains(command1.FlowCell))
            {
                command1.FlowCell = command1.FlowPathValue.FlowCellsInOrder.First();
            }

            RefreshAimForCommand();
        }

        /// <summary>
        /// Later selections rebuild the flow path list and refresh the provider, because the
        /// selectable cells come from the ligand table provider and are read again each time.
        /// </summary>
        public void StepItemSelected(object sender)
        {
            if (_hasBeenSelected)
            {
                FlowPathSelectionImmobilizationViewModels = GetFlowPathSelections();
                _ligandTableLogicProvider.RefreshOnCycleChange();
            }

            _hasBeenSelected = true;
        }

        /// <summary>
        /// Rebuilds the list and reselects the entry with the same cells. If none matches, the
        /// setter ignores the null and the old entry object remains selected.
        /// </summary>
        public void UpdateUsedFlowCells()
        {
            var selected = SelectedFlowPathSelectionImmobilizationViewModel;
            FlowPathSelectionImmobilizationViewModels = GetFlowPathSelections();

            SelectedFlowPathSelectionImmobilizationViewModel = FlowPathSelectionImmobilizationViewModels.FirstOrDefault(fp => fp.FlowPathValue.FlowCellsInOrder.SequenceEqual(selected.FlowPathValue.FlowCellsInOrder));
        }

        /// <summary>
        /// Releases this cycle's id in the shared ligand table provider, for use when the cycle
        /// itself is removed.
        /// </summary>
        public void DisposeCycleInLigandTableLogicProvider()
        {
            _ligandTableLogicProvider.DisposeCycle(_cycleId);
        }

        private bool CommandError()
        {
            return Commands.Any(command => command.CommandForm.HasErrors);
        }

        private bool ChannelCellError()
        {
            return FlowCellCollection.Any(flowCell => flowCell.HasErrors);
        }

        public void TriggerHasErrorUpdate()
        {
        }

        #endregion Public Methods

        /// <summary>
        /// Example with step cells {3,4}: injections get {3,4}, washes get an empty path, and an
        /// aim-for command's flow cell becomes 3. First throws if the step has no flow cells.
        /// </summary>
        private void UpdateFlowPathInCommandModel()
        {
            foreach (var command in AssayStep.CycleTemplate.CommandList.OfType<BaseImmobilizationCommand>())
            {
                if(command is WashImmobilizationCommand)
                {
                    command.FlowPathValue = new FlowPathValue(new int[0]);
                }
                else
                {
                    command.FlowPathValue = new FlowPathValue(AssayStep.FlowPathValue.FlowCellsInOrder);
                }
                
                var ligandAimForCommand = command as LigandAimForImmobilizationCommand;
                if (ligandAimForCommand != null)
                {
                    ligandAimForCommand.FlowCell = AssayStep.FlowPathValue.FlowCellsInOrder.First();
                }
            }
        }

        /// <summary>
        /// Only command view models whose model is an immobilization command get the new provider.
        /// </summary>
        private void UpdatePossibleFlowPathSelections()
        {
            foreach (var viewModel in Commands)
            {
                if (viewModel.CommandForm.BaseCommandModel is BaseImmobilizationCommand)
                {
                    viewModel.CommandForm.RefreshFlowPath(_flowPathProvider, true);
                }
            }
        }

        /// <summary>
        /// Finds the instrument selection whose normal path equals the given cells in order; First
        /// throws if none matches. If an alternative path exists, it is listed before the normal
        /// path; otherwise the normal path is the only one.
        /// </summary>
        private FlowPathProvider CreateCurrentFlowPathProvider(int[] availableFlowCells, bool isSingleSelect)
        {
            var immobilizationFlowPath = FlowPathHelper.GetCurrentImmobilizationFlowPath(_activeConfigurations.Included).Value;
            var flowPathSelection = immobilizationFlowPath.ImmobilizationFlowPathSelections.First(x => x.NormalFlowPath.SequenceEqual(availableFlowCells));

            FlowPathProvider flowPathProvider;
            if (flowPathSelection.AlternativeFlowPath != null)
            {
                flowPathProvider =
                    new FlowPathProvider(
                        immobilizationFlowPath.FlowCells,
                        new List<Solrato.Platform20.Control.Interfaces.MultiSystem.InstrumentFlowPath>
                        {
                            new Solrato.Platform20.Control.Interfaces.MultiSystem.InstrumentFlowPath(flowPathSelection.AlternativeFlowPath, new IReadOnlyCollection<int>[0]),
                            new Solrato.Platform20.Control.Interfaces.MultiSystem.InstrumentFlowPath(flowPathSelection.NormalFlowPath, new IReadOnlyCollection<int>[0])
                        },
                        isSingleSelect);
            }
            else
            {
                flowPathProvider =
                    new FlowPathProvider(
                        immobilizationFlowPath.FlowCells,
                        new List<Solrato.Platform20.Control.Interfaces.MultiSystem.InstrumentFlowPath>
                        {
                            new Solrato.Platform20.Control.Interfaces.MultiSystem.InstrumentFlowPath(flowPathSelection.NormalFlowPath, new IReadOnlyCollection<int>[0])
                        },
                        isSingleSelect);
            }

            return flowPathProvider;
        }

        private void InitiateFlowPathImmobilizationSelections()
        {
            var fp = GetFlowPathSelections();
            SelectedFlowPathSelectionImmobilizationViewModel = fp.FirstOrDefault(x => x.FlowPathValue.FlowCellsInOrder.SequenceEqual(AssayStep.FlowPathValue.FlowCellsInOrder));
            FlowPathSelectionImmobilizationViewModels = fp;
        }

        /// <summary>
        /// Builds one entry per instrument flow path selection, in instrument order, and the index
        /// records that position. An entry is selectable when all its cells are free for this cycle
        /// and the step is not aim-for or the option supports aim-for.
        /// </summary>
        private List<FlowPathSelectionImmobilizationViewModel> GetFlowPathSelections()
        {
            var instrumentFlowPath = FlowPathHelper.GetCurrentImmobilizationFlowPath(
                _activeConfigurations.Included).Value;
            var selectableFlowCells = _ligandTableLogicProvider.SelectableFlowCells(_cycleId);

            int index = 0;
            var immobilizationFlowPathSelection = new List<FlowPathSelectionImmobilizationViewModel>();
            foreach (var flowPathSelection in instrumentFlowPath.ImmobilizationFlowPathSelections)
            {

                if (flowPathSelection.NormalFlowPath.All(i => selectableFlowCells.Contains(i)))
                {
                    bool isSelectable =
                        AssayStep.ImmobilizationStepType != ImmobilizationStepType.AimFor ||
                        flowPathSelection.IsAimForSupported;

                    string tooltip = null;
                    // In a locked procedure on a 1-series instrument without GxP-locked cells,
                    // only options with the current number of cells stay selectable. Example:
                    // current {1,2} disables {1} but keeps {3,4}.
                    if (_lockingState.IsLocked && Is1SeriesMode && !AssayStep.IsGxPLockedFlowCells &&
                             flowPathSelection.NormalFlowPath.Count != AssayStep.FlowPathValue.FlowCellsInOrder.Length)
                    {
                        isSelectable = false;
                        tooltip = "Flow cell options are restricted by the regulated procedure";
                    }

                    // The display text lists the cells joined by a comma and a space, for example
                    // "1, 2".
                    immobilizationFlowPathSelection.Add(new FlowPathSelectionImmobilizationViewModel(
                        new FlowPathValue(flowPathSelection.NormalFlowPath.ToArray()), flowPathSelection.IsAimForSupported,
                        string.Join(", ", flowPathSelection.NormalFlowPath),
                        isSelectable, index, tooltip));
                }
                else
                {
                    // Options using cells taken by another step are listed but disabled, with an
                    // explanatory tooltip.
                    immobilizationFlowPathSelection.Add(new FlowPathSelectionImmobilizationViewModel(
                        new FlowPathValue(flowPathSelection.NormalFlowPath.ToArray()), flowPathSelection.IsAimForSupported,
                        string.Join(", ", flowPathSelection.NormalFlowPath),
                        false, index, "Flow cell option is not available due to flow cell usage in another step"));
                }
                index++;
            }

            return immobilizationFlowPathSelection;
        }

        private List<IImmobilizationCommand> CreateCommandList()
        {
            var commandList = new List<IImmobilizationCommand>();

            // The foreach casts each template command to BaseImmobilizationCommand and throws on
            // any other type.
            foreach (BaseImmobilizationCommand immobilizationCommand in AssayStep.CycleTemplate.CommandList)
            {
                commandList.Add(CreateCommandViewModel(immobilizationCommand));
            }

            return commandList;
        }

        /// <summary>
        /// Each command gets its own flow path model and the current flow path provider. This
        /// object serves as all three callbacks, and the selection synchronizer is shared by every
        /// command.
        /// </summary>
        private IImmobilizationCommand CreateCommandViewModel(BaseImmobilizationCommand immobilizationCommand)
        {
            var flowPathModelStrategy = new FlowPathModel(immobilizationCommand);

            // Passed to the factory as isImmobilizationX; it is true when any included
            // configuration is in the 8-needle family.
            bool isImmobilizationX = _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle);

            IImmobilizationCommand immobilizationCommandViewModel = _commandViewModelFactory.CreateImmobilizationCommand(
                immobilizationCommand,
                AssayStep,
                _flowPathProvider,
                IsCustomMode,
                isImmobilizationX,
                flowPathModelStrategy,
                this,
                this,
                this,
                _commandSelectionSynchronizer);

            return immobilizationCommandViewModel;
        }


        /// <summary>
        /// Does nothing until the commands exist or when there is no aim-for command view model.
        /// </summary>
        private void RefreshAimForCommand()
        {
            var aimForCommand = Commands?.Select(c => c.CommandForm).OfType<CommandLigandAimForViewModel>().FirstOrDefault();
            if (aimForCommand == null)
            {
                return;
            }
            aimForCommand.RefreshValues();
        }

        /// <summary>
        /// The model adds the command and returns its id. The new view model is appended, made the
        /// only selected command, and shown in the detail pane and flow path view.
        /// </summary>
        private void AddNewCommand(CommandType commandType)
        {
            Guid newCommandId = AssayStepModel.AddCommand(commandType);
            BaseImmobilizationCommand newCommand = AssayStepModel.CommandsInOrder.First(cmd => cmd.UniqueId == newCommandId);

            IImmobilizationCommand newCommandViewModel = CreateCommandViewModel(newCommand);
            _commandsContainer.AddCommand(newCommandViewModel);

            foreach (IImmobilizationCommand command in _commandsContainer.Commands)
            {
                command.TieCommand.IsSelected = false;
            }
            _commandsContainer.Commands.Last().TieCommand.IsSelected = true;
            _positioningSettingsViewModel.Refresh();
            SelectedCommandViewModel = newCommandViewModel.CommandForm;
            FlowPathViewModel.SetSelectedCommand(newCommandViewModel.TieCommand);
        }

        /// <summary>
        /// Redraws the flow path view's commands so that color changes made elsewhere are shown.
        /// </summary>
        public void RefreshCommandColor()
        {
            FlowPathViewModel?.RefreshCommands();
        }

        /// <summary>
        /// Reasons produced by IsAimForAllowedForCommandsDefined; only AimForAllowed enables
        /// aim-for, and each other value selects a tooltip.
        /// </summary>
        private enum AimForAllowedType
        {
            SelectedFlowCellDoNotSupportAimFor = 0,
            AimForDefinitionDoNotContainCommands = 1,
            AimForAllowed = 2,
            AimForDefinitionIsNotAvailable = 3
        }
    }
}
