/*
 * Wraps one AssayStep of a Method and keeps it in step with the IFullParameterModel: each edit of
 * commands or cycles first changes the AssayStep, then reports the step's id and the affected
 * command or cycle id to Model. Commands are made or copied through the command factory and
 * inserted by AddCommandAt, which also creates a first cycle when the step has none. New cycles
 * are appended as data rows and then shifted into place with MoveCycleInstance. Command wrappers
 * and the parent wrapper are built anew on each access, not cached.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class AssayStepModel : IAssayStepModel
    {
        /// <summary>
        /// All five dependencies are required; a null argument throws ArgumentNullException.
        /// </summary>
        public AssayStepModel(IFullParameterModel model, Method method, AssayStep assayStep, 
            IPositioningGroupRetriever positioningGroup, ICommandFactory commandFactory)
        {
            Model = model ?? throw new System.ArgumentNullException(nameof(model));
            Method = method ?? throw new System.ArgumentNullException(nameof(method));
            AssayStep = assayStep ?? throw new System.ArgumentNullException(nameof(assayStep));
            PositioningGroup = positioningGroup ?? throw new System.ArgumentNullException(nameof(positioningGroup));
            CommandFactory = commandFactory ?? throw new System.ArgumentNullException(nameof(commandFactory));
        }

        public IFullParameterModel Model { get; }
        public Method Method { get; }
        public AssayStep AssayStep { get; }
        public IPositioningGroupRetriever PositioningGroup { get; }

        public ICommandFactory CommandFactory { get; }

        public IAssayStepModel? ParentStep
        {
            get
            {
                // Looks for the step in the method whose ChildSteps contain this step, so it is
                // null for a top-level step; each read builds a new wrapper that shares this one's
                // dependencies.
                var parentStep = Method.AssaySteps.FirstOrDefault(step => step.ChildSteps.Contains(AssayStep));
                return parentStep == null ? null : new AssayStepModel(Model, Method, parentStep, PositioningGroup, CommandFactory);
            }
        }

        public System.Guid AssayStepIdentifier => AssayStep.TransientUniqueId;

        public int NumberOfCycles => AssayStep.CycleRunCollection.CycleInstanceList.Count;
        /// <summary>
        /// Yields 0 when the template or its command list is null.
        /// </summary>
        public int NumberOfCommands => AssayStep.CycleTemplate?.CommandList?.Count ?? 0;

        public void MoveCycle(AssayStepCycleRunCollection.MoveDirection direction, int cycleInstanceId, int stepsToMove)
        {
            // An unknown cycle id is ignored rather than throwing.
            if (AssayStep.CycleRunCollection.TryGetCycleWithId(cycleInstanceId, out var cycle))
            {
                AssayStep.CycleRunCollection.MoveCycleInstance(cycle, direction, stepsToMove);
            }
        }

        /// <summary>
        /// Materialised with ToList so callers such as RemoveAllCycles can change the collection
        /// while iterating the result.
        /// </summary>
        public IEnumerable<int> CycleIdentifiers => AssayStep.CycleRunCollection.Select(s => s.InstanceId).ToList();

        public IEnumerable<ICommandModel> Commands => AssayStep.CycleTemplate.CommandList
            .Select(c => new CommandModel(Model, Method, AssayStep, c, PositioningGroup)).ToList();

        public ICommandModel AddCommand(CommandType commandType)
        {
            // The factory receives index -1 and no template, and the new command is then inserted
            // at the end of the command list.
            var newCommand = CommandFactory.CreateCommand(new CommandCreationParameters(Method, AssayStep, commandType, index: -1, template: null));

            return AddCommandAt(newCommand, AssayStep.CycleTemplate.CommandList.Count);
        }

        public void RemoveCommand(System.Guid commandId)
        {
            // First throws InvalidOperationException when no command has this id.
            var command = AssayStep.CycleTemplate.CommandList.First(c => c.UniqueId == commandId);

            // The command leaves the step before Model is told; its child commands are then
            // unregistered from Model one by one by their ids.
            AssayStep.RemoveCommand(command, true);
            Model.RemoveCommand(AssayStepIdentifier, commandId);
            foreach (var childCommand in command.ChildCommands)
            {
                Model.RemoveCommand(AssayStepIdentifier, childCommand.UniqueId);
            }
        }

        public void MoveCommand(int fromIndex, int toIndex)
        {

        }

        public ICommandModel AddCopyOfCommand(System.Guid commandId)
        {
            // The copy is placed directly after its source: a source at index 2 gives an insert
            // index of 3.
            var insertIndex = CopyCommand(commandId, out var newCommand);
            return AddCommandAt(newCommand, insertIndex);
        }

        public ICommandModel AddCopyOfCaptureAndClearPartially(System.Guid commandId)
        {
            var insertIndex = CopyCommand(commandId, out var newCommand);

            // The copy already exists at this point, but when it is not a CaptureCommand the
            // method throws before it is added to the step or registered with Model.
            if (!(newCommand is CaptureCommand newCaptureCommand))
            {
                throw new System.ArgumentOutOfRangeException(nameof(commandId),
                    "The given command ID does not represent a capture command.");
            }

            // Solution name, concentration and molecular weight are cleared on the copy; its other
            // settings stay as copied.
            newCaptureCommand.SolutionName = null;
            newCaptureCommand.Concentration = null;
            newCaptureCommand.MolecularWeight = null;


            return AddCommandAt(newCommand, insertIndex);
        }

        private int CopyCommand(System.Guid commandId, out BaseCommand copyOfCommand)
        {
            var commandToCopy = AssayStep.CycleTemplate.CommandList.First(c => c.UniqueId == commandId);

            // IndexOf is taken from the list before the copy is inserted, so the +1 points just
            // past the source.
            var insertIndex = AssayStep.CycleTemplate.CommandList.IndexOf(commandToCopy) + 1;
            copyOfCommand = CommandFactory.CopyCommand(commandToCopy, Method, AssayStep);
            return insertIndex;
        }

        private ICommandModel AddCommandAt(BaseCommand copyOfCommand, int index)
        {
            AssayStep.AddCommandAtPosition(copyOfCommand, index, true);

            // A step with commands needs at least one cycle, so the first command added to an
            // empty step also creates one cycle through AddCycles(1, 0), which registers it with
            // Model.
            if (!AssayStep.CycleRunCollection.Any())
            {
                AddCycles(1, 0);
            }

            Model.AddCommand(AssayStepIdentifier, copyOfCommand.UniqueId);
            // The wrapper is built around the inserted command, so edits through it reach the same
            // instance held by the step.
            return new CommandModel(Model, Method, AssayStep, copyOfCommand, PositioningGroup);
        }


        public AssayStep CloneAssayStepWithChildSteps(AssayStep assayStepToClone,
            AssayStepCollection assayStepList)
        {
            var clonedStep = CloneAssayStep(assayStepToClone);

            // A non-recurring clone goes right after the original; any other recurrence type is
            // appended through AddStep without an index.
            if (clonedStep.RecurrenceType == RecurrenceType.None)
            {
                assayStepList.AddStep(assayStepList.IndexOf(assayStepToClone) + 1, clonedStep);
            }
            else
            {
                assayStepList.AddStep(clonedStep);
            }

            // Only the direct children are cloned here, each by CloneAssayStep and added to the
            // clone's own ChildSteps.
            foreach (var childStep in assayStepToClone.ChildSteps)
            {
                var clonedChildStep = CloneAssayStep(childStep);
                clonedStep.ChildSteps.AddStep(clonedChildStep);
            }

            // Only the top-level clone's id is registered with Model.
            Model.AddAssayStep(clonedStep.TransientUniqueId);

            return clonedStep;
        }

        private AssayStep CloneAssayStep(AssayStep assayStepToClone)
        {
            var clonedStep = assayStepToClone.Clone(Method.AssaySteps);
            // A clone that carries commands gets one cycle data row so its commands have a cycle
            // to run in.
            if (clonedStep.CycleTemplate.CommandList.Any())
            {
                clonedStep.AddCycleDataRow();
            }

            // Positioning groups are set again against the cloned step, since the copied commands
            // now belong to it.
            foreach (var command in clonedStep.CycleTemplate.CommandList)
            {
                CommandFactory.SetCommandPositioningGroups(command, Method, clonedStep);
            }

            return clonedStep;
        }


        public IEnumerable<int> AddCycles(int numCycles, int afterCycle)
        {
            // The offset is computed once, from the cycle count on entry: with 5 cycles and
            // afterCycle 2, every new cycle is moved Down by 3.
            var numCyclesToBeAfter = NumberOfCycles - afterCycle;
            var cycles = new List<int>();
            for (var i = 0; i < numCycles; i++)
            {
                var cycleInstance = AssayStep.AddCycleDataRow();
                cycles.Add(cycleInstance.InstanceId);
                AssayStep.CycleRunCollection.MoveCycleInstance(cycleInstance, AssayStepCycleRunCollection.MoveDirection.Down, numCyclesToBeAfter);
                
                Model.AddCycle(AssayStepIdentifier, cycleInstance.InstanceId);
            }

            return cycles;
        }

        /// <param name="beforeCycleId">the instanceId of the cycle that should come after the new cycle</param>
        public int AddCycleBefore(int beforeCycleId)
        {
            // First throws InvalidOperationException when no cycle has this id; with 4 cycles and
            // the target at index 1, the new row is moved Down by 4 - 1 = 3.
            var index = AssayStep.CycleRunCollection.CycleInstanceList.IndexOf(
                AssayStep.CycleRunCollection.First(c => c.InstanceId.Equals(beforeCycleId)));
            var numCyclesToBeAfter = NumberOfCycles - index;
            var cycleInstance = AssayStep.AddCycleDataRow();
            AssayStep.CycleRunCollection.MoveCycleInstance(cycleInstance, AssayStepCycleRunCollection.MoveDirection.Down, numCyclesToBeAfter);

            Model.AddCycle(AssayStepIdentifier, cycleInstance.InstanceId);
            return cycleInstance.InstanceId;
        }

        public void RemoveAllCycles()
        {
            // Model is told about each cycle before the step drops them all, while their ids can
            // still be read.
            foreach (var cycleId in CycleIdentifiers)
            {
                Model.RemoveCycle(AssayStepIdentifier, cycleId);
            }
            AssayStep.RemoveAllCycles();
        }

        public void RemoveCycles(IEnumerable<int> cyclesToRemove)
        {
            // ToList takes a snapshot so rows can be removed from the collection while looping;
            // ids that match no cycle are ignored.
            foreach (var cycle in AssayStep.CycleRunCollection.Where(c => cyclesToRemove.Contains(c.InstanceId)).ToList())
            {
                AssayStep.RemoveCycleDataRow(cycle.CycleDataRow);
                Model.RemoveCycle(AssayStepIdentifier, cycle.InstanceId);
            }
        }

        private void ResetPositioningGroups()
        {
            // Each command's positioning groups are set again for the step's current type, then
            // the method's cycle instances and Model are refreshed in that order.
            foreach (var command in AssayStep.CycleTemplate.CommandList)
            {
                CommandFactory.SetCommandPositioningGroups(command, Method, AssayStep);
            }

            Method.RefreshCycleInstances();
            Model.Refresh();
        }

        /// <summary>
        /// Positioning groups are recomputed after any real change of type.
        /// </summary>
        public void ChangeStepType(AssayStepType type)
        {
            if (type == AssayStep.AssayStepType)
            {
                return;
            }
            // UpdateType gets the method's full step list along with the new type.
            AssayStep.UpdateType(Method.AssaySteps, type);

            ResetPositioningGroups();
        }

        private void RemoveAllCommands()
        {
            foreach (var command in Commands)
            {
                this.RemoveCommand(command.CommandIdentifier.Command);
            }
        }

        public void Refresh()
        {
            // A child step hands the refresh to its parent, recursively, so the total cycle list
            // is only rebuilt on the top-level step.
            if (ParentStep != null)
            {
                ParentStep.Refresh();
                return;
            }

            AssayStep.BuildTotalCycleList(true);
        }
    }
}
