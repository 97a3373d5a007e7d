/*
 * Editor-side model of one immobilization method. It keeps three shared pieces of state in step:
 * the method's assay step list, the parameter model taken from the method builder, and the ligand
 * table logic provider that owns cycles and flow paths. Adding and copying steps registers each
 * new step's transient id with the parameter model, and immobilization steps also get a ligand
 * table cycle. Removing a step undoes both. New or copied immobilization steps get a default
 * unused flow path from the current immobilization flow path configuration, and saving serializes
 * the method into the template definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.Immobilization.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;
using CommandIdentifier = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CommandIdentifier;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// Serves as the parameter provider and step factory for the immobilization editor, working on
    /// the method instance it is given rather than loading one itself.
    /// </summary>
    public class ImmobilizationMethodModel : IImmobilizationParameterProvider, IAssayStepFactory
    {
        private readonly ICommandFactory _commandFactory;
        private readonly LigandTableLogicProvider _ligandTableLogicProvider;
        /// <summary>
        /// Filled only by InitializeChip, and it keeps only chip types that list at least one
        /// method.
        /// </summary>
        private List<Chip> _chips;

        private Chip _selectedChip;

        public ActiveConfigurations ActiveConfigurations;

        public Chip SelectedChip
        {
            get => _selectedChip;
            set
            {
                // A null or unchanged value is ignored, so Method.StoredChip is only written when
                // the selection actually changes.
                if (value != null && _selectedChip != value)
                {
                    _selectedChip = value;
                    Method.StoredChip = _selectedChip.Id;
                }
            }
        }

        public IInstrument Instrument { get; protected set; }

        public MethodBuilderMethod MethodBuilderMethod { get; }
        public List<Chip> Chips => _chips;

        public ImmobilizationChemistryConfiguration ImmobilizationChemistryConfiguration { get; protected set; }

        public MethodTemplate MethodTemplate { get; set; }

        public Hotel Hotel { get; set; }

        public ImmobilizationMethod Method { get; private set; }

        public IFullParameterModel ParameterModel { get; }

        public LigandTableLogicProvider LigandTableLogicProvider => _ligandTableLogicProvider;

        public AssayStepTemperatures AddTemperatureStep()
        {
            // The step is registered with the parameter model by its transient id; the 'as' cast
            // yields null if the collection returns a step that is not a temperature step.
            var step = Method.AssaySteps.AddStep(Method, AssayStepType.SetTemperature, Method.ChannelSelections);
            ParameterModel.AddAssayStep(step.TransientUniqueId);
            return step as AssayStepTemperatures;
        }

        public IImmobilizationAssayStepModel GetAssayStepModel(Guid assayStepId)
        {
            // An unknown id, or a step that is not an immobilization step, still produces a model,
            // but with a null root step.
            var rootAssayStep = Method.AssaySteps.TryGetStepWithId(assayStepId, out var assayStep)
                ? assayStep as AssayStepImmobilization
                : null;
            return new ImmobilizationAssayStepModel(this, Method, rootAssayStep, ParameterModel, _commandFactory);
        }

        /// <summary>
        /// Only the first supported instrument type decides the family; a template with no
        /// supported types counts as not 8-needle.
        /// </summary>
        private bool Is8NeedleFamilyType => MethodTemplate.SupportedInstrumentTypes.Any() &&
                                            MethodTemplate.SupportedInstrumentTypes.First().InstrumentType
                                                .IsSeries8InstrumentType();

        public ImmobilizationMethodModel(MethodTemplate methodTemplate,
            ImmobilizationChemistryConfiguration immobilizationChemistryConfiguration, ImmobilizationMethod method,
            IEnumerable<IChipType> chipList, RackDefinitions rackDefinitions, string dockedChip,
            IInstrument instrument, ILogHandler logHandler, ActiveConfigurations activeConfigurations,
            LigandTableLogicProvider ligandTableLogicProvider, bool isGxpPublishedMode,
            MethodBuilderMethod methodBuilderMethod)
        {
            ImmobilizationChemistryConfiguration = immobilizationChemistryConfiguration;
            InitializeChip(chipList);
            MethodTemplate = methodTemplate;

            // The editor has already restored the method from the template and built the
            // method builder (parameters, positioning) on it.
            Method = method;
            MethodBuilderMethod = methodBuilderMethod;
            ParameterModel = methodBuilderMethod.ParameterModel;
            ActiveConfigurations = activeConfigurations;
            Instrument = instrument;
            Hotel = method.Hotel;

            _ligandTableLogicProvider = ligandTableLogicProvider;
            // Immobilization commands come from the guiding instrument's immobilization factory.
            _commandFactory = activeConfigurations.GuidingConfiguration.MethodBuilderInstrumentConfiguration
                .CommandFactories.ImmobilizationConfiguration;
        }

        public T GetStep<T>(Guid assayStepId) where T : AssayStep
        {
            // Returns null both when the id is not in the method and when the step is not of type
            // T.
            return Method.AssaySteps.TryGetStepWithId(assayStepId, out var assayStep) ? assayStep as T : null;
        }

        public AssayStepImmobilization AddNewAssayStep(string methodName, string assayStepName,
            IEnumerable<MethodType> methodTypes)
        {
            AssayStepImmobilization assayStepWithCycle = null;
            // Nothing is created when the ligand table refuses a new cycle, and the method then
            // returns null.
            if (_ligandTableLogicProvider.CanNewCycleBeCreated())
            {
                var stepTypes = methodTypes
                    .Select(type => type.MapByName<ImmobilizationStepType>());
                foreach (var stepType in stepTypes)
                {
                    // The first method type that yields a step becomes the main step. If an
                    // earlier type yields null, the next one is tried as the main step.
                    if (assayStepWithCycle == null)
                    {
                        assayStepWithCycle = CreateAssayStepWithCycle(methodName, assayStepName, stepType);
                    }
                    else
                    {
                        // Later method types become alternatives of the main step and take over
                        // its same-ligand-for-all-channels flag.
                        var newAssayStepAlternative =
                            CreateAssayStepWithCycle(methodName, assayStepName, stepType);
                        newAssayStepAlternative.SetSameLigandForAllChannels =
                            assayStepWithCycle.SetSameLigandForAllChannels;
                        assayStepWithCycle.AssayStepImmobilizationAlternatives.Add(newAssayStepAlternative);
                    }
                }
            }

            // The main step is added to the method and registered first; then its ligand table
            // cycle is created, unused flow paths are claimed for it, and the copy-to-all flag is
            // applied to that cycle.
            if (assayStepWithCycle != null)
            {
                Method.AssaySteps.AddStep(assayStepWithCycle);
                ParameterModel.AddAssayStep(assayStepWithCycle.TransientUniqueId);

                var cycleId = _ligandTableLogicProvider.AddNewCycle(assayStepWithCycle);
                _ligandTableLogicProvider.AcquireUnusedFlowPaths(cycleId);

                _ligandTableLogicProvider.SetCopyToAllForCycle(cycleId, assayStepWithCycle.SetSameLigandForAllChannels);
            }


            return assayStepWithCycle;
        }

        public AssayStepImmobilization CreateAssayStepWithCycle(string methodName, string assayStepName,
            ImmobilizationStepType methodType)
        {
            var assayStepTemplateCollection = ImmobilizationChemistryConfiguration.AssayStepTemplates;
            if (assayStepTemplateCollection == null)
            {
                return null;
            }

            // A template matches only when both its name and its type, mapped by name, equal the
            // requested ones.
            var assayStepTemplate = assayStepTemplateCollection.FirstOrDefault(step =>
                step.Name == methodName && step.Type.MapByName<ImmobilizationStepType>() == methodType);
            if (assayStepTemplate == null)
            {
                return null;
            }

            ImmobilizationFlowPathSelection immobilizationFlowPathSelection;
            // On 8-needle instruments the template's default flow path length sets how many flow
            // cells are requested, and 0 falls back to 1. Other instruments always request one
            // flow cell.
            if (Is8NeedleFamilyType)
            {
                immobilizationFlowPathSelection =
                    GetDefaultUnUsedFlowPath(assayStepTemplate.Default8NeedleFlowPathLength != 0
                        ? assayStepTemplate.Default8NeedleFlowPathLength
                        : 1);
            }
            else
            {
                immobilizationFlowPathSelection = GetDefaultUnUsedFlowPath(1);
            }


            // When no suitable unused flow path exists, no step is created and the caller receives
            // null.
            if (immobilizationFlowPathSelection.NormalFlowPath == null)
            {
                return null;
            }

            // New ChannelSelection objects are built from each channel's number and used flag, so
            // the step does not hold the method's own selection instances.
            var channelSelections = Method.ChannelSelections.Select(item =>
                new ChannelSelection(item.ChannelNumber, item.IsChannelUsed)).ToList();
            AssayStepImmobilization newAssayStep = AssayStepFactory.CreateAssayStep(assayStepTemplate,
                channelSelections,
                new FlowPathValue(immobilizationFlowPathSelection.NormalFlowPath.ToArray()),
                Method,
                methodType, _commandFactory, Is8NeedleFamilyType);


            // The step name is taken from the caller's argument.
            newAssayStep.Name = assayStepName;

            // Molecular weights on analyte ligand commands are cleared after creation.
            SetDefaultMolecularWeight(newAssayStep);

            return newAssayStep;
        }

        /// <summary>
        /// Walks every cycle instance, every command's cycle data, every position row and every
        /// channel. For commands that are analyte ligand commands it sets the channel's molecular
        /// weight to null. The method is static, so it needs no model instance.
        /// </summary>
        public static void SetDefaultMolecularWeight(AssayStep assayStep)
        {
            foreach (var commandChannelCycleData in
                from cycleInstance in assayStep.CycleRunCollection.CycleInstanceList
                from commandCycleData in cycleInstance.CycleDataRow.TotalCommandCycleDataList()
                from positionRow in commandCycleData.PositionRows
                from commandChannelData in positionRow.Channels
                where LigandCommand.Is((BaseImmobilizationCommand)commandCycleData.Command,
                      CommandType.Analyte)
                select commandChannelData)
            {
                commandChannelCycleData.MolecularWeight = null;
            }
        }

        /// <summary>
        /// Picks a flow path selection of numberOfFlowCells cells whose cells are all selectable.
        /// On 8-needle instruments the single-cell path on cell 2 is preferred. Otherwise the
        /// preferred start cell follows the last occupied cell. For example, with configured cells
        /// 1 to 6 and cells 3 to 6 selectable, the occupied cells are 1 and 2, the last one is 2,
        /// and paths starting at cell 3 come first.
        /// </summary>
        public ImmobilizationFlowPathSelection GetDefaultUnUsedFlowPath(int numberOfFlowCells)
        {
            // Stays 1 when no cell is occupied or either list is null.
            var flowCellIdToSet = 1;

            var selectableFlowCells = _ligandTableLogicProvider.SelectableFlowCells(0);

            var configuration = FlowPathHelper.GetCurrentImmobilizationFlowPath(ActiveConfigurations.Included).Value;

            // OrderByDescending on a bool puts true first and keeps the configuration order
            // otherwise, so the preferred path is simply tried first.
            if (_ligandTableLogicProvider.InstrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle)
            {
                return configuration.ImmobilizationFlowPathSelections
                    .OrderByDescending(i => i.NormalFlowPath.Count == 1 && i.NormalFlowPath.First() == 2)
                    .FirstOrDefault(i => i.NormalFlowPath.Count == numberOfFlowCells &&
                                         i.NormalFlowPath.All(cell => selectableFlowCells.Contains(cell)));
            }

            if (selectableFlowCells != null && configuration.FlowCells != null)
            {
                // Except keeps the order of configuration.FlowCells, so Last() is the highest
                // configured cell that is not selectable.
                var flowCellsOccupied = configuration.FlowCells.Except(selectableFlowCells).ToList();
                if (flowCellsOccupied.Count > 0)
                {
                    var lastFlowCell = flowCellsOccupied.Last();
                    // When cell 6 is occupied, the start wraps around to the first selectable
                    // cell, as long as any remain.
                    if (lastFlowCell == 6 && selectableFlowCells.Count != 0)
                    {
                        flowCellIdToSet = selectableFlowCells.First();
                    }
                    else
                    {
                        lastFlowCell += 1;
                        flowCellIdToSet = lastFlowCell;
                    }
                }
            }

            // The preference ordering is only a hint. The first selection of the requested size
            // with all cells selectable is returned, and if none match the result is the default
            // value.
            return configuration.ImmobilizationFlowPathSelections
                .OrderByDescending(i =>
                    i.NormalFlowPath.Count == numberOfFlowCells && i.NormalFlowPath.First() == flowCellIdToSet)
                .FirstOrDefault(i => i.NormalFlowPath.Count == numberOfFlowCells &&
                                     i.NormalFlowPath.All(cell => selectableFlowCells.Contains(cell)));
        }

        public void RemoveCycle(AssayStep assayStep)
        {
            // Steps that are not in this method are ignored.
            if (Method.AssaySteps.Contains(assayStep))
            {
                Method.AssaySteps.RemoveStep(assayStep);
                ParameterModel.RemoveAssayStep(assayStep.TransientUniqueId);
                if (assayStep is AssayStepImmobilization assayStepImmobilization)
                {
                    // The cycle id is looked up before the cycle is disposed. The alternatives are
                    // then unregistered from the parameter model as well, because each has its own
                    // transient id.
                    var cycleId = _ligandTableLogicProvider.GetCycleId(assayStepImmobilization);
                    _ligandTableLogicProvider?.DisposeCycle(cycleId);

                    foreach (var alternativeStep in assayStepImmobilization.AssayStepImmobilizationAlternatives)
                    {
                        ParameterModel.RemoveAssayStep(alternativeStep.TransientUniqueId);
                    }
                }
            }
        }

        public IParameterContext CreateCommandParameterFacade(Guid assayStepTransientUniqueId, Guid commandUniqueId)
        {
            // The identifier's third part is left as Guid.Empty.
            return new CommandParameterContext(ParameterModel,
                new CommandIdentifier(assayStepTransientUniqueId, commandUniqueId, Guid.Empty));
        }

        public void AddCommand(Guid assayStep, Guid command)
        {
            ParameterModel.AddCommand(assayStep, command);
        }

        public void RemoveCommand(Guid assayStep, Guid command)
        {
            ParameterModel.RemoveCommand(assayStep, command);
        }

        public Guid CopyStep(Guid assayStepId)
        {
            // An id that is not in this method throws rather than returning an empty id.
            if (!Method.AssaySteps.TryGetStepWithId(assayStepId, out var assayStepBase))
            {
                throw new ArgumentException("Step is not part of this method.", nameof(assayStepId));
            }

            var indexToInsert = Method.AssaySteps.IndexOf(assayStepBase) + 1;

            // A temperature step is cloned together with its child steps and inserted directly
            // after the original.
            if (assayStepBase is AssayStepTemperatures assayStepTemperatures)
            {
                var newTempStep = assayStepTemperatures.Clone(assayStepTemperatures.ChildSteps);
                Method.AssaySteps.AddStep(indexToInsert, newTempStep);
                ParameterModel.AddAssayStep(newTempStep.TransientUniqueId);
                return newTempStep.TransientUniqueId;
            }

            var assayStep = assayStepBase as AssayStepImmobilization;
            // In a single-channel method the copied step keeps its channel used; otherwise every
            // channel of the copy starts unused.
            var isSingleChannelMethod = Method.ChannelSelections.Count == 1;
            var channelSelections = Method.ChannelSelections.ConvertAll(x =>
                new ChannelSelection(x.ChannelNumber, isSingleChannelMethod));
            // The copy asks for as many flow cells as the original uses. If none are free,
            // Guid.Empty is returned and nothing is added.
            var immobilizationFlowPathSelection = GetDefaultUnUsedFlowPath(assayStep.FlowPathValue.FlowCellsInOrder.Length);
            if (immobilizationFlowPathSelection.NormalFlowPath == null)
            {
                return Guid.Empty;
            }

            var newStep = assayStep.Clone(Method.AssaySteps, channelSelections,
                new FlowPathValue(immobilizationFlowPathSelection.NormalFlowPath.ToArray()));

            // Unlike a temperature copy, the immobilization copy is appended at the end of the
            // step list.
            Method.AssaySteps.AddStep(newStep);
            ParameterModel.AddAssayStep(newStep.TransientUniqueId);
            // After the step is registered, cycle data rows are added to the copy and each of its
            // alternatives, groups are restored, molecular weights are cleared, and every command
            // of the cycle template is registered with the parameter model.
            newStep.AddCycleDataRow();
            foreach (var newStepAssayStepImmobilizationAlternative in newStep.AssayStepImmobilizationAlternatives)
            {
                newStepAssayStepImmobilizationAlternative.AddCycleDataRow();
            }

            AssayStepFactory.RestoreAllGroups(Method, _commandFactory, newStep);

            SetDefaultMolecularWeight(newStep);

            foreach (var baseCommand in newStep.CycleTemplate.CommandList)
            {
                AddCommand(newStep.TransientUniqueId, baseCommand.UniqueId);
            }

            return newStep.TransientUniqueId;
        }

        public IParametersValidationRouter CreateValidationRouter()
        {
            return new ParametersValidationRouter(ParameterModel);
        }

        public bool Save()
        {
            // Only the template object is updated here, with the serialized definition and the
            // format version it was written in; the method always reports success.
            MethodTemplate.Definition = PersistHandler.Persist(Method);
            MethodTemplate.DefinitionVersion = PersistHandler.PersistFormatVersion;
            return true;
        }

        public void RefreshCycleInstances()
        {
            // The method's cycle instances are refreshed before the parameter model.
            Method.RefreshCycleInstances();

            ParameterModel.Refresh();
        }

        public void RefreshCycleInstancesAndRunPositioning(IPositioningHandler positioningHandler)
        {
            // Rejects a null handler before any refresh happens.
            if (positioningHandler == null)
            {
                throw new ArgumentNullException("positioningHandler");
            }

            RefreshCycleInstances();

            // Positioning runs only after cycle instances and parameters have been refreshed.
            positioningHandler.RunPositioning(false, false);
        }

        public List<RackDefinition> AvailableRackDefinitions { get; private set; }

        private void InitializeChip(IEnumerable<IChipType> chipTypes)
        {
            // The chip list is rebuilt from scratch on each call.
            _chips = new List<Chip>();
            foreach (var chipData in chipTypes)
            {
                if (chipData.Methods != null && chipData.Methods.Count > 0)
                {
                    var chip = new Chip(chipData);
                    _chips.Add(chip);
                }
            }
        }

        public Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>> CyclesPossibleToMerge()
        {
            var list = new List<AssayStepImmobilization>();
            // Only immobilization steps are collected, in method order, and grouping them into
            // mergeable cycles is left to MergeCycleHandler.
            foreach (var step in Method.AssaySteps)
            {
                var asi = step as AssayStepImmobilization;
                if (asi != null)
                {
                    list.Add(asi);
                }
            }

            return MergeCycleHandler.CyclesPossibleToMerge(list);
        }

        public bool AnyNotTemperatureStepExist()
        {
            // A method with no steps, or with temperature steps only, returns false.
            return Method.AssaySteps.Any(x => x.AssayStepType != AssayStepType.SetTemperature);
        }

    }
}
