/*
 * Implements IRepositioner over a Method: it finds a command's position row from an assay step id,
 * a cycle id, a command id and an inject row, then reports the row's stored error or moves it to a
 * new position. Lookup goes through GetCycleDataRow, then GetCommandCycleData, then the row
 * search, and each step yields null when something is absent; the public methods turn that null
 * into ArgumentException. TryLockToPosition validates the move, updates the bottle or the row's
 * lock, and reruns the PositioningHandler only after a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderBusiness;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public sealed class RepositioningHandler : IRepositioner
  {
    private readonly MultiNeedle _multiNeedle;
    private readonly IDialogService _dialogService;

    public RepositioningHandler(
      Method method, IBottlePositions bottle, bool isGxpPublishedMode, PositioningHandler positioningHandler, MultiNeedle multiNeedle, IDialogService dialogService)
    {
      _multiNeedle = multiNeedle;
      _dialogService = dialogService;
      this.Method = method ?? throw new ArgumentNullException(nameof (method));
      this.SolutionBottle = bottle ?? throw new ArgumentNullException(nameof (bottle));
      this.IsGxpPublishedMode = isGxpPublishedMode;
      this.PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof (positioningHandler));
    }

    private Method Method { get; }

    private IBottlePositions SolutionBottle { get; }

    private bool IsGxpPublishedMode { get; }

    private PositioningHandler PositioningHandler { get; }

    public RepositioningError TryGetPositioningError(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier injectRow)
    {
      // A cycle of -1 returns NoError before any lookup, so it never reaches the not-found
      // exception.
      if (cycle == -1)
        return RepositioningError.NoError;
      ICommandPositionRow channel = this.GetFirstChannel(assayStep, command, cycle, injectRow);
      if (channel == null)
        throw new ArgumentException("Did not find the requested inject");
      return (RepositioningError) channel.ErrorInformation?.ErrorMessage;
    }

    public RepositioningError TryLockToPosition(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier injectRow,
      InjectPosition fromPosition,
      InjectPosition toPosition)
    {
      ICommandPositionRow channel = this.GetFirstChannel(assayStep, command, cycle, injectRow);
      if (channel == null)
        throw new ArgumentException("Did not find the requested inject");
      // The first channel's solution position stands for the whole row's current position, so the
      // row must have at least one channel.
      InjectPosition position = channel.Channels[0].SolutionPosition;
      // Built before the checks below; it repeats the lookup that GetFirstChannel just completed,
      // so its dereference of the cycle data does not hit null.
      PositioningRow selectedPositioningRow = this.GetPositioningRow(assayStep, command, cycle, injectRow);
      // The developer lock applies only in GxP published mode; otherwise a position from a locked
      // assay step can still be chosen.
      if (this.Method.FromLockedAssayStep(toPosition) && this.IsGxpPublishedMode)
        return (RepositioningError) "Selected position is locked by developer.";
      if (toPosition.IsBottle)
      {
        if (position.IsBottle && position.Bottle == Solrato.Platform20.Common.Positioning.Positions.Bottle.None)
          return (RepositioningError) "Not positioned not possible to position in bottle.";
        RepositioningError positionAvailability = this.SolutionBottle.CanPlaceRow(selectedPositioningRow);
        if (positionAvailability.IsError)
          return positionAvailability;
        VialRow row = this.Method.Hotel[fromPosition.HotelPosition.GetRackPosition()].GetVialRow(fromPosition.HotelPosition.Position, _multiNeedle);
        // If the user declines the confirmation, NoError is returned with the bottle untouched and
        // positioning not rerun; when no vial is unused, no prompt is shown.
        if (ReagentBottle8K.IsAnyChannelVialUnused(new List<VialRow> { row }) && !ReagentBottle8K.AskUserForNotAllChannelsConfirmation(_dialogService))
          return RepositioningError.NoError;
        this.SolutionBottle.SetContent(selectedPositioningRow);
      }
      else
      {
        CycleDataRow cycleDataRow = this.GetCycleDataRow(assayStep, cycle);
        // Cycle positioning is reset when the row currently sits in a bottle or moves between
        // trays, e.g. tray 1 to tray 2 resets it while tray 1 to tray 1 does not; a null cycle row
        // is skipped.
        if (position.IsBottle || toPosition.IsBottle || position.HotelPosition.TrayIndex != toPosition.HotelPosition.TrayIndex)
          cycleDataRow?.ResetPositioning(true);
        // Every row already using the target vial loses its lock before this row is locked there.
        foreach (ICommandPositionRow commandPositionRow in this.Method.RowsUsingVial(toPosition))
          commandPositionRow.PositionLocked = false;
        if (position.IsBottle)
        {
          this.SolutionBottle.EmptyBottle();
          channel.LockToPosition(toPosition);
        }
        else
          channel.LockToPosition(toPosition);
      }
      // Reached only after a change was applied, so positioning is rerun with that change.
      this.PositioningHandler.RunPositioning();
      return RepositioningError.NoError;
    }

    private PositioningRow GetPositioningRow(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier injectRow)
    {
      CommandCycleData commandCycleData = this.GetCommandCycleData(assayStep, command, cycle);
      ICommandPositionRow row = commandCycleData.GetFirstRowOfInjectAndType(injectRow.InjectNumber, injectRow.RowType);
      // Builds one vial per channel selection of the method from row.Channels[i], so the row needs
      // at least that many channels; e.g. 8 selections read channels 0 to 7. The Select is
      // deferred and runs when AddRange enumerates it.
      IEnumerable<PositioningVial> vials = Enumerable.Range(0, this.Method.ChannelSelections.Count).Select<int, PositioningVial>(i => commandCycleData.Command.CreatePositioningVial(this.Method, row.Channels[i], injectRow.RowType));
      PositioningRow positioningRow = new PositioningRow(row.PositionLocked, 0.0, injectRow.RowType, row.Channels.Count)
      {
        IsMix = injectRow.RowType == PositionRowType.Mix
      };
      // Clearing first leaves Vials with exactly the vials built above, whatever the constructor
      // put there.
      positioningRow.Vials.Clear();
      positioningRow.Vials.AddRange(vials);
      return positioningRow;
    }

    private CycleDataRow GetCycleDataRow(Guid assayStep, int cycle)
    {
      return !this.Method.AssaySteps.TryGetStepWithId(assayStep, out AssayStep step) || !step.CycleRunCollection.TryGetCycleWithId(cycle, out CycleInstance cycleWithId) ? null : cycleWithId.CycleDataRow;
    }

    private CommandCycleData GetCommandCycleData(Guid assayStep, Guid command, int cycle)
    {
      CycleDataRow cycleDataRow = this.GetCycleDataRow(assayStep, cycle);
      if (cycleDataRow == null)
        return null;
      System.Collections.Generic.IReadOnlyList<CommandCycleData> commandCycleDataList = cycleDataRow.TotalCommandCycleDataList();
      // Picks the first command cycle data whose command UniqueId matches; the result is null when
      // none matches or the list is null.
      return commandCycleDataList == null ? null : commandCycleDataList.FirstOrDefault<CommandCycleData>(cc => cc.Command.UniqueId == command);
    }

    private ICommandPositionRow GetFirstChannel(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier inj)
    {
      return this.GetCommandCycleData(assayStep, command, cycle)?.GetFirstRowOfInjectAndType(inj.InjectNumber, inj.RowType);
    }
  }
}
