/*
 * Edits one method: it builds a tree of step view models from the method's assay steps, hosts the
 * concentration-unit and flow-cell-usage editors, and keeps the model's step list and the step
 * queue in step as steps are added, moved, copied, removed or turned into repetitions (child
 * steps). The constructor fills the step queue, and child view models then call back into this
 * class through the callback interfaces it implements. The command view model factory's
 * FlowPathProvider is shared state: it is rebuilt from the general provider and the used flow
 * cells at construction and on every flow-cell apply. Every assay step view model gets three event
 * handlers, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    /// <summary>
    /// Implements the callback interfaces so the step queue and the two editors can report moves,
    /// removals, copies and apply/close actions back to this view model.
    /// </summary>
    public class MethodViewModel : ValidationBase, IEditConcentrationUnitsViewModelCallback,
                                   IEditFlowCellUsageViewModelCallback, IStepQueueEditableViewModelCallback,
                                   IStepQueueViewModelCallback, IGeneralSettingsViewModel
    {
        /// <summary>
        /// Used only to call UpdateGroups after a copied step has been set up.
        /// </summary>
        private readonly PositioningSettingsViewModel _positioningSettingsViewModel;
        /// <summary>
        /// Must not be null. It supplies the valid-temperatures configuration for set-temperature
        /// steps and decides whether the Analyte concentration entry is listed.
        /// </summary>
        private readonly ActiveConfigurations _activeConfigurations;
        /// <summary>
        /// Handed unchanged to every AssayStepViewModel built here.
        /// </summary>
        private readonly List<CommandType> _availableCommandTypes;
        /// <summary>
        /// The general provider holding every flow path. It is never replaced;
        /// CreateCurrentFlowPathProvider derives the subset for the current used cells from it each
        /// time.
        /// </summary>
        private readonly FlowPathProvider _flowPathProvider;
        private bool _isDisposed;
        /// <summary>
        /// Raised through RaisePropertyChanged; set by OpenEditConcentrationUnits and cleared by
        /// ConcentrationUnitsEditingClose.
        /// </summary>
        private bool _isEditConcentrationUnitsActive;
        /// <summary>
        /// Raised through RaisePropertyChanged; set by OpenEditFlowCellUsage and cleared by
        /// FlowCellUsageEditingClose.
        /// </summary>
        private bool _isEditFlowCellUsageActive;
        /// <summary>
        /// Backing field for SelectedStepContent; Dispose sets it to null.
        /// </summary>
        private IStepQueueItemContentViewModel _selectedAssayStep;
        /// <summary>
        /// Built once in the constructor before any step view model exists, then shared by every
        /// AssayStepViewModel.
        /// </summary>
        private IList<AssayStepTypeViewModel> _assayStepTypesList;
        private const string PolyCommandDisabledTooltip = "Poly command is not available for single flow cell usage";
        private const string InjectAndEluteCommandToolTip = "Inject and elute requires that all six flow cells are in use";
        /// <summary>
        /// Snapshot of the reference cells from the last apply (or construction). RefreshFlowPaths
        /// needs the old selection to move commands from the old cells to the new ones.
        /// </summary>
        private List<int> _lastReferenceFlowCells;
        /// <summary>
        /// Snapshot of the used cells from the last apply (or construction), paired with
        /// _lastReferenceFlowCells.
        /// </summary>
        private List<int> _lastUsedFlowCells;
        
        /// <summary>
        /// The method being edited. Its AssaySteps order is kept in step with the top-level queue
        /// items.
        /// </summary>
        private Method Model { get; }

        public MethodBuilderMethod MethodBuilderMethod { get; }

        private MethodBuilderCommandViewModelFactory MethodBuilderCommandViewModelFactory { get; }

        public StepQueueEditableViewModel StepQueueViewModel { get; }

        /// <summary>
        /// Selecting an assay step that has command forms but no selected tie command selects its
        /// first tie command. This relies on TieCommands having at least one entry whenever
        /// CommandForms does; otherwise ElementAt(0) throws.
        /// </summary>
        public IStepQueueItemContentViewModel SelectedStepContent
        {
            get { return _selectedAssayStep; }

            set
            {
                // Reference equality stops repeated notifications and repeated auto-selection when
                // the same step is set again.
                if (_selectedAssayStep == value)
                {
                    return;
                }

                _selectedAssayStep = value;
                var assayStepViewModel = _selectedAssayStep as AssayStepViewModel;
                if ((assayStepViewModel != null) &&
                    assayStepViewModel.CommandForms.Any() &&
                    !assayStepViewModel.TieCommands.Any(x => x.IsSelected))
                {
                    // This Select triggers a check in the AssayStepViewModel that updates
                    // the SelectedCommand to the first ITieCommand in the 
                    // ObservableCollection<ITieCommand> TieCommands
                    assayStepViewModel.TieCommands.ElementAt(0).IsSelected = true;
                }

                // IsAnyAssayStepSelected is derived from this value, so both notifications are
                // raised together.
                RaisePropertyChanged(() => SelectedStepContent);
                RaisePropertyChanged(() => IsAnyAssayStepSelected);
            }
        }

        public bool IsAnyAssayStepSelected
        {
            get { return SelectedStepContent != null; }
        }

        public EditConcentrationUnitsViewModel EditConcentrationUnitsViewModel { get; }

        public bool IsEditConcentrationUnitsActive
        {
            get { return _isEditConcentrationUnitsActive; }
            set
            {
                if (_isEditConcentrationUnitsActive == value)
                {
                    return;
                }

                _isEditConcentrationUnitsActive = value;
                RaisePropertyChanged(() => IsEditConcentrationUnitsActive);
            }
        }

        /// <summary>
        /// Reloads the editor from the model before showing it, so it opens on the current
        /// settings.
        /// </summary>
        public void OpenEditConcentrationUnits()
        {
            EditConcentrationUnitsViewModel.UpdateViewModel();
            IsEditConcentrationUnitsActive = true;
        }

        /// <summary>
        /// The order matters. The editor writes to the model first, every command form then reads
        /// the new unit, and last the general settings display name is updated. The editor stays
        /// open; closing is a separate call.
        /// </summary>
        public void ConcentrationUnitsEditingApply()
        {
            EditConcentrationUnitsViewModel.UpdateModel();
            SetCommandsConcentrationUnit();
            GeneralSettingsViewModel.UpdateConcentrationUnitsDisplayName();
        }

        public void ConcentrationUnitsEditingClose()
        {
            IsEditConcentrationUnitsActive = false;
        }

        /// <summary>
        /// GetAllAssayStepViewModels includes child steps, so repetition steps are updated too.
        /// Set-temperature steps are skipped because they are not AssayStepViewModels.
        /// </summary>
        private void SetCommandsConcentrationUnit()
        {
            // update the concentration unit for all level commands, conc., and dilutions.
            var allAssayStepViewModels = GetAllAssayStepViewModels();
            foreach (var assayStepViewModel in allAssayStepViewModels)
            {
                foreach (var commandForm in assayStepViewModel.CommandForms)
                {
                    commandForm.UpdateConcentrationUnit();
                }
            }
        }

        public EditFlowCellUsageViewModel EditFlowCellUsageViewModel { get; }

        public bool IsEditFlowCellUsageActive
        {
            get { return _isEditFlowCellUsageActive; }
            set
            {
                if (_isEditFlowCellUsageActive == value)
                {
                    return;
                }

                _isEditFlowCellUsageActive = value;
                RaisePropertyChanged(() => IsEditFlowCellUsageActive);
            }
        }

        /// <summary>
        /// Fixed at construction and forwarded to every child view model and to the factory's
        /// LockState.
        /// </summary>
        public bool IsGxPMode { get; }

        public bool IsGxPPublished { get; }

        /// <summary>
        /// Has a public setter, although the constructor is what assigns it.
        /// </summary>
        public GeneralSettingsViewModel GeneralSettingsViewModel { get; set; }

        public bool IsGeneralSettingsPanelExpanded { get; set; }

        /// <summary>
        /// Runs in this order: the parameter model is refreshed, every parameter is revalidated
        /// (the predicate accepts all), each queue item and its content re-evaluate their error
        /// state, and compatibility is recomputed last. The explicit StepQueueItemViewModel type in
        /// the foreach casts each item, so any other item type throws InvalidCastException.
        /// </summary>
        public void DataCollectionRateChanged()
        {
            MethodBuilderMethod.ParameterModel.Refresh();
            MethodBuilderMethod.ParameterModel.RevalidateParameters(x => true);
            // revalidate StepQueueItemViewModel
            var StepQueueItems = StepQueueViewModel.GetAllStepsAndChildren();
            foreach (StepQueueItemViewModel stepQueueItem in StepQueueItems)
            {
                stepQueueItem.TriggerHasErrorUpdate();
                // A step or it's children may be dependent on the Data Collection Rate,
                // so call TriggerHasErrorUpdate for the content as well
                stepQueueItem.Content.TriggerHasErrorUpdate();
            }
            

            MethodBuilderMethod.UpdateCompatibility();
        }

        /// <summary>
        /// Loads the editor from the model before showing it.
        /// </summary>
        public void OpenEditFlowCellUsage()
        {
            EditFlowCellUsageViewModel.UpdateViewModel(Model);
            IsEditFlowCellUsageActive = true;
        }

        /// <summary>
        /// The editor writes the new selection into the model first, so Model.UseFlowCells and
        /// Model.ReferenceFlowCells hold the new values while the snapshots still hold the old
        /// ones. Command flow cells are then remapped, compatibility recomputed, and poly /
        /// inject-and-elute availability reset.
        /// </summary>
        public void FlowCellUsageEditingApply()
        {
            EditFlowCellUsageViewModel.UpdateModel(Model);
            ApplyUsedAndReferenceFlowCellSelections();
            MethodBuilderMethod.UpdateCompatibility();
            UpdateCommandAvailability();
        }

        public void FlowCellUsageEditingClose()
        {
            IsEditFlowCellUsageActive = false;
        }

        /// <summary>
        /// A read-only list of 14 units in fixed display order. As an instance initializer it runs
        /// before the constructor body, so it already exists when EditConcentrationUnitsViewModel
        /// and the command-type list are built.
        /// </summary>
        public IList<ConcentrationUnitTypeViewModel> ConcentrationUnitTypes { get; } = new ReadOnlyCollection
            <ConcentrationUnitTypeViewModel>(new List<ConcentrationUnitTypeViewModel>
            {
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.uM),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.mM),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.nM),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.pM),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.ng_per_ml),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.ug_per_ml),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.mg_per_ml),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.Percent),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.Unit),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.M),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.pg_per_ml),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.vp_per_ml),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.g_per_l),
                new ConcentrationUnitTypeViewModel(ConcentrationUnit.cells_per_ml)
            });

        /// <summary>
        /// Builds a provider with only the paths the used cells can form: each single cell, each
        /// consecutive pair, two overlapping quads when six cells are used, and the whole set when
        /// there are more than two. Each path copies its reference choices from the general path
        /// with exactly the same cell sequence. SequenceEqual is order-sensitive, and First throws
        /// InvalidOperationException if no path matches. Example with cells {1,2,3,4}: singles
        /// 1,2,3,4, then pairs [1,2] and [3,4], then [1,2,3,4], giving seven paths.
        /// </summary>
        public static FlowPathProvider CreateCurrentFlowPathProvider(FlowPathProvider generalFlowPathProvider, IReadOnlyCollection<int> usedFlowCells)
        {
            var paths = new List<InstrumentFlowPath>();
            var pairFlowCells = new List<int>();

            foreach (var useFlowCell in usedFlowCells)
            {
                var references = generalFlowPathProvider.FlowPaths.First(x => x.FlowCells.SequenceEqual(new List<int> { useFlowCell }))
                    .PossibleReferenceFlowCellsSelections;
                paths.Add(new InstrumentFlowPath(new[] { useFlowCell }, references));

                // Pairs are formed from consecutive entries in order: 1st+2nd, 3rd+4th and so on.
                // With an odd count the last cell is left without a pair path; for {1,2,3} only
                // [1,2] is added.
                pairFlowCells.Add(useFlowCell);

                if (pairFlowCells.Count == 2)
                {
                    references = generalFlowPathProvider.FlowPaths.First(x => x.FlowCells.SequenceEqual(pairFlowCells))
                        .PossibleReferenceFlowCellsSelections;
                    paths.Add(new InstrumentFlowPath(pairFlowCells.ToArray(), references));
                    pairFlowCells.Clear();
                }
            }
            // With six cells this adds the first four and the last four (Skip(2).Take(4)), for
            // example [1,2,3,4] and [3,4,5,6]. Six cells give 6 singles, 3 pairs, 2 quads and 1
            // full path, 12 in total.
            if (usedFlowCells.Count == 6)
            {
                var references1 =
                    generalFlowPathProvider.FlowPaths.First(
                        x => x.FlowCells.SequenceEqual(usedFlowCells.Take(4).ToList())).PossibleReferenceFlowCellsSelections;
                paths.Add(new InstrumentFlowPath(usedFlowCells.Take(4).ToList(), references1));

               var references2 =
                    generalFlowPathProvider.FlowPaths.First(
                        x => x.FlowCells.SequenceEqual(usedFlowCells.Skip(2).Take(4).ToList())).PossibleReferenceFlowCellsSelections;
                paths.Add(new InstrumentFlowPath(usedFlowCells.Skip(2).Take(4).ToList(), references2));

            }

            // The test is > 2 rather than >= 2 because the pair loop already added the full set
            // when exactly two cells are used.
            if (usedFlowCells.Count > 2)
            {
                var references = generalFlowPathProvider.FlowPaths.First(x => x.FlowCells.SequenceEqual(usedFlowCells))
                    .PossibleReferenceFlowCellsSelections;
                paths.Add(new InstrumentFlowPath(usedFlowCells, references));
            }

            // OrderBy is stable, so paths of equal size keep the order they were added in: singles
            // first, then pairs, quads and the full set.
            paths = paths.OrderBy(f => f.FlowCells.Count).ToList();
            return new FlowPathProvider(generalFlowPathProvider.FlowCells, paths, true);
        }

        /// <summary>
        /// The order of construction matters. The queue must exist before steps are added. The
        /// step-type list and the factory must exist before AssayStepViewModelConstruction runs.
        /// The factory's provider is switched to the current-cell provider before any command form
        /// is built. Parent lists, units and the default selection need the finished queue. Only
        /// activeConfigurations and methodBuilderMethod are null-checked.
        /// </summary>
        internal MethodViewModel(Method model, MethodBuilderMethod methodBuilderMethod,
            PositioningSettingsViewModel positioningSettingsViewModel, ActiveConfigurations activeConfigurations,
            IReadOnlyCollection<AssayStepType> assayStepTypes, IEnumerable<InjectionType> injectionTypes,
            List<CommandType> availableCommandTypes, FlowPathProvider flowPathProvider,
            IControlsHandler controlsHandler, bool isDilutionSupported, bool isPreWashSupported, bool isGxPMode,
            bool isGxPPublished)
        {
            _positioningSettingsViewModel = positioningSettingsViewModel;
            _activeConfigurations = activeConfigurations ?? throw new ArgumentNullException("activeConfigurations");
            _availableCommandTypes = availableCommandTypes;
            _flowPathProvider = flowPathProvider;
            Model = model;
            MethodBuilderMethod = methodBuilderMethod ?? throw new ArgumentNullException("methodBuilderMethod");
            IsGxPMode = isGxPMode;
            IsGxPPublished = isGxPPublished;
            // Passing this as the callback is fine here because the DelegateCommands built for
            // each step type call CreateAndSelectNewStep only when they are executed, not now.
            StepQueueViewModel = new StepQueueEditableViewModel(CreateAvailableQueueStepTypesList(assayStepTypes),
                isGxPMode, isGxPPublished, this);
            EditConcentrationUnitsViewModel = new EditConcentrationUnitsViewModel(
                CreateCommandTypeWithConcentrationList(), ConcentrationUnitTypes, isGxPMode, isGxPPublished, this);
            CreateAssayStepTypeList(assayStepTypes);
            MethodBuilderCommandViewModelFactory = new MethodBuilderCommandViewModelFactory(injectionTypes,
                new LockState(IsGxPMode, IsGxPPublished), isDilutionSupported, isPreWashSupported,
                methodBuilderMethod.ParameterModel, controlsHandler,
            new GroupColorProviderAdapter(new MethodBuilderWellColorProvider()), new MethodRefresher(model, methodBuilderMethod.ParameterModel))
            {
                // Starts out with the general provider; it is replaced by the current-cell
                // provider a few lines below.
                FlowPathProvider = flowPathProvider
            };
            GeneralSettingsViewModel = new GeneralSettingsViewModel(model, activeConfigurations, this, isGxPMode, isGxPPublished);
            EditFlowCellUsageViewModel = new EditFlowCellUsageViewModel(flowPathProvider, isGxPMode, isGxPPublished,
                PolyCommandDisabledTooltip, InjectAndEluteCommandToolTip, this);
            EditFlowCellUsageViewModel.UpdateViewModel(model);
            // From here on the factory sees only the paths the used cells can form, so command
            // forms built for existing steps below use the same paths as after a flow-cell apply.
            MethodBuilderCommandViewModelFactory.FlowPathProvider = CreateCurrentFlowPathProvider(_flowPathProvider, Model.UseFlowCells);

            // Rebuilds the view-model tree from the model, with each step's child steps attached
            // as queue children.
            foreach (var step in Model.AssaySteps)
            {
                AddNewStep(step);
            }

            UpdateAllParentList();
            SetCommandsConcentrationUnit();
            SetDefaultSelectedStep();
            // The first snapshots, so the first apply compares against the selection the method
            // was loaded with.
            _lastReferenceFlowCells = Model.ReferenceFlowCells;
            _lastUsedFlowCells = Model.UseFlowCells;
            IsGeneralSettingsPanelExpanded = true;
        }

        /// <summary>
        /// The snapshots are overwritten only after RefreshFlowPaths has used them as the old
        /// values; updating them earlier would make old and new look identical.
        /// </summary>
        private void ApplyUsedAndReferenceFlowCellSelections()
        {
            RefreshRefFlowPaths();
            // The argument order differs from the parameter order: new use, new reference, then
            // old reference.
            RefreshFlowPaths(_flowPathProvider, _lastUsedFlowCells, Model.UseFlowCells, Model.ReferenceFlowCells,
                _lastReferenceFlowCells);
            _lastReferenceFlowCells = Model.ReferenceFlowCells;
            _lastUsedFlowCells = Model.UseFlowCells;
            GeneralSettingsViewModel.UpdateSelectedFlowCells();
        }

        /// <summary>
        /// Collects every model command before anything changes, then installs the new provider on
        /// the factory before commands are updated so any newly built form uses it. Each assay step
        /// (children included) then refreshes its paths, hands the new provider to each command
        /// form and re-evaluates its error state. Set-temperature items are skipped.
        /// </summary>
        private void RefreshFlowPaths(FlowPathProvider flowPathProvider, IReadOnlyCollection<int> oldUseFlowCells,
            IReadOnlyCollection<int> newUseFlowCells, IReadOnlyCollection<int> newReferenceFlowCells,
            IReadOnlyCollection<int> oldReferenceFlowCells)
        {
            var allCommands = Model.AllCommands().ToList();
            var newFlowPathProvider = CreateCurrentFlowPathProvider(flowPathProvider, newUseFlowCells);
            MethodBuilderCommandViewModelFactory.FlowPathProvider = newFlowPathProvider;
            UpdateCommandFlowCells(oldUseFlowCells, oldReferenceFlowCells, newUseFlowCells,
                newReferenceFlowCells, allCommands);
            var assaySteps = StepQueueViewModel.GetAllStepsAndChildren();

            foreach (var step in assaySteps)
            {
                var assayStepViewModel = step.Content as AssayStepViewModel;
                if (assayStepViewModel != null)
                {
                    assayStepViewModel.RefreshFlowPaths();
                    foreach (var commandForm in assayStepViewModel.CommandForms)
                    {
                        commandForm.RefreshFlowPath(newFlowPathProvider);
                    }
                    step.TriggerHasErrorUpdate();
                }
            }
        }

        /// <summary>
        /// Pairs each assay step's model with a CaptureAdder for that step's view model and passes
        /// everything to MethodBuilderFlowCellUpdater, which remaps command flow cells from the old
        /// selection to the new one.
        /// </summary>
        private void UpdateCommandFlowCells(IReadOnlyCollection<int> oldUseFlowCells, IReadOnlyCollection<int> oldReferenceFlowCells, IReadOnlyCollection<int> newUseFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells, IReadOnlyCollection<BaseCommand> allCommands)
        {
            List<AssayStepAndCaptureAdder> assayStepAndCaptureAdders = GetAllAssayStepViewModels()
                                                                       .Select(a => new AssayStepAndCaptureAdder(a.Model, new CaptureAdder(a))).ToList();

            MethodBuilderFlowCellUpdater.UpdateCommandFlowCells(oldUseFlowCells, oldReferenceFlowCells, allCommands,
                newUseFlowCells, newReferenceFlowCells, allCommands, assayStepAndCaptureAdders, true);
        }

        /// <summary>
        /// Includes child steps and drops set-temperature contents. Select and OfType are deferred,
        /// so the sequence is walked again on each enumeration.
        /// </summary>
        private IEnumerable<AssayStepViewModel> GetAllAssayStepViewModels()
        {
            return StepQueueViewModel.GetAllStepsAndChildren().Select(s => s.Content).OfType<AssayStepViewModel>();
        }

        private void RefreshRefFlowPaths()
        {
            var allAssaySteps = GetAllAssayStepViewModels();
            foreach (var step in allAssaySteps)
            {
                step.RefreshFlowPaths();
            }
        }

        /// <summary>
        /// Applies the current used-cell rules to every assay step, children included.
        /// </summary>
        private void UpdateCommandAvailability()
        {
            var allAssaySteps = GetAllAssayStepViewModels();
            foreach (var step in allAssaySteps)
            {
                UpdateCommandAvailability(step);
            }
        }

        /// <summary>
        /// Poly is enabled unless exactly one cell is used, so it is enabled for 0, 2 or 6 cells.
        /// Inject and elute is enabled only for exactly six cells. The two tooltip constants
        /// describe these disabled states.
        /// </summary>
        private void UpdateCommandAvailability(AssayStepViewModel assayStepViewModel)
        {
            assayStepViewModel.IsAddPolyCommandEnabled = (Model.UseFlowCells.Count != 1);
            assayStepViewModel.IsAddInjectAndEluteCommandEnabled = (Model.UseFlowCells.Count == 6);
        }

        /// <summary>
        /// Each step type gets a command that captures its own stepType, so choosing an entry
        /// creates a step of that type. The result is cast to the base type the queue expects.
        /// </summary>
        private IList<StepQueueItemTypeSelectionViewModel> CreateAvailableQueueStepTypesList(
            IEnumerable<AssayStepType> availableStepTypes)
        {
            return availableStepTypes
                .Select(stepType => new AssayStepTypeViewModel(stepType, new DelegateCommand(() => CreateAndSelectNewStep(stepType))))
                .Cast<StepQueueItemTypeSelectionViewModel>().ToList();
        }

        /// <summary>
        /// CreateNewQueueContentItem has already added the model step, so the queue entry and the
        /// model match. The parent lists are then rebuilt so the new step can be chosen as a
        /// parent.
        /// </summary>
        public void CreateAndSelectNewStep(AssayStepType stepType)
        {
            StepQueueViewModel.CreateAndSelectNewStep(CreateNewQueueContentItem(stepType));
            UpdateAllParentList();
        }

        /// <summary>
        /// Refreshes every assay step, children included; set-temperature steps are not refreshed
        /// here.
        /// </summary>
        public void Refresh()
        {
            var stepContents = GetAllAssayStepViewModels();
            foreach (var stepContent in stepContents)
            {
                stepContent.Refresh();
            }
        }

        /// <summary>
        /// Mirrors a top-level queue move into the model. The indices must be top-level indices,
        /// which are valid in both lists because each top-level model step has exactly one
        /// top-level queue item.
        /// </summary>
        public void StepMoved(int fromIndex, int toIndex)
        {
            Model.AssaySteps.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Removes the parameter entries for the step and each of its children first. A top-level
        /// step is then removed from the model's step list, and a repetition is removed from its
        /// parent's child list instead. Set-temperature steps are removed from the model only.
        /// Compatibility is recomputed, and the selection is cleared once the queue is empty.
        /// </summary>
        public void StepRemoved(IStepQueueItemContentViewModel stepViewModel)
        {
            var assayStepViewModel = stepViewModel as AssayStepViewModel;
            if (assayStepViewModel != null)
            {
                MethodBuilderMethod.ParameterModel.RemoveAssayStep(assayStepViewModel.Model.TransientUniqueId);
                foreach (var childStep in assayStepViewModel.Model.ChildSteps)
                {
                    MethodBuilderMethod.ParameterModel.RemoveAssayStep(childStep.TransientUniqueId);
                }
                if (!assayStepViewModel.IsRepetitionUsed)
                {
                    Model.AssaySteps.RemoveStep(assayStepViewModel.Model);
                }
                else
                {
                    // Finds the parent by reference among the top-level steps and stops at the
                    // first match. If none matches, nothing is removed from the model.
                    AssayStep parentStep = null;
                    foreach (var assayStep in Model.AssaySteps)
                    {
                        if (assayStep.ChildSteps.Any(childStep => assayStepViewModel.Model == childStep))
                        {
                            parentStep = assayStep;
                        }
                        if (parentStep != null) break;
                    }
                    parentStep?.RemoveChildStep(assayStepViewModel.Model);
                }
                UpdateAllParentList();
            }
            var setTemperaturesViewModel = stepViewModel as SetTemperaturesViewModel;
            if (setTemperaturesViewModel != null)
            {
                Model.AssaySteps.RemoveStep(setTemperaturesViewModel.Model);
            }
            MethodBuilderMethod?.UpdateCompatibility();
            if (StepQueueViewModel.Count == 0)
            {
                SelectedStepContent = null;
            }
        }

        /// <summary>
        /// Only assay steps have children to move; any other content is ignored.
        /// </summary>
        public void ChildStepMoved(int fromIndex, int toIndex, StepQueueItemViewModel stepQueueItemViewModel)
        {
            var assayStepViewModel = stepQueueItemViewModel.Content as AssayStepViewModel;

            assayStepViewModel?.MoveChildStep(fromIndex, toIndex);
        }

        /// <summary>
        /// Clones the model step with its children into the same collection the original belongs
        /// to: the parent's ChildSteps for a repetition, otherwise the method's top-level steps. It
        /// then builds view models for the clone and each cloned child, subscribes handlers, and
        /// places the clone right after the original or under the original's parent. Any other
        /// content type throws ArgumentException.
        /// </summary>
        public StepQueueItemViewModel CopyStep(StepQueueItemViewModel stepViewModel)
        {
            var assayStepViewModel = stepViewModel.Content as AssayStepViewModel;
            if (assayStepViewModel != null)
            {
                var assayStepViewModelModelClone = MethodBuilderMethod.CreateAssayStepControl(assayStepViewModel.Model.TransientUniqueId).CloneAssayStepWithChildSteps(assayStepViewModel.Model,
                    assayStepViewModel.IsRepetitionUsed ? assayStepViewModel.SelectedParentAssayStep.Model.ChildSteps : Model.AssaySteps);
                AssayStepViewModel assayStepViewModelClone = AssayStepViewModelConstruction(assayStepViewModelModelClone, MethodBuilderMethod.CreateAssayStepControl(assayStepViewModelModelClone.TransientUniqueId));
                // A cloned repetition keeps the original's parent.
                if (assayStepViewModelClone.IsRepetitionUsed)
                {
                    assayStepViewModelClone.SelectedParentAssayStep = assayStepViewModel.SelectedParentAssayStep;
                }
                var stepViewModelClone = new StepQueueItemViewModel(assayStepViewModelClone, StepQueueViewModel, StepQueueViewModel, IsGxPMode, IsGxPPublished);
                InitiateAssayStepViewModel(stepViewModelClone);
                foreach (var childStep in assayStepViewModelModelClone.ChildSteps)
                {
                    
                    var childStepViewModel = AssayStepViewModelConstruction(childStep, MethodBuilderMethod.CreateAssayStepControl(childStep.TransientUniqueId));
                    childStepViewModel.SelectedParentAssayStep = assayStepViewModelClone;
                    assayStepViewModelClone.AddChild(childStepViewModel);
                    StepQueueViewModel.CreateNewChildStep(childStepViewModel, stepViewModelClone);
                    // CreateNewChildStep has just appended this child, so Children.Last() is its
                    // queue item.
                    InitiateAssayStepViewModel(stepViewModelClone.Children.Last());
                }
                // A top-level original gets its clone at the next index; otherwise the clone is
                // attached as a child of the original's parent queue item.
                if (StepQueueViewModel.StepQueueItems.Contains(stepViewModel))
                {
                    StepQueueViewModel.StepQueueItems.Insert(StepQueueViewModel.StepQueueItems.IndexOf(stepViewModel) + 1, stepViewModelClone);
                }else
                {
                    stepViewModelClone.AddChildStep(StepQueueViewModel.GetParentStep(stepViewModel));
                }
                UpdateAllParentList();
                return stepViewModelClone;
            }
            throw new ArgumentException("'step.Content' is not of expected type.");
        }

        /// <summary>
        /// Non-assay contents are left alone. Assay steps get their event handlers and a
        /// positioning-group update.
        /// </summary>
        private void InitiateAssayStepViewModel(StepQueueItemViewModel step)
        {
            AssayStepViewModel assayStep = step.Content as AssayStepViewModel;
            if (assayStep == null) return;
            AddAssayStepEventHandlers(assayStep);
            ResetPositioningGroups(step);
        }

        /// <summary>
        /// Both branches add the model step to Model.AssaySteps before the view model is built, so
        /// the caller only has to place the view model in the queue.
        /// </summary>
        public IStepQueueItemContentViewModel CreateNewQueueContentItem(AssayStepType type)
        {
            if (type == AssayStepType.SetTemperature)
            {
                return CreateNewSetTemperatureStepViewModel();
            }
            var stepViewModel = CreateNewAssayStepViewModel(type);
            return stepViewModel;
        }

        /// <summary>
        /// The returned model step is cast to AssayStepTemperatures, so AddStep must return that
        /// type for SetTemperature.
        /// </summary>
        private IStepQueueItemContentViewModel CreateNewSetTemperatureStepViewModel()
        {
            var modelStep = Model.AssaySteps.AddStep(Model, AssayStepType.SetTemperature,
                Model.ChannelSelections);
            return new SetTemperaturesViewModel(IsGxPMode, IsGxPPublished, (AssayStepTemperatures)modelStep, Model,
                _activeConfigurations.GetValidTempsConfiguration, MethodBuilderMethod);
        }

        private AssayStepViewModel CreateNewAssayStepViewModel(AssayStepType type)
        {
            var modelStep = Model.AssaySteps.AddStep(Model, type, Model.ChannelSelections);
            AssayStepViewModel assayStepViewModel = AssayStepViewModelConstruction(modelStep, MethodBuilderMethod.CreateAssayStepControl(modelStep.TransientUniqueId));
            // A new Analysis step starts with one Analyte command.
            if (type == AssayStepType.Analysis)
            {
                assayStepViewModel.AddNewCommand(CommandType.Analyte);
            }
            AddAssayStepEventHandlers(assayStepViewModel);
            return assayStepViewModel;
        }

        /// <summary>
        /// Does not subscribe event handlers; every caller does that. It applies the current poly /
        /// inject-and-elute availability to the new step.
        /// </summary>
        private AssayStepViewModel AssayStepViewModelConstruction(AssayStep assayStep,
            IAssayStepModel assayStepControl)
        {
            var viewModelStep = new AssayStepViewModel(Model, assayStep, assayStepControl, new MethodRefresher(Model, MethodBuilderMethod.ParameterModel),
                _assayStepTypesList,
                _availableCommandTypes, MethodBuilderCommandViewModelFactory,
                _activeConfigurations, IsGxPMode, IsGxPPublished, PolyCommandDisabledTooltip, MethodBuilderMethod, InjectAndEluteCommandToolTip);
            UpdateCommandAvailability(viewModelStep);
            return viewModelStep;
        }

        /// <summary>
        /// One entry per concentration-unit setting in the model, in model order. The Analyte entry
        /// is left out when the active configurations contain InstrumentTypeFamily.None.
        /// </summary>
        private List<CommandTypeWithConcentrationViewModel> CreateCommandTypeWithConcentrationList()
        {
            var commandTypeWithConcentrationList = new List<CommandTypeWithConcentrationViewModel>();
            bool isConfiguredForConductivityDetection = _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.None);
            foreach (var concentrationUnitSetting in Model.ConcentrationUnitSettings)
            {
                if (concentrationUnitSetting.CommandType == CommandType.Analyte && isConfiguredForConductivityDetection)
                {
                    continue;
                }
                commandTypeWithConcentrationList.Add(new CommandTypeWithConcentrationViewModel(
                    concentrationUnitSetting, ConcentrationUnitTypes, IsGxPMode, IsGxPPublished));
            }
            return commandTypeWithConcentrationList;
        }

        /// <summary>
        /// Unlike CreateAvailableQueueStepTypesList, these entries carry no create command. They
        /// are the type choices shown inside each assay step.
        /// </summary>
        private void CreateAssayStepTypeList(IEnumerable<AssayStepType> availableTypes)
        {
            var stepTypeViewModels = availableTypes.Select(assayStepType => new AssayStepTypeViewModel(assayStepType)).ToList();
            _assayStepTypesList =
            new ReadOnlyCollection<AssayStepTypeViewModel>(stepTypeViewModels);
        }

        /// <summary>
        /// Chooses the initial selection in priority order: the first top-level RmaxControl step,
        /// otherwise the first top-level Analysis step, otherwise the first queue item. A chosen
        /// assay step also gets its first tie command selected. An empty queue selects nothing.
        /// </summary>
        private void SetDefaultSelectedStep()
        {
            if (StepQueueViewModel.Count <= 0)
            {
                return;
            }
            // if there's a Run Control type in the queue, make that be the Selected one
            foreach (var step in StepQueueViewModel.StepQueueItems)
            {
                var assayStepViewModel = step.Content as AssayStepViewModel;
                if (assayStepViewModel != null && assayStepViewModel.SelectedType.AssayStepType == AssayStepType.RmaxControl)
                {
                    step.IsSelected = true;

                    if (assayStepViewModel.TieCommands.Any())
                    {
                        assayStepViewModel.TieCommands.ElementAt(0).IsSelected = true;
                    }
                    return;
                }
            }
            // Else if there's an Injection step in the queue, make that be the Selected one
            foreach (var step in StepQueueViewModel.StepQueueItems)
            {
                var assayStepViewModel = step.Content as AssayStepViewModel;
                if (assayStepViewModel != null && assayStepViewModel.SelectedType.AssayStepType == AssayStepType.Analysis)
                {
                    step.IsSelected = true;

                    if (assayStepViewModel.TieCommands.Any())
                    {
                        assayStepViewModel.TieCommands.ElementAt(0).IsSelected = true;
                    }
                    return;
                }
            }
            // Else just make the first thing in the queue be the Selected one
            StepQueueViewModel.FirstQueueItem.IsSelected = true;
            // This branch checks CommandForms but indexes TieCommands, so it relies on both being
            // non-empty together.
            var firstAssayStepViewModel = StepQueueViewModel.FirstQueueItemContent as AssayStepViewModel;
            if (firstAssayStepViewModel != null && firstAssayStepViewModel.CommandForms.Any())
            {
                firstAssayStepViewModel.TieCommands.ElementAt(0).IsSelected = true;
            }
        }

        /// <summary>
        /// Only top-level assay steps are offered as parents, so a repetition step is never offered
        /// as a parent.
        /// </summary>
        private List<AssayStepViewModel> GetPossibleParentAssaySteps()
        {
            return StepQueueViewModel.StepQueueItems.Select(stepViewModel => stepViewModel.Content as AssayStepViewModel)
                .Where(assayStepViewModel => assayStepViewModel != null).ToList();
        }

        /// <summary>
        /// Called only from the constructor. Set-temperature steps get no handlers and no children.
        /// An assay step and each of its child steps get handlers, and each child is linked to this
        /// step as its parent both in the view model and in the queue.
        /// </summary>
        private void AddNewStep(AssayStep step)
        {
            var temperaturesStep = step as AssayStepTemperatures;
            if (temperaturesStep != null)
            {
                var setTemperaturesVM = new SetTemperaturesViewModel(IsGxPMode, IsGxPPublished, temperaturesStep, Model,
                    _activeConfigurations.GetValidTempsConfiguration, MethodBuilderMethod);
                StepQueueViewModel.CreateNewStep(setTemperaturesVM);
                return;
            }
            AssayStepViewModel assayStepViewModel = AssayStepViewModelConstruction(step, MethodBuilderMethod.CreateAssayStepControl(step.TransientUniqueId));
            AddAssayStepEventHandlers(assayStepViewModel);
            StepQueueItemViewModel queueItem = StepQueueViewModel.CreateNewStep(assayStepViewModel);
            foreach (var childAssayStep in step.ChildSteps)
            {
                AssayStepViewModel childAssayStepViewModel = AssayStepViewModelConstruction(childAssayStep, MethodBuilderMethod.CreateAssayStepControl(childAssayStep.TransientUniqueId));
                childAssayStepViewModel.SelectedParentAssayStep = assayStepViewModel;
                AddAssayStepEventHandlers(childAssayStepViewModel);
                assayStepViewModel.AddChild(childAssayStepViewModel);
                StepQueueViewModel.CreateNewChildStep(childAssayStepViewModel, queueItem);
            }
        }

        /// <summary>
        /// Does nothing for non-assay contents. Collects the command forms of the step and its
        /// children, then asks the positioning settings to update its groups.
        /// </summary>
        private void ResetPositioningGroups(StepQueueItemViewModel step)
        {
            var assayStep = step.Content as AssayStepViewModel;
            if (assayStep == null)
            {
                return;
            }

            var collection = new ObservableCollection<ICommandForm>();
            foreach (var commandForm in assayStep.CommandForms)
            {
                collection.Add(commandForm);
            }

            foreach (var childStep in step.Children)
            {
                var childAssayStep = childStep.Content as AssayStepViewModel;
                if (childAssayStep != null)
                {
                    foreach (var commandForm in childAssayStep.CommandForms)
                    {
                        collection.Add(commandForm);
                    }
                }
            }
            _positioningSettingsViewModel.UpdateGroups();
        }

        /// <summary>
        /// Turning repetition on moves the step under a parent; turning it off moves it back to the
        /// top level.
        /// </summary>
        private void OnRepetitionUsedChangedHandler(object sender, EventArgs e)
        {
            var assayStep = SenderAsAssayStep(sender);
            if (assayStep.IsRepetitionUsed)
            {
                AddRepetition(assayStep);
            }
            else
            {
                RemoveRepetition(assayStep);
            }
        }

        /// <summary>
        /// For a repetition step, moves both the view-model link and the queue item from the
        /// current parent to the new parent. For other steps the change is not reflected in the
        /// queue.
        /// </summary>
        private void SelectedParentAssayStepChangedHandler(object sender, SelectedParentAssayStepEventArgs e)
        {
            AssayStepViewModel assayStep = SenderAsAssayStep(sender);
            StepQueueItemViewModel stepViewModel = StepQueueViewModel.GetStepQueueItemForContent(assayStep);
            if (!(stepViewModel.Content is AssayStepViewModel))
            {
                return;
            }
            if (assayStep.IsRepetitionUsed)
            {
                StepQueueViewModel.GetStepQueueItemForContent(e.CurrentParentAssayStepViewModel).RemoveChild(stepViewModel);
                e.CurrentParentAssayStepViewModel.RemoveChild(assayStep);
                e.NewParentAssayStepViewModel.AddChild(assayStep);
                stepViewModel.AddChildStep(StepQueueViewModel.GetStepQueueItemForContent(e.NewParentAssayStepViewModel));
            }
        }

        /// <summary>
        /// Null or any other sender type throws ArgumentException.
        /// </summary>
        private static AssayStepViewModel SenderAsAssayStep(object sender)
        {
            var assayStep = sender as AssayStepViewModel;
            if (!(sender is AssayStepViewModel))
            {
                throw new ArgumentException("Unrecognized argument", "sender");
            }
            return assayStep;
        }

        /// <summary>
        /// Detaches the step from its parent, both the queue item and the view model, then inserts
        /// the model step and its queue item directly after the parent at the top level. With the
        /// parent at index 2, the step goes to index 3. SelectedParentAssayStep is cleared last
        /// because the index lookup above still needs it.
        /// </summary>
        private void RemoveRepetition(AssayStepViewModel assayStep)
        {
            StepQueueItemViewModel stepQueueAssayStepViewModel = StepQueueViewModel.GetStepQueueItemForContent(assayStep);
            AssayStepViewModel childAssayStepViewModel = stepQueueAssayStepViewModel.Content as AssayStepViewModel;
            if (childAssayStepViewModel == null)
            {
                return;
            }
            StepQueueViewModel.GetStepQueueItemForContent(childAssayStepViewModel.SelectedParentAssayStep).RemoveChild(stepQueueAssayStepViewModel);
            childAssayStepViewModel.SelectedParentAssayStep.RemoveChild(childAssayStepViewModel);
            int index = StepQueueViewModel.IndexOfQueueItem(StepQueueViewModel.GetStepQueueItemForContent(childAssayStepViewModel.SelectedParentAssayStep));

            Model.AssaySteps.AddStep(index + 1, assayStep.Model);
            StepQueueViewModel.InsertQueueItem(index + 1, stepQueueAssayStepViewModel);
            UpdateAllParentList();
            assayStep.SelectedParentAssayStep = null;
        }

        /// <summary>
        /// Removes the step from the top level, then picks its parent: the nearest assay step above
        /// its old index, or else the first assay step in the queue. For a queue [A, T, B] with T a
        /// set-temperature step, toggling B (index 2) scans index 1 (T, skipped) and then index 0,
        /// so A becomes the parent.
        /// </summary>
        private void AddRepetition(AssayStepViewModel assayStepViewModel)
        {
            StepQueueItemViewModel assayStepQueueItem = StepQueueViewModel.GetStepQueueItemForContent(assayStepViewModel);
            int parentIndex = StepQueueViewModel.IndexOfQueueItem(assayStepQueueItem);

            Model.AssaySteps.RemoveStep(assayStepViewModel.Model);
            StepQueueViewModel.RemoveStep(assayStepQueueItem);
            
            AssayStepViewModel selectedParentStepViewModel = null;
            if (parentIndex < 1)
            {
                selectedParentStepViewModel = GetFirstPossibleParentAssayStep();
            }
            else
            {
                // Removing the step only shifts items after it, so indices below parentIndex still
                // point at the same items.
                for (int i = parentIndex - 1; i >= 0; i--)
                {
                    if (StepQueueViewModel.StepQueueItems[i].Content is AssayStepViewModel)
                    {
                        selectedParentStepViewModel = StepQueueViewModel.StepQueueItems[i].Content as AssayStepViewModel;
                        break;
                    }
                }
                if (selectedParentStepViewModel == null)
                {
                    selectedParentStepViewModel = GetFirstPossibleParentAssayStep();
                }
            }
            assayStepViewModel.SetSelectedParentAssayStep(selectedParentStepViewModel);
            assayStepViewModel.SelectedParentAssayStep.AddChild(assayStepViewModel);
            assayStepQueueItem.AddChildStep(StepQueueViewModel.GetStepQueueItemForContent(assayStepViewModel.SelectedParentAssayStep));
            UpdateAllParentList();
        }

        /// <summary>
        /// Returns null when the queue holds no assay step.
        /// </summary>
        private AssayStepViewModel GetFirstPossibleParentAssayStep()
        {
            foreach (StepQueueItemViewModel item in StepQueueViewModel.StepQueueItems)
            {
                var content = item.Content as AssayStepViewModel;
                if (content != null)
                {
                    return content;
                }
            }
            return null;
        }

        /// <summary>
        /// Every assay step, children included, gets the same list of top-level assay steps to
        /// choose a parent from.
        /// </summary>
        private void UpdateAllParentList()
        {
            var possibleParentAssaySteps = GetPossibleParentAssaySteps();
            var allAssayStepViewModels = GetAllAssayStepViewModels();
            foreach (var assayStepViewModel in allAssayStepViewModels)
            {
                assayStepViewModel.UpdatePossibleParentAssaySteps(possibleParentAssaySteps);
            }
        }

        /// <summary>
        /// Each subscription here is matched in RemoveAssayStepEventHandlers, which Dispose calls.
        /// </summary>
        private void AddAssayStepEventHandlers(AssayStepViewModel assayStep)
        {
            assayStep.OnRepetitionUsedChanged += OnRepetitionUsedChangedHandler;
            assayStep.OnControlSampleTypeSelected += AssayStepOnOnControlSampleTypeSelected;
            assayStep.SelectedParentAssayStepChanged += SelectedParentAssayStepChangedHandler;
        }

        private void RemoveAssayStepEventHandlers(AssayStepViewModel assayStep)
        {
            assayStep.OnRepetitionUsedChanged -= OnRepetitionUsedChangedHandler;
            assayStep.OnControlSampleTypeSelected -= AssayStepOnOnControlSampleTypeSelected;
            assayStep.SelectedParentAssayStepChanged -= SelectedParentAssayStepChangedHandler;
        }

        /// <summary>
        /// A control sample type chosen in one step can affect the others, so every assay step,
        /// children included, is refreshed.
        /// </summary>
        private void AssayStepOnOnControlSampleTypeSelected(object sender, EventArgs eventArgs)
        {
            var assaySteps = GetAllAssayStepViewModels();
            foreach (var assayStep in assaySteps)
            {
                assayStep.Refresh();
            }
        }

        /// <summary>
        /// The flag stops the cleanup from running twice; base.Dispose is still called on every
        /// call. Handlers are removed before the queue is disposed because
        /// GetAllAssayStepViewModels reads the queue.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (StepQueueViewModel.StepQueueItems != null)
                    {
                        foreach (var assayStepViewModel in GetAllAssayStepViewModels())
                        {
                            RemoveAssayStepEventHandlers(assayStepViewModel);
                        }
                    }

                    StepQueueViewModel.Dispose();
                }

                _selectedAssayStep = null;
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
