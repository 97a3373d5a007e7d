/*
 * Holds what the heat map needs to draw and describe one antibody pairing: text, tooltip, corner
 * mark, color key and outline. CellText and Tooltip are worked out on each read from the
 * interaction and the metadata providers, so they follow the providers' current state. The tooltip
 * gives both antibodies' full names and the interaction, adds a metadata line when the cell text
 * is not empty, and ends with the curve marker names sorted in natural order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public class CellData : ICellData<HeatMapColorByParameters, HeatMapCellOutlineType>
  {
    public CellData(
      Interaction interaction,
      IAntibodyNameProvider nameRetriever, 
      IInteractionMetadataProvider cellMetadata, 
      IInteractionMetadataProvider cellMetadataHeader,
      CellMarkingTypes mark,
      HeatMapColorByParameters colorKey,
      HeatMapCellOutlineType outline)
    {
      Interaction = interaction;
      NameRetriever = nameRetriever;
      Metadata = cellMetadata;
      CellMetadataHeader = cellMetadataHeader;
      Mark = mark;
      ColorKey = colorKey;
      Outline = outline;
    }

    private Interaction Interaction { get; }
    private IAntibodyNameProvider NameRetriever { get; }
    private IInteractionMetadataProvider Metadata { get; }
    private IInteractionMetadataProvider CellMetadataHeader { get; }
    /// <summary>
    /// The tooltip reuses this value, so an empty result from the metadata provider also drops the
    /// tooltip's metadata line.
    /// </summary>
    public string CellText => Metadata.GetMetadata(Interaction);

    public string Tooltip {
      get {
        Interaction interaction = Interaction;
        // Missing markers give an empty list, so the sort and the count check below need no null
        // test.
        List<string> markers = interaction.Markers?.AssignedCurveMarkerNames() ?? new List<string>();
        markers.Sort(Platform20.Common.Comparer.NaturalSortComparer.Default);
        // An excluded interaction shows "Excluded" in place of its blocking type; null markers
        // count as not excluded.
        string blockingDescription = (interaction.Markers?.Excluded ?? false) ? "Excluded" : interaction.Blocking.ToDisplayString();

        StringBuilder sb = new StringBuilder();
        sb.Append("First antibody\t").AppendLine(NameRetriever.GetFullName(interaction.First))
          .Append("Second antibody\t").AppendLine(NameRetriever.GetFullName(interaction.Second))
          .Append("Interaction\t").Append(blockingDescription);
        string cellText = CellText;
        
        if(!string.IsNullOrEmpty(cellText))
        {
          // The header provider labels the value, giving a tab-separated "label, value" line like
          // the ones above.
          sb.AppendLine()
            .Append(CellMetadataHeader.GetMetadata(interaction))
            .Append("\t")
            .Append(cellText);
        }

        if(markers.Count > 0)
        {
          // A blank line separates the marker names, one per line, from the descriptive lines
          // above.
          sb.AppendLine()
            .AppendLine()
            .Append(string.Join(Environment.NewLine, markers));
        }
        
        return sb.ToString();
      }
    }
    public CellMarkingTypes Mark { get; }
    public HeatMapColorByParameters ColorKey { get; }
    public HeatMapCellOutlineType Outline { get; }
  }
}
