/*
 * Gives the same metadata text for every interaction: the minor column heading of the selected
 * source column, or an empty string when no column is selected. The selection is read on each
 * call, so a change in the selection shows up in later cells and tooltips.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  internal class TableColumnNameMetadataProvider : IInteractionMetadataProvider
  {
    public TableColumnNameMetadataProvider(TableColumnInteractionMetadataModel provider, ICurvePointSourceDisplayNames displayNames)
    {
      Provider = provider;
      DisplayNames = displayNames;
    }

    public TableColumnInteractionMetadataModel Provider { get; }
    public ICurvePointSourceDisplayNames DisplayNames { get; }

    public string GetMetadata(Interaction interaction)
    {
      CurveSourceColumnModel selected = Provider.Selected;
      // An empty string here makes CellData leave the metadata line out of its tooltip.
      if (selected == null)
      {
        return string.Empty;
      }

      return DisplayNames.FindMinorColumnHeading(selected.Source);
    }
  }
}
