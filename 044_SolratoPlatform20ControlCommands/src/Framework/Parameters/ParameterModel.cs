/*
 * Builds and keeps a registry of typed parameters for a method. Each parameter is keyed by assay
 * step, command, cycle, inject and channel. Parameters are created by running each command's
 * parameter definer through a builder: once for every cycle instance of a step and once more with
 * cycle id int.MinValue. The constructor fills the registry for all steps, and the Add and Remove
 * methods keep it in line with edits to steps, commands, cycles and custom variables. Validation
 * gathers errors from each key's validator, in parallel when there are many keys, and revalidation
 * requests from the shared cross-validation context are re-raised as ParametersChanged.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MethodModels = Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class ParameterModel : IFullParameterModel, Builders.IParameterRegistrator
    {
        /// <summary>
        /// Entries are dropped together with registry entries in RemoveParameter.
        /// </summary>
        private Dictionary<ParameterKey, ChannelParameterData> Cached { get; } = new Dictionary<ParameterKey, ChannelParameterData>();
        /// <summary>
        /// Registry of parameters and their validators under typed keys; its CachedKeys is what
        /// every filter-based query, removal and validation walks.
        /// </summary>
        private ParameterCache Parameters { get; } = new ParameterCache();
        /// <summary>
        /// One context shared by every builder made in CreateBuilder; its revalidation requests are
        /// forwarded through OnRevalidationNeeded.
        /// </summary>
        private CrossValidationContext CrossValidationContext { get; } = new CrossValidationContext();

        public ParameterModel(string identifier, MethodModels.Method method, IParameterDefiner parameterDefiner,
            IControlsHandler controlsHandler)
        {
            ModelIdentifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            Method = method ?? throw new ArgumentNullException(nameof(method));
            ParameterDefiner = parameterDefiner ?? throw new ArgumentNullException(nameof(parameterDefiner));
            ControlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
            // Cycle instances are refreshed before the walk, so that each step's
            // CycleRunCollection lists the cycles that parameters are built for.
            Method.RefreshCycleInstances();

            // Only the method's top-level AssaySteps are iterated here; AddAssayStep recurses into
            // child steps itself.
            foreach (var step in method.AssaySteps)
            {
                AddAssayStep(step.TransientUniqueId);
            }

            // Subscribed after the initial population has finished.
            CrossValidationContext.RevalidationNeededForParameters += OnRevalidationNeeded;
        }

        private void OnRevalidationNeeded(IEnumerable<ParameterKey> obj)
        {
            ParametersChanged?.Invoke(obj, this);
        }

        public string ModelIdentifier { get; }

        private MethodModels.Method Method { get; }
        private IParameterDefiner ParameterDefiner { get; }
        private IControlsHandler ControlsHandler { get; }

        public event ParametersChangeHandler? ParametersChanged;

        /// <summary>
        /// Builds a new ChannelParameterData on every call from the current method model; nothing
        /// is stored.
        /// </summary>
        public ChannelParameterData GetData(in ParameterKey key)
        {
            return CreateDataFromKey(key);
        }

        public void RegisterParameter<TType>(IParameter<TType> parameter)
        {
            // The untyped key is turned into a typed key of TType before it is stored.
            Parameters.Add(parameter.Key.AsTypedKey<TType>(), parameter);
        }

        public bool TryGetParameter<TType>(ParameterKey<TType> identifier, out IParameter<TType>? parameter)
        {
            return Parameters.TryGet(identifier, out parameter);
        }

        /// <summary>
        /// Resolves each part of the key against the method model. Once a lookup fails, the ?.
        /// chain makes every later part null; for example, an unknown cycle id gives a null
        /// cycleDef, and therefore null command row data, inject and channel.
        /// </summary>
        private ChannelParameterData CreateDataFromKey(in ParameterKey key)
        {
            var methodData = new MethodWideData(Method.DataCollectionRate, Method.RunningBuffer, ControlsHandler);

            ///Finds command definition and command instance.
            Method.AssaySteps.TryGetStepWithId(key.AssayStep, out var assayStep);
            // Returns both the command definition and the command instance from the step's cycle
            // template.
            var (commandDef, commandIns) = assayStep.CycleTemplate.TryFindCommandWithId(key.Command);

            ///Finds cycle definition and cycle instance.
            var cycleDef = assayStep.CycleRunCollection.TryGetCycleWithId(key.Cycle, out var cycleIns) ? cycleIns.CycleDataRow : null;

            ///Finds command data in the cycle.
            var commandRowData = cycleDef?.TryFindCommandDataWithId(key.Command);

            ///Finds inject definition. The first-inject rows of the definitions (Analyte's Task, Enhancement's and immobilization's Samples, Regeneration's Common, Wash's Injector) are the model's Injection row.
            var rowType = key.Inject.RowType is PositionRowType.Task or PositionRowType.Samples or PositionRowType.Common or PositionRowType.Injector
                ? PositionRowType.Injection : key.Inject.RowType;
            // Looks up the first row with the key's inject number and the mapped row type.
            var inject = commandRowData?.TryGetFirstRowOfInjectAndType(key.Inject.InjectNumber, rowType);

            ///Finds channel definition in the inject.
            ///If nothing was found, channel is probably out of scope. This is perfectly fine. 
            ///The very first command's "needle washing" does this, for example.
            var channelNumber = key.Channel;
            // A channel of -1 asks for no channel, so channel stays null without searching.
            var channel = key.Channel != -1 ? inject?.Channels?.FirstOrDefault(ch => ch.ChannelNumber == channelNumber) : null;

            return new ChannelParameterData(
                //Relative wrt Command
                key,
                methodData,
                commandIns,
                commandDef,
                cycleDef,
                commandRowData,
                inject,
                channel
            );
        }

        /// <summary>
        /// Depth-first: first the commands of this step, then every child step in turn. An unknown
        /// id throws ArgumentException from FindAssayStepWithId.
        /// </summary>
        public void AddAssayStep(Guid assayStep)
        {
            var step = FindAssayStepWithId(assayStep);

            AddAllCommandsInStep(step);

            foreach (var child in step.ChildSteps)
            {
                AddAssayStep(child.TransientUniqueId);
            }
        }

        /// <summary>
        /// For each command, one parameter set is built per cycle instance plus one more for
        /// int.MinValue; for example, 3 commands and 2 cycles give 3 × (2 + 1) = 9 builder runs.
        /// </summary>
        private void AddAllCommandsInStep(MethodModels.AssayStep step)
        {
            foreach (var command in step.CycleTemplate.CommandList)
            {
                foreach (var cycle in step.CycleRunCollection)
                {
                    AddCommandParametersInCycle(step.TransientUniqueId, command, cycle.InstanceId);
                }
                // The extra set, keyed by cycle id int.MinValue, is added outside the loop over
                // cycle instances.
                AddCommandParametersInCycle(step.TransientUniqueId, command, int.MinValue);
            }
        }

        public void AddCommand(Guid assayStep, Guid command)
        {
            var step = FindAssayStepWithId(assayStep);
            // First throws InvalidOperationException if the command id is not in the step's
            // template.
            var commandModel = step.CycleTemplate.CommandList.First(c => c.UniqueId == command);

            foreach (var cycle in step.CycleRunCollection)
            {
                AddCommandParametersInCycle(assayStep, commandModel, cycle.InstanceId);
            }
            AddCommandParametersInCycle(assayStep, commandModel, int.MinValue);
        }

        /// <summary>
        /// Builds sets only for the given cycle id; the int.MinValue set for each command is not
        /// rebuilt here.
        /// </summary>
        public void AddCycle(Guid assayStep, int cycleId)
        {
            var step = FindAssayStepWithId(assayStep);

            foreach (var command in step.CycleTemplate.CommandList)
            {
                AddCommandParametersInCycle(assayStep, command, cycleId);
            }
        }

        /// <summary>
        /// One builder per step, command and cycle: the definer registers the command type's
        /// parameters through it, and then each custom variable of the command is added.
        /// </summary>
        private void AddCommandParametersInCycle(Guid assayStep, BaseCommand command, int cycleId)
        {
            var builder = CreateBuilder(assayStep, command.UniqueId, cycleId);

            ParameterDefiner.DefineParameters(builder, command.CommandType);

            // Custom variables are registered on the EventRow inject.
            var inject = builder.ForInject(new InjectRowIdentifier(PositionRowType.EventRow));

            foreach (var customVariable in command.CustomVariables)
            {
                AddCustomVariable(inject, customVariable);
            }
        }

        private CommandCycleParameterBuilder CreateBuilder(Guid assayStep, Guid command, int cycleId)
        {
            // The channel count comes from Method.ChannelSelections, and every builder gets the
            // same CrossValidationContext.
            return new CommandCycleParameterBuilder(
                Method.ChannelSelections.Count,
                assayStep,
                command,
                cycleId,
                this,
                this,
                CrossValidationContext
            );
        }

        /// <summary>
        /// A Numeric variable becomes a double parameter with the default custom range; any other
        /// value type is handled as a string with no validation and an identity transform.
        /// </summary>
        private static void AddCustomVariable(IInjectParameterBuilder inject, CustomVariable variable)
        {
            if (variable.ValueType == VariableValueType.Numeric)
            {
                inject.PerChannel(
                    new CustomVariableIdentifier(variable.Id, variable.Name).ParameterId,
                    VariableSources.CustomDouble(variable.Id),
                    CommonInjectParameters.DefaultCustomParameterRange
                );
            }
            else //string
            {
                inject.PerChannel(
                    new CustomVariableIdentifier(variable.Id, variable.Name).ParameterId,
                    VariableSources.CustomString(variable.Id),
                    Validators.NoValidation<string>(),
                    ParameterTransform.Identity<string>()
                );
            }
        }

        /// <summary>
        /// Throws ArgumentException for an id that Method.AssaySteps does not contain.
        /// </summary>
        private MethodModels.AssayStep FindAssayStepWithId(Guid id)
        {
            if (!Method.AssaySteps.TryGetStepWithId(id, out var step))
            {
                throw new ArgumentException($"Assay step with ID {id} does not exist");
            }
            return step;
        }

        public void RemoveCycle(Guid assayStep, int cycleId)
        {
            // Matches every command of the step that has this cycle id.
            RemoveAllMatchingParameters(parameter => parameter.AssayStep == assayStep && parameter.Cycle == cycleId);
        }

        public void RemoveCommand(Guid assayStep, Guid command)
        {
            RemoveAllMatchingParameters(parameter => parameter.AssayStep == assayStep && parameter.Command == command);
        }

        public void RemoveAssayStep(Guid assayStep)
        {
            RemoveAllMatchingParameters(parameter => parameter.AssayStep == assayStep);
        }

        /// <summary>
        /// Matching keys are copied to a list first, so the set of keys is fixed before
        /// RemoveParameter changes Parameters.
        /// </summary>
        private void RemoveAllMatchingParameters(Func<ParameterKey, bool> predicate)
        {
            foreach (var parameter in Parameters.CachedKeys.Where(predicate).ToList())
            {
                RemoveParameter(parameter);
            }
        }

        /// <summary>
        /// Each key is removed from three places: the registry, the cross-validation context and
        /// Cached.
        /// </summary>
        private void RemoveParameter(ParameterKey parameter)
        {
            Parameters.Remove(parameter);
            CrossValidationContext.RemoveParameterFromContext(parameter);
            Cached.Remove(parameter);
        }

        /// <summary>
        /// Refresh only increments ContextVersion; callers compare versions to see whether a
        /// refresh happened.
        /// </summary>
        public void Refresh()
        {
            ContextVersion++;
        }

        public long ContextVersion { get; private set; }

        /// <summary>
        /// Below 500 keys per processor, validation runs on the calling thread; for example, with 8
        /// processors that means fewer than 4000 keys.
        /// </summary>
        public IEnumerable<ValidationError> GetValidationErrors(Func<ParameterKey, bool> filter)
        {
            var keys = Parameters.CachedKeys.Where(filter).ToArray();

            if (keys.Length < 500 * Environment.ProcessorCount)
            {
                //If there are not many parameters to validate, then run on the main thread.
                return keys.AggregateErrorsEfficiently(x => Parameters.GetValidator(x).Validate());
            }
            
            //Else, Split into partitions and run in parallel.
            var tasks = Split(keys).Select(partition => Task.Run(() =>
                partition.AggregateErrorsEfficiently(x => Parameters.GetValidator(x).Validate()))
            ).ToArray();
            // Blocks until every partition has finished; a failing validator surfaces as an
            // AggregateException here.
            Task.WaitAll(tasks);

            return tasks.SelectMany(t => t.Result);
        }

        /// <summary>
        /// Cuts the keys into max(1, processors − 1) segments of length/parts + 1, with offsets
        /// clamped to the array end. For example, 10 keys on 4 processors give parts = 3 and size =
        /// 4: [0,4), [4,8) and [8,10). Trailing segments can be empty.
        /// </summary>
        private static List<IEnumerable<ParameterKey>> Split(ParameterKey[] keys)
        {
            var nParts = Math.Max(1, Environment.ProcessorCount - 1);
            var splitSize = keys.Length / nParts + 1;

            return Enumerable.Range(0, nParts).Select(i => (IEnumerable<ParameterKey>)new ArraySegment<ParameterKey>(
                keys, Math.Min(keys.Length, i * splitSize), 
                Math.Min(splitSize, keys.Length - Math.Min(keys.Length, i * splitSize)))
            ).ToList();
        }

        public void RevalidateParameters(Func<ParameterKey, bool> filter)
        {
            // The filtered sequence is passed on lazily, so each subscriber that enumerates it
            // applies the filter to the keys present at that moment.
            OnRevalidationNeeded(Parameters.CachedKeys.Where(filter));
        }

        public IEnumerable<ParameterKey> GetParameterKeys(Func<ParameterKey, bool> filter)
        {
            // Materialised to a list, so callers get a snapshot of the keys.
            return Parameters.CachedKeys.Where(filter).ToList();
        }

        /// <summary>
        /// Builds descriptors for the step's commands with a HeaderBuilder instead of registering
        /// per-cycle parameters.
        /// </summary>
        public IEnumerable<ParameterDescriptor> GetParameterDescriptorsForStep(Guid assayStep)
        {
            return FindAssayStepWithId(assayStep).CycleTemplate.CommandList
                .SelectMany(cmd => GetCommandParameters(assayStep, cmd)).ToList();
        }

        private IEnumerable<ParameterDescriptor> GetCommandParameters(Guid assayStep, MethodModels.BaseCommand command)
        {
            var builder = new HeaderBuilder(assayStep, command.UniqueId, command.UniqueId, this, null);
            // Here the EventRow inject is obtained before DefineParameters runs.
            var inject = builder.ForInject(new InjectRowIdentifier(PositionRowType.EventRow));
            ParameterDefiner.DefineParameters(builder, command.CommandType);

            foreach (var customVariable in command.CustomVariables)
            {
                AddCustomVariable(inject, customVariable);
            }

            // Returns what the builder collected from both the definer and the custom variables.
            return builder.AllParameters;
        }

        /// <summary>
        /// Adds the variable to the command model, then builds its parameters for every cycle plus
        /// int.MinValue, and returns the new variable's id.
        /// </summary>
        public int AddCustomVariable(Guid assayStep, Guid command, string variableName, VariableValueType type)
        {
            var step = FindAssayStepWithId(assayStep);
            var variable = step.CycleTemplate.CommandList.First(c => c.UniqueId == command).AddCustomVariable(variableName, type);
            AddCustomVariablePrivate(assayStep, command, step, variable);
            return variable.Id;
        }

        /// <summary>
        /// For a variable already on the command; Single throws if no variable, or more than one,
        /// has this id.
        /// </summary>
        public void AddCustomVariable(Guid assayStep, Guid command, int id)
        {
            var step = FindAssayStepWithId(assayStep);
            var variable = step.CycleTemplate.CommandList
                .First(c => c.UniqueId == command).CustomVariables.Single(c => c.Id == id);
            AddCustomVariablePrivate(assayStep, command, step, variable);
        }

        private void AddCustomVariablePrivate(Guid assayStep, Guid command, MethodModels.AssayStep step, CustomVariable variable)
        {
            // Cycle instances are refreshed against the channel selections before
            // CycleRunCollection is read.
            step.RefreshCycleInstances(Method.ChannelSelections);

            // As in AddCommand, an int.MinValue set is also built for the new variable.
            foreach (var cycleId in step.CycleRunCollection.Select(c => c.InstanceId).Concat(new[] { int.MinValue }))
            {
                var builder = CreateBuilder(assayStep, command, cycleId);
                var inject = builder.ForInject(new InjectRowIdentifier(PositionRowType.EventRow));
                AddCustomVariable(inject, variable);
            }
        }

        /// <summary>
        /// Removes the variable from the command model, refreshes cycles, then deletes registry
        /// entries whose command and parameter id match, in whatever cycle they sit.
        /// </summary>
        public void RemoveCustomVariable(Guid assayStep, Guid command, int id, string name)
        {
            var step = FindAssayStepWithId(assayStep);
            var commModel = step.CycleTemplate.CommandList.First(c => c.UniqueId == command);
            commModel.RemoveCustomVariable(commModel.CustomVariables.FirstOrDefault(v => v.Id == id));
            step.RefreshCycleInstances(Method.ChannelSelections);
            var parameterId = new CustomVariableIdentifier(id, name).ParameterId;
            // Entries are removed directly on the cache by command id and parameter id; the assay
            // step is not part of the match.
            Parameters.RemoveAllMatching(key => key.Command == command && key.Identifier == parameterId);
        }

        /// <summary>
        /// If the key is already present, the existing parameter is kept and the new one is
        /// ignored.
        /// </summary>
        public void RegisterParameterIfNotExisting<TType>(IParameter<TType> parameter)
        {
            if (!Parameters.ContainsParameter(parameter.Key))
            {
                RegisterParameter(parameter);
            }
        }
    }
}
