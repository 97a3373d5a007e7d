/*
 * Backs the method-definition page of an immobilization method editor. It loads the chip types
 * from the ImmobilizationMethodModel, picks one, and rebuilds a StepQueueEditableViewModel of
 * cycle and set-temperature items from the method's assay steps. User actions such as adding,
 * copying, removing, moving or merging steps, switching chip type or entering custom mode are
 * routed through this class. That keeps the model, the shared LigandTableLogicProvider and the
 * step queue in line with each other. The constructor fills the chip list and selects a chip
 * before the queue exists, so that first SelectedChip assignment skips all queue-related work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.Immobilization.Models;
using Solrato.Platform20.Control.Immobilization.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.DAL.Entity.Models;
using MethodBuilderImmobilizationStepType = Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization.ImmobilizationStepType;
using AssayStepImmobilization = Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization.AssayStepImmobilization;
using AssayStepTemperatures = Solrato.Platform20.Common.MethodBuilderModel.Models.AssayStepTemperatures;
using FlowPathValue = Solrato.Platform20.Common.MethodBuilderModel.Models.FlowPathValue;

namespace Solrato.Platform20.Control.Immobilization.ViewModels {
    public partial class ImmobilizationMethodViewModel : ValidationBase, IImmobilizationUpdateViewModelCallback, IStepQueueEditableViewModelCallback, IStepQueueViewModelCallback
    {
        private bool _disposed;
        private ICommand _customModeCommand;
        private ChipTypeViewModel _selectedChip;
        private readonly IControlSoftware _controlSoftware;
        private bool _isEnabled;
        /// <summary>
        /// The step content shown in the editor; it may be a CycleViewModel or a
        /// SetTemperaturesViewModel.
        /// </summary>
        private IStepQueueItemContentViewModel _selectedStepContent;
        private readonly IDialogService _dialogService;
        private readonly IWellColorProvider _wellColorProvider;
        private readonly FlowPathProvider _flowPathProvider;
        private readonly ActiveConfigurations _activeConfigurations;
        private readonly MethodBuilderMethod _methodBuilderMethod;
        /// <summary>
        /// Taken from the model in the constructor and handed to every cycle view model, so all
        /// cycles share one record of ligand and flow-cell use.
        /// </summary>
        private LigandTableLogicProvider _ligandTableLogicProvider;
        private readonly IPositioningHandler _positioningHandler;
        /// <summary>
        /// Local copy of the running buffer; the RunningBuffer setter also writes it through to the
        /// method.
        /// </summary>
        private string _runningBuffer;

        protected MethodTemplate Model { get; }

        public NewPositioningSettingsViewModel PositioningSettingsViewModel { get; }

        public StepQueueEditableViewModel StepQueueViewModel { get; }

        /// <summary>
        /// Order matters here: the chip list is filled and a chip selected before
        /// StepQueueViewModel is created, and the queue is built before the existing steps are
        /// turned into queue items.
        /// </summary>
        public ImmobilizationMethodViewModel(MethodTemplate methodTemplate, bool newMethod, ImmobilizationMethodModel immobilizationMethodModel, NewPositioningSettingsViewModel positioningSettingsViewModel, IPositioningHandler positioningHandler, bool isGxpMode, bool isGxpPublished, IControlSoftware controlSoftware, IDialogService dialogService, ILogHandler logHandler, IWellColorProvider wellColorProvider, FlowPathProvider flowPathProvider, ActiveConfigurations activeConfigurations, MethodBuilderMethod methodBuilderMethod)
        {
            Model = methodTemplate;
            IsGxpMode = isGxpMode;
            IsGxpPublished = isGxpPublished;
            _positioningHandler = positioningHandler;

            ILogger logger = logHandler.GetLogger(typeof(ImmobilizationMethodViewModel));
            logger.Debug("Entering ImmobilizationMethodViewModel Constructor");
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _wellColorProvider = wellColorProvider;
            _flowPathProvider = flowPathProvider;
            _activeConfigurations = activeConfigurations;
            _methodBuilderMethod = methodBuilderMethod;

            _ligandTableLogicProvider = immobilizationMethodModel.LigandTableLogicProvider;

            ImmobilizationMethodModel = immobilizationMethodModel;

            PositioningSettingsViewModel = positioningSettingsViewModel;

            // Assigned through the property rather than the field, so the value goes through the
            // same validation and write-back as a user edit.
            RunningBuffer = ImmobilizationMethodModel.Method.RunningBuffer;

            // The collection must exist before InitializeChipType adds to it.
            ChipTypeCollection = new ObservableCollection<ChipTypeViewModel>();
            InitializeChipType();

            string chipType = null;
            // The stored chip name is used when the method already holds a non-temperature step,
            // belongs to a folder, or no chip is docked. Otherwise chipType stays null and
            // SelectChip falls back to the docked chip.
            if (ImmobilizationMethodModel.AnyNotTemperatureStepExist() || Model.Folder != null || _controlSoftware.CurrentChip == null)
            {
                chipType = ImmobilizationMethodModel.Method.StoredChip;
            }
            // StepQueueViewModel is still null here, so the SelectedChip setter finds no cycles to
            // discard and does not rebuild the add-step list.
            SelectChip(chipType);

            // Created after the chip is chosen, so the add-step list already holds that chip's
            // methods.
            StepQueueViewModel = new StepQueueEditableViewModel(CreateAvailableMethodsList(), isGxpMode, isGxpPublished, this);
            if (ImmobilizationMethodModel.Method.AssaySteps != null)
            {
                // Rebuilds queue items in the stored order of AssaySteps; an assay step of neither
                // handled type gets no queue item.
                foreach (var assayStep in ImmobilizationMethodModel.Method.AssaySteps)
                {
                    var assayStepImmobilization = assayStep as AssayStepImmobilization;
                    if (assayStepImmobilization != null)
                    {
                        // The step's stored Name doubles as the key used to look up the chip's
                        // supported method types.
                        CreateAndAddCycleViewModel(assayStepImmobilization, assayStepImmobilization.Name);
                    }
                    var temperatureStep = assayStep as AssayStepTemperatures;
                    if (temperatureStep != null)
                    {
                        StepQueueViewModel.CreateNewStep(new SetTemperaturesViewModel(IsGxpMode, IsGxpPublished, temperatureStep, ImmobilizationMethodModel.Method, ImmobilizationMethodModel.ActiveConfigurations.GetValidTempsConfiguration, _methodBuilderMethod));
                    }
                }
            }
            SelectedStepContent = StepQueueViewModel.FirstQueueItemContent;
            if (StepQueueViewModel.Count > 0)
            {
                StepQueueViewModel.LastQueueItem.IsSelected = true;
            }
            // Both flags follow newMethod, so IsEnabled starts false when an existing method is
            // opened.
            ShowAddCycle = newMethod;
            IsEnabled = newMethod;
            logger.Debug("Exiting ImmobilizationMethodViewModel Constructor");
        }

        /// <summary>
        /// Supported method types come from the selected chip's method whose key equals the initial
        /// name. With no chip or no matching key, FirstOrDefault yields a default pair whose Value
        /// is null. The list is then built from the step itself: its own type first, then one entry
        /// per alternative. For example, a ContactTime step with one AimFor alternative gives
        /// [ContactTime, AimFor]. The cycle is registered with the ligand provider before its view
        /// model is created.
        /// </summary>
        private StepQueueItemViewModel CreateAndAddCycleViewModel(AssayStepImmobilization assayStepImmobilization, string assayStepInitialName)
        {
            List<MethodType> supportedMethodTypes = null;
            if (SelectedChip != null)
            {
                supportedMethodTypes = SelectedChip.Chip.ChipMethods.FirstOrDefault(x => x.Key == assayStepInitialName).Value;
            }
            if (supportedMethodTypes == null)
            {
                supportedMethodTypes = new List<MethodType> { assayStepImmobilization.ImmobilizationStepType == MethodBuilderImmobilizationStepType.ContactTime ? MethodType.ContactTime : MethodType.AimFor };
                foreach (var step in assayStepImmobilization.AssayStepImmobilizationAlternatives)
                {
                    supportedMethodTypes.Add(step.ImmobilizationStepType == MethodBuilderImmobilizationStepType.AimFor ? MethodType.AimFor : MethodType.ContactTime);
                }
            }
            _ligandTableLogicProvider.AddNewCycle(assayStepImmobilization);
            
            return StepQueueViewModel.CreateNewStep(CreateCycleViewModel(assayStepImmobilization, supportedMethodTypes, _ligandTableLogicProvider));
        }

        /// <summary>
        /// Only the first call does work. Each cycle in the queue and its flow cells are disposed,
        /// and the model reference is dropped. The base Dispose is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && ImmobilizationMethodModel != null)
                {
                    foreach (var viewModel in StepQueueViewModel.StepQueueItems)
                    {
                        RemoveCycleViewModelEventHandlers(viewModel.Content as CycleViewModel);
                    }

                    ImmobilizationMethodModel = null;
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// True for any selected step, temperature steps included; it is raised again whenever
        /// SelectedStepContent changes.
        /// </summary>
        public bool IsAnyCycleSelected
        {
            get { return SelectedStepContent != null; }
        }

        /// <summary>
        /// Gets the chips type collection
        /// </summary>
        public ObservableCollection<ChipTypeViewModel> ChipTypeCollection { get; }

        /// <summary>
        /// Gets or sets the selected chip type
        /// </summary>
        public ChipTypeViewModel SelectedChip
        {
            get
            {
                return _selectedChip;
            }
            set
            {
                // Null and the current chip are ignored, so an empty chip list never clears the
                // selection.
                if (_selectedChip == value || value == null)
                {
                    return;
                }

                // In custom mode cycles are kept whatever the new chip supports.
                if (!IsCustomMode)
                {
                    //find cycles to delete
                    var cyclesToRemove = new List<CycleViewModel>();
                    if (StepQueueViewModel != null)
                    {
                        foreach (var queueItemViewModel in StepQueueViewModel.StepQueueItems)
                        {
                            var cycleViewModel = queueItemViewModel.Content as CycleViewModel;
                            // A cycle counts as incompatible when its assay step name is not a key
                            // in the new chip's methods.
                            if (cycleViewModel != null && !value.ChipMethods.Keys.Contains(cycleViewModel.AssayStep.Name))
                            {
                                cyclesToRemove.Add(cycleViewModel);
                            }
                        }
                    }
                    if (cyclesToRemove.Any())
                    {
                        //display a warning and delete cycles
                        var cycleNames = cyclesToRemove.Select(x => x.Name).ToList();
                        var cycleNamesConcatenated = "";
                        foreach (var cycleName in cycleNames.Distinct())
                        {
                            if (cycleNamesConcatenated.Length > 0)
                            {
                                cycleNamesConcatenated += ", ";
                            }
                            cycleNamesConcatenated += "\"" + cycleName + "\"";
                        }
                        string message = "The " + (cycleNames.Count < 2 ? " cycle " : " cycles ") + cycleNamesConcatenated + " cannot be used with the selected chip type " + value.Name + "." + Environment.NewLine +
                                         (cycleNames.Count < 2 ? "This cycle" : "These cycles") + " will be discarded if chip type is changed.\n";

                        // Cancel returns before anything changes, leaving the old chip and every
                        // cycle in place.
                        if (_dialogService.ShowMessageBox(message, new[]
                                {   new DialogCommandButtonViewModel("Change and _discard", DialogResponse.Yes, false, true),
                                    new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false)},
                             DialogImage.Warning) == DialogResponse.Cancel)
                        {
                            return;
                        }

                    }
                    if (StepQueueViewModel != null)
                    {
                        // Each discarded cycle is removed from the model, then from the queue,
                        // then released from the ligand provider by its cycle id.
                        foreach (var cycleVM in cyclesToRemove)
                        {
                            ImmobilizationMethodModel.RemoveCycle(cycleVM.AssayStep);
                            StepQueueViewModel.RemoveStepWithContent(cycleVM, false);
                            _ligandTableLogicProvider.DisposeCycle(cycleVM.CycleId);
                        }
                        // If the selected step was discarded, the selection moves to the first
                        // remaining item, or stays null when the queue is empty.
                        if (cyclesToRemove.Contains(SelectedStepContent))
                        {
                            SelectedStepContent = null;
                            if (StepQueueViewModel.Count > 0)
                            {
                                SelectedStepContent = StepQueueViewModel.FirstQueueItemContent;
                            }
                        }
                    }

                }
                // The model's selected chip follows, and the add-step list is rebuilt so it offers
                // only the new chip's methods.
                _selectedChip = value;
                ImmobilizationMethodModel.SelectedChip = _selectedChip.Chip;
                if (StepQueueViewModel != null)
                {
                    StepQueueViewModel.AvailableStepTypeViewModels = CreateAvailableMethodsList();
                }
            }
        }

        /// <summary>
        /// Set to null by Dispose; most members dereference it without checking.
        /// </summary>
        public ImmobilizationMethodModel ImmobilizationMethodModel { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public bool ShowAddCycle { get; set; }

        public bool IsGxpPublished { get; }

        public bool IsGxpMode { get; }

        public void RefreshCycleInstancesAndRunPositioning()
        {
            ImmobilizationMethodModel.RefreshCycleInstancesAndRunPositioning(_positioningHandler);
        }

        public void Save()
        {
            ImmobilizationMethodModel.Save();
        }

        /// <summary>
        /// First throws InvalidOperationException when no ligand object matches the given channel
        /// and flow-cell pair.
        /// </summary>
        public bool IsSpotSelected(int channelId, int fcId)
        {
            var ligandObject = _ligandTableLogicProvider.LigandObjectsList.First(l => l.ChannelId == channelId && l.FlowCellId == fcId);
            return ligandObject.IsUsed;
        }

        /// <summary>
        /// One entry per method of the selected chip, each adding a cycle of that method, followed
        /// by a "Set temperature" entry that is always present and always last.
        /// </summary>
        private List<StepQueueItemTypeSelectionViewModel> CreateAvailableMethodsList()
        {
            var result = new List<StepQueueItemTypeSelectionViewModel>();
            if (SelectedChip?.ChipMethods != null)
            {
                foreach (var chipMethod in SelectedChip.ChipMethods)
                {
                    // Each command captures its own chip method entry.
                    var chipMethod1 = chipMethod;
                    result.Add(new StepQueueItemTypeSelectionViewModel(chipMethod.Key, new DelegateCommand(() => AddNewCycle(chipMethod1))));
                }
            }
            result.Add(new StepQueueItemTypeSelectionViewModel("Set temperature", new DelegateCommand(AddNewSetTemperatureStep)));
            return result;
        }

        /// <summary>
        /// Chip view models keep the model's chip order, which SelectDockedChip's last fallback
        /// depends on.
        /// </summary>
        private void InitializeChipType()
        {
            foreach (var chip in ImmobilizationMethodModel.Chips)
            {
                var chipViewModel = new ChipTypeViewModel(chip);
                ChipTypeCollection.Add(chipViewModel);
            }
        }

        protected void AddNewCycle(KeyValuePair<string, List<MethodType>> chipMethod)
        {
            // In custom mode the cycle name gets a suffix, for example key "X" becomes "X custom",
            // while the key is still passed to the model for lookup.
            var cycleName = IsCustomMode ? chipMethod.Key + " custom" : chipMethod.Key;
            var assayStep = ImmobilizationMethodModel.AddNewAssayStep(chipMethod.Key, cycleName, chipMethod.Value);

            // The model returns null when it cannot create the step; the user then sees an error
            // and no queue item is added.
            if (assayStep != null)
            {
                var cycle = CreateCycleViewModel(assayStep, chipMethod.Value, _ligandTableLogicProvider);
                StepQueueViewModel.CreateAndSelectNewStep(cycle);
                return;
            }

            _dialogService.ShowMessageBoxError("Unable to create new step");
        }

        private void AddNewSetTemperatureStep()
        {
            // The step is created in the model first, then wrapped and selected in the queue.
            var step = ImmobilizationMethodModel.AddTemperatureStep();
            StepQueueViewModel.CreateAndSelectNewStep(new SetTemperaturesViewModel(IsGxpMode, IsGxpPublished, step, ImmobilizationMethodModel.Method, ImmobilizationMethodModel.ActiveConfigurations.GetValidTempsConfiguration, _methodBuilderMethod));
        }

        private CycleViewModel CreateCycleViewModel(AssayStepImmobilization assayStep, List<MethodType> supportedMethodTypes, LigandTableLogicProvider ligandTableLogicProvider)
        {
            // The running buffer is passed as a delegate, so the cycle reads the method's current
            // value each time rather than a copy taken now.
            var cycle = new CycleViewModel(assayStep, this, PositioningSettingsViewModel, ImmobilizationMethodModel.Method.IsCustomMode, new LockState(IsGxpMode, IsGxpPublished), _flowPathProvider, _activeConfigurations, supportedMethodTypes, ligandTableLogicProvider, _wellColorProvider, ImmobilizationMethodModel, ImmobilizationMethodModel.GetAssayStepModel(assayStep.TransientUniqueId), new DelegateProvider<string>(() => ImmobilizationMethodModel.Method.RunningBuffer), _methodBuilderMethod);
            // Positioning settings are refreshed after every cycle view model is created.
            PositioningSettingsViewModel.Refresh();
            return cycle;
        }

        /// <summary>
        /// Null input, such as the content of a temperature step, is ignored. Null flow-cell
        /// entries are skipped before the cycle itself is disposed.
        /// </summary>
        private static void RemoveCycleViewModelEventHandlers(CycleViewModel cycleViewModel)
        {
            if (cycleViewModel == null)
            {
                return;
            }

            foreach (var flowCellViewModel in cycleViewModel.FlowCellCollection)
            {
                flowCellViewModel?.Dispose();
            }
            cycleViewModel.Dispose();
        }

        /// <summary>
        /// The model's active step type is always switched. The cycle view model is reset and
        /// positioning refreshed only when the step has an alternative of that type.
        /// </summary>
        public void ChangeImmobilizationStepType(CycleViewModel cycleViewModel, MethodBuilderImmobilizationStepType immobilizationStepType)
        {
            var newAssayStep = cycleViewModel.AssayStep.AssayStepImmobilizationAlternatives
                .FirstOrDefault(x => x.ImmobilizationStepType == immobilizationStepType);

            cycleViewModel.AssayStepModel.SetActiveStepType(immobilizationStepType);

            if (newAssayStep != null)
            {
                cycleViewModel.ResetAssayStep(newAssayStep);
                PositioningSettingsViewModel.Refresh();
            }
        }

        /// <summary>
        /// With no docked chip nothing is selected. Otherwise the chip type is matched
        /// case-insensitively, then an exact "CM5" name is tried, then the first chip; an empty
        /// list yields null, which the setter ignores.
        /// </summary>
        private void SelectDockedChip()
        {
            if (_controlSoftware.CurrentChip == null)
            {
                return;
            }
            var chipType = _controlSoftware.CurrentChip.ChipType;

            foreach (ChipTypeViewModel viewModel in ChipTypeCollection)
            {
                if (string.Equals(viewModel.Name, chipType, StringComparison.OrdinalIgnoreCase))
                {
                    SelectedChip = viewModel;
                    return;
                }
            }

            SelectedChip = ChipTypeCollection.FirstOrDefault(x => x.Name == "CM5") ?? ChipTypeCollection.FirstOrDefault();
        }

        /// <summary>
        /// A null or empty name defers to the docked chip. A name that matches no chip leaves the
        /// selection unchanged, which stays null during construction.
        /// </summary>
        private void SelectChip(string chipType)
        {
            if (string.IsNullOrEmpty(chipType))
            {
                SelectDockedChip();
                return;
            }

            foreach (ChipTypeViewModel viewModel in ChipTypeCollection)
            {
                if (string.Equals(viewModel.Name, chipType, StringComparison.OrdinalIgnoreCase))
                {
                    SelectedChip = viewModel;
                    return;
                }
            }
        }

        public static string StepName
        {
            get { return "1. Method definition"; }
        }


        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public ICommand CustomModeCommand => _customModeCommand ?? (_customModeCommand = new DelegateCommand(CustomMode));

        private void CustomMode()
        {
            IsCustomMode = true;
        }

        /// <summary>
        /// Stored on the model's method, not in this view model.
        /// </summary>
        public bool IsCustomMode
        {
            get
            {
                return ImmobilizationMethodModel.Method.IsCustomMode;
            }
            set
            {
                if (ImmobilizationMethodModel.Method.IsCustomMode == value)
                {
                    return;
                }

                // On a change, each cycle's name gets " custom" appended, for example "X" becomes
                // "X custom", and the cycle takes the new flag.
                ImmobilizationMethodModel.Method.IsCustomMode = value;
                foreach(var stepQueueItemViewModel in StepQueueViewModel.StepQueueItems)
                {
                    var cycleViewModel = stepQueueItemViewModel.Content as CycleViewModel;
                    if (cycleViewModel != null)
                    {
                        cycleViewModel.Name += " custom";
                        cycleViewModel.IsCustomMode = value;
                    }
                }
                RaisePropertyChanged(() => IsCustomMode);
            }
        }

        public string RunningBuffer
        {
            get
            {
                return _runningBuffer;
            }

            set
            {
                // Passes the property expression, a write-back into the method's RunningBuffer,
                // and the method's running-buffer validator applied to the new value.
                SetViewModelStringProperty(value, out _runningBuffer,
                    () => RunningBuffer,
                    (v) => ImmobilizationMethodModel.Method.RunningBuffer = v,
                    (v) => ImmobilizationMethodModel.Method.VerifyRunningBuffer().Validate(v),
                    true, true);

            }
        }

        public static int MaxTextFieldLength => 50;

        /// <summary>
        /// Returns true when there is nothing to merge or the user declines, and false after a
        /// merge has changed the queue.
        /// </summary>
        public bool MergeCyclesIfPossible()
        {
            var cyclesToMerge = ImmobilizationMethodModel.CyclesPossibleToMerge();

            if (cyclesToMerge.Count <= 0)
            {
                return true;
            }

            var messageBuilder = MergeCycleHandler.MergeMessageBuilder(cyclesToMerge);

            // Any answer other than Yes, including closing the dialog, skips the merge.
            if (_dialogService.ShowMessageBox(messageBuilder.ToString(),
                new[]
                {
                        new DialogCommandButtonViewModel("_Merge", DialogResponse.Yes, false, true),
                        new DialogCommandButtonViewModel("_Don't merge", DialogResponse.No, false, false)
                },
                DialogImage.Question) != DialogResponse.Yes)
            {
                return true;
            }

            // Must run before the queue items are removed, because it finds each cycle's id
            // through the view models still in the queue.
            MergeCyclesInBussinesObject(cyclesToMerge);

            // Each step returned by MergeCycles is removed from the model and from the queue; the
            // inner loop stops at the first matching item.
            foreach (var acceptorImm in MergeCycleHandler.MergeCycles(cyclesToMerge))
            {
                foreach (var stepQueueItemViewModel in StepQueueViewModel.StepQueueItems)
                {
                    if (stepQueueItemViewModel.Content is CycleViewModel cycleViewModel && cycleViewModel.AssayStep == acceptorImm)
                    {
                        ImmobilizationMethodModel.RemoveCycle(cycleViewModel.AssayStep);
                        StepQueueViewModel.RemoveStepWithContent(cycleViewModel, true);
                        break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For each acceptor step, its cycle view model is found in the queue. Each donor's cycle
        /// is then merged into it in the ligand provider by cycle id. An acceptor or donor with no
        /// queue item is skipped.
        /// </summary>
        private void MergeCyclesInBussinesObject(Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>> cyclesMergeDictionary)
        {
            foreach (var cyclePair in cyclesMergeDictionary)
            {
                var acceptorImm = cyclePair.Key;
                var donorImmList = cyclePair.Value;

                foreach (var acceptorItem in StepQueueViewModel.StepQueueItems)
                {
                    var acceptorCycleViewModel = acceptorItem.Content as CycleViewModel;
                    if (acceptorCycleViewModel != null && acceptorCycleViewModel.AssayStep == acceptorImm)
                    {
                        var acceptorId = acceptorCycleViewModel.CycleId;

                        foreach (var donorImm in donorImmList)
                        {
                            foreach (var donorItem in StepQueueViewModel.StepQueueItems)
                            {
                                var donorCycleViewModel = donorItem.Content as CycleViewModel;
                                if (donorCycleViewModel != null && donorCycleViewModel.AssayStep == donorImm)
                                {
                                    var donorId = donorCycleViewModel.CycleId;

                                    _ligandTableLogicProvider.MergeCycle(acceptorId, donorId);
                                    break;
                                }
                            }
                        }
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// A change also raises IsAnyCycleSelected, which is derived from this value.
        /// </summary>
        public IStepQueueItemContentViewModel SelectedStepContent
        {
            get
            {
                return _selectedStepContent;
            }
            set
            {
                if (_selectedStepContent == value)
                {
                    return;
                }
                _selectedStepContent = value;

                RaisePropertyChanged(() => SelectedStepContent);
                RaisePropertyChanged(() => IsAnyCycleSelected);
            }
        }

        /// <summary>
        /// Null throws. A temperature step is copied through the model and wrapped in a new view
        /// model. A cycle is copied with its flow-path handling. Any other content returns null.
        /// </summary>
        public StepQueueItemViewModel CopyStep(StepQueueItemViewModel step)
        {
            if (step == null)
            {
                throw new ArgumentNullException(nameof(step));
            }
            var setTempStep = step.Content as SetTemperaturesViewModel;
            if (setTempStep != null)
            {
                var id = ImmobilizationMethodModel.CopyStep(setTempStep.Model.TransientUniqueId);
                var newSetTempStep = ImmobilizationMethodModel.GetStep<AssayStepTemperatures>(id);
                return StepQueueViewModel.CreateNewStep(new SetTemperaturesViewModel(IsGxpMode, IsGxpPublished, newSetTempStep, ImmobilizationMethodModel.Method, ImmobilizationMethodModel.ActiveConfigurations.GetValidTempsConfiguration, _methodBuilderMethod));
            }

            var cycle = step.Content as CycleViewModel;
            if (cycle == null)
            {
                return null;
            }
            var copiedCycleId = ImmobilizationMethodModel.CopyStep(cycle.AssayStep.TransientUniqueId);
            // The model returns Guid.Empty when too few unused flow cells remain for the copy.
            if (copiedCycleId == Guid.Empty)
            {
                _dialogService.ShowMessageBoxError("There are not enough unused flow cells to copy the step");
                return null;
            }
            var copyOfStep = ImmobilizationMethodModel.GetStep<AssayStepImmobilization>(copiedCycleId);

            // The copy is looked up by the source cycle's InitialName, so it gets the same
            // supported method types.
            var newStep = CreateAndAddCycleViewModel(copyOfStep, cycle.InitialName);

            // Looks in the source cycle for the flow-path entry equal to the copy's flow path;
            // First throws if there is none.
            var flowPathSelectionImmobilizationViewModel = cycle.FlowPathSelectionImmobilizationViewModels.First(f => FlowPathValue.AreEqual(f.FlowPathValue, copyOfStep.FlowPathValue));

            // If the copy aims for a ligand level on a flow path that cannot do that, the copy is
            // switched to contact time and the user is told which flow cell caused it.
            if (copyOfStep.ImmobilizationStepType == MethodBuilderImmobilizationStepType.AimFor && !flowPathSelectionImmobilizationViewModel.IsAimForSupported)
            {
                if (newStep.Content is CycleViewModel viewModel)
                {
                    viewModel.HowToImmobilizeSelection = MethodBuilderImmobilizationStepType.ContactTime;
                    string nameOfFlowCell = viewModel.SelectedFlowPathSelectionImmobilizationViewModel.DisplayName;
                    _dialogService.ShowMessageBoxInfo("Immobilization procedure was changed from Aim for ligand level to Specify contact time. Aim for ligand level is not possible to use with flow cell " + nameOfFlowCell + ".");
                }
            }

            // The copy then claims unused flow paths under its own cycle id, and the provider is
            // told its data changed.
            _ligandTableLogicProvider.AcquireUnusedFlowPaths(_ligandTableLogicProvider.GetCycleId(copyOfStep));
            _ligandTableLogicProvider.LigandTableLogicUpdated();
            return newStep;
        }

        /// <summary>
        /// The queue's indices are applied unchanged to the method's AssaySteps.
        /// </summary>
        public void StepMoved(int fromIndex, int toIndex)
        {
            ImmobilizationMethodModel.Method.AssaySteps.Move(fromIndex, toIndex);
        }

        public void ChildStepMoved(int fromIndex, int toIndex, StepQueueItemViewModel stepQueueItemViewModel)
        {
            // The immobilization queue holds cycles and temperature steps only, none with child steps.
        }

        /// <summary>
        /// For a cycle, its flow cells are marked unused and its step leaves the model. For a
        /// temperature step, the step leaves the model and compatibility is updated when a method
        /// builder is present. The queue item is removed in both cases, and an empty queue clears
        /// the selection.
        /// </summary>
        public void StepRemoved(IStepQueueItemContentViewModel step)
        {
            if (step is CycleViewModel cycleViewModel)
            {
                foreach (FlowCellViewModel flowCellViewModel in cycleViewModel.FlowCellCollection)
                {
                    flowCellViewModel.IsUsed = false;
                }
                ImmobilizationMethodModel.RemoveCycle(cycleViewModel.AssayStep);
            }

            var temperatureStep = step as SetTemperaturesViewModel;
            if (temperatureStep != null)
            {
                ImmobilizationMethodModel.RemoveCycle(temperatureStep.Model);
                _methodBuilderMethod?.UpdateCompatibility();
            }
            StepQueueViewModel.RemoveStepWithContent(step, false);

            if (StepQueueViewModel.Count == 0)
            {
                SelectedStepContent = null;
            }
        }
    }
}
