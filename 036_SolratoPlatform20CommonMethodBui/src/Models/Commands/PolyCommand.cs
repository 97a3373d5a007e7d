/*
 * Models a poly injection as a parent that holds five part commands, A to E, and passes shared
 * settings down to them. The flow rate, dissociation time and number of parts are stored in the
 * children: setters write to every child and getters read the first one. Only the first
 * NumberOfInjectionParts children count as used. The parent builds no position rows of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
  public sealed class PolyCommand : BaseCommand
  {
    private int _numberOfInjectionParts;

    /// <summary>
    /// The children are added before any shared property is set, because those setters and getters
    /// go through ChildCommands.
    /// </summary>
    public PolyCommand(string name,
      int nameIdentifier) : base(CommandType.Poly, name, nameIdentifier)
    {
        ChildCommands.Add(new PolyPartCommand(InjectionPart.A, name, nameIdentifier) { IsSolutionVariable = true, ContactTime = 60 });
        ChildCommands.Add(new PolyPartCommand(InjectionPart.B, name, nameIdentifier) { IsSolutionVariable = true, ContactTime = 60 });
        ChildCommands.Add(new PolyPartCommand(InjectionPart.C, name, nameIdentifier) { IsSolutionVariable = true, ContactTime = 60 });
        ChildCommands.Add(new PolyPartCommand(InjectionPart.D, name, nameIdentifier) { IsSolutionVariable = true, ContactTime = 60 });
        ChildCommands.Add(new PolyPartCommand(InjectionPart.E, name, nameIdentifier) { IsSolutionVariable = true, ContactTime = 60 });

        FlowPathValue = new FlowPathValue(1, 2);
		DissociationTime = 30;
		ContactTime = 30;
		IsDissociationTimeVariable = false;
		IsFlowRateVariable = false;
		FlowRate = 30;
		// This is set after the children exist, so all five get 3; only A, B and C are then used.
		NumberOfInjectionParts = 3;
		UnusableFlowParts = new List<string>(new[] { "1", "2", "3", "4", "5", "6" });
    }

    /// <summary>
    /// The setter casts every child to PolyPartCommand, so a child of any other type would cause an
    /// InvalidCastException.
    /// </summary>
    public int NumberOfInjectionParts
    {
      get { return _numberOfInjectionParts; }
      set
      {
        _numberOfInjectionParts = value;
        foreach (PolyPartCommand command in ChildCommands)
        {
          command.NumberOfInjectionParts = value;
        }
      }
    }

    /// <summary>
    /// Takes children in their A-to-E order; for example, with 2 parts only A and B are returned.
    /// </summary>
    public override List<BaseCommand> GetUsedChildCommands()
    {
      return ChildCommands.Take(NumberOfInjectionParts).ToList();
    }

    #region Flow path

   

    public override bool IsFlowRateVariable
    {
      // The value comes from the first child alone; it matches the others as long as it is only
      // changed through this setter. An empty child list would make First throw.
      get { return ChildCommands.First().IsFlowRateVariable; }
      set
      {
        foreach (var command in ChildCommands)
        {
          command.IsFlowRateVariable = value;
        }
      }
    }

    public override int FlowRate
    {
      get { return ChildCommands.First().FlowRate; }
      set
      {
        foreach (var command in ChildCommands)
        {
          command.FlowRate = value;
        }
      }
    }

    #endregion  Flow path


    public override bool IsDissociationTimeVariable
    {
      get { return ChildCommands.First().IsDissociationTimeVariable; }
      set
      {
        foreach (var command in ChildCommands)
        {
          command.IsDissociationTimeVariable = value;
        }
      }
    }

    public override int DissociationTime
    {
      get { return ChildCommands.First().DissociationTime; }
      set
      {
        foreach (var command in ChildCommands)
        {
          command.DissociationTime = value;
        }
      }
    }

    public override bool CanHaveCustomVariables()
    {
      return true;
    }

    /// <summary>
    /// Returns an empty list; rows come from the part commands, each of which builds its own rows
    /// when it is active.
    /// </summary>
    public override List<ICommandPositionRow> BuildPositionRowList(
      IList<ChannelSelection> channelSelections)
    {
     return new List<ICommandPositionRow>();
    }
  }
}
