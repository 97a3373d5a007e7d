/*
 * Represents one lettered part of a poly injection. Each part has its own solution, concentration
 * and contact time, and an id and group name that include its letter. It takes part in positioning
 * only while the parent's part count reaches its letter. Otherwise it builds no rows and clears
 * any rows it already has.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
  public sealed class PolyPartCommand : BaseCommand
  {
    /// <summary>
    /// The part name is assigned before UpdateId runs, because the id includes it.
    /// </summary>
    public PolyPartCommand(InjectionPart injectionPart,
      string name,
      int nameIdentifier)
      : base(CommandType.Poly, name, nameIdentifier)
    {
        IsSolutionVariable = true;
        IsContactTimeVariable = false;
        UsePredipPosition = false;

        InjectionPart = injectionPart;
        InjectionPartName = injectionPart.ToString();
        UpdateId();
    }

    /// <summary>
    /// Gives, for example, "Name (B)", or "Name (B) - note" when a comment is set.
    /// </summary>
    public override string PartNameWithComment => string.IsNullOrEmpty(Comment)
      ? Name + " (" + InjectionPartName + ")"
      : Name + " (" + InjectionPartName + ") - " + Comment;

    public InjectionPart InjectionPart { get; }

    public string InjectionPartName { get; }

    public int NumberOfInjectionParts { get; set; }

    public override bool IsSolutionVariable { get; set; }

    public override string SolutionName { get; set; }

    public override bool IsConcentrationVariable { get; set; }

    public override bool IsDilutionVariable { get; set; }

    public override double? Concentration { get; set; }

    public override double? MolecularWeight { get; set; }

    public override bool IsMolecularWeightVariable { get; set; }

    public override int ContactTime { get; set; }

    public override bool IsContactTimeVariable { get; set; }

    /// <summary>
    /// The part's enum index is compared with the count: with 3 parts, A(0), B(1) and C(2) are
    /// active and D(3) is not.
    /// </summary>
    private bool IsActiveInjection => NumberOfInjectionParts > (int)InjectionPart;

    /// <summary>
    /// The part letter is appended, so the group key differs for each part of the same command.
    /// </summary>
    public override string NameAndIdForGroup() => base.NameAndIdForGroup() + InjectionPartName;

    protected override void UpdateId()
    {
        // Builds the id from the command type, the name identifier and the part; for example, part
        // C with identifier 7 gives an id ending in "_7_C".
        Id = CommandType.ToString() + "_" + NameIdentifier.ToString() + "_" + InjectionPartName;
    }

    public override bool UsePredipPosition { get; set; }
    public override bool IsFlowRateVariable { get; set; }


    public override List<ICommandPositionRow> BuildPositionRowList(
            IList<ChannelSelection> channelSelections)
    {
        if (IsActiveInjection)
        {
            return base.BuildPositionRowList(channelSelections);
        }

        return new List<ICommandPositionRow>();
    }


    /// <summary>
    /// For an inactive part, the rows are cleared so that no positions remain for it. An empty list
    /// on an active part is built from scratch, and an existing list is handed to the base refresh.
    /// </summary>
    public override void RefreshPositionsRows(
            List<ICommandPositionRow> positionRows,
            List<ChannelSelection> channelSelections)
    {
        if (!IsActiveInjection)
        {
            positionRows.Clear();
            return;
        }

        if (positionRows.Count > 0)
        {
            base.RefreshPositionsRows(positionRows, channelSelections);
        }
        else
        {
            positionRows.AddRange(BuildPositionRowList(channelSelections));
        }
    }
  }
}
