/*
 * Defines editing of one assay step. Cycles are addressed by integer identifiers, and commands by
 * Guid, or by list index when moved. A step may have a parent step, and
 * CloneAssayStepWithChildSteps copies a step together with its children into a supplied step
 * collection.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using AssayStepCycleRunCollection = Solrato.Platform20.Common.MethodBuilderModel.Models.AssayStepCycleRunCollection;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public interface IAssayStepModel
  {
    IAssayStepModel ParentStep { get; }

    Guid AssayStepIdentifier { get; }

    int NumberOfCommands { get; }

    int NumberOfCycles { get; }

    IEnumerable<ICommandModel> Commands { get; }

    IEnumerable<int> AddCycles(int numCycles, int afterCycle);

    int AddCycleBefore(int beforeCycleId);

    void RemoveCycles(IEnumerable<int> cyclesToRemove);

    void RemoveAllCycles();

    /// <summary>
    /// Moves the cycle identified by cycleInstanceId; direction and stepsToMove decide where it
    /// ends up.
    /// </summary>
    void MoveCycle(AssayStepCycleRunCollection.MoveDirection direction, int cycleInstanceId, int stepsToMove);

    IEnumerable<int> CycleIdentifiers { get; }

    ICommandModel AddCommand(CommandType commandType);

    void RemoveCommand(Guid commandId);

    void MoveCommand(int fromIndex, int toIndex);

    ICommandModel AddCopyOfCommand(Guid commandId);

    ICommandModel AddCopyOfCaptureAndClearPartially(Guid commandId);

    AssayStep CloneAssayStepWithChildSteps(AssayStep assayStepToClone, AssayStepCollection assayStepList);

    void ChangeStepType(AssayStepType type);

    void Refresh();
  }
}
