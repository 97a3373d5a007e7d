/*
 * Adapts a column template in place for single-channel evaluation in three steps. First, the first
 * Channel column is replaced by a FlowCell column. Next, Channel entries are dropped from the
 * table sort order. Last, Channel entries are dropped from each formula's sort order, and FlowCell
 * is moved ahead of CycleId where that order was affected.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
  internal static class ColumnsTemplateModifier
  {
    public static void UpdateForSingleChannelEvaluation(ColumnsTemplateModel templateModel)
    {
      UpdateColumnsForSingleChannelEvaluation(templateModel);
      UpdateSortOrderForSingleChannelEvaluation(templateModel);
      UpdateFormulasForSingleChannelEvaluation(templateModel);
    }

    private static void UpdateColumnsForSingleChannelEvaluation(ColumnsTemplateModel templateModel)
    {
      // Replace the channel column with a flow cell column
      int channelColumnIndex = templateModel.Columns.FindIndex(c => IsColumnOfType(c, GeneralVariableType.Channel));
      // Without a Channel column, no column changes here, not even an added FlowCell; the
      // sort-order steps still run.
      if (channelColumnIndex < 0)
      {
        return;
      }

      // Remove first channel column
      templateModel.Columns.RemoveAt(channelColumnIndex);

      // Insert flow cell column if not already present
      int flowCellIndex = templateModel.Columns.FindIndex(c => IsColumnOfType(c, GeneralVariableType.FlowCell));
      // An existing FlowCell column stays where it is, so the template ends with one fewer column.
      if (flowCellIndex > -1)
      {
        return;
      }

      // The new column takes the removed column's slot; for example, Channel at index 2 yields
      // FlowCell at index 2.
      flowCellIndex = channelColumnIndex;
      templateModel.Columns.Insert(flowCellIndex, new GeneralVariableSourceTemplateModel {VariableType = GeneralVariableType.FlowCell});
    }

    private static void UpdateSortOrderForSingleChannelEvaluation(ColumnsTemplateModel templateModel)
    {
      // Remove channel sorting
      templateModel.SortOrder.RemoveAll(s => IsSourceOfType(s, GeneralVariableType.Channel));
    }

    private static void UpdateFormulasForSingleChannelEvaluation(ColumnsTemplateModel templateModel)
    {
      // Remove channel dependency in formula sorting order list
      foreach (System.Collections.Generic.List<SortOrderTemplateModel> sortOrder in templateModel.Columns.OfType<FormulaSourceTemplateModel>().Select(f => f.SortOrder).ToList())
      {
        if (sortOrder.RemoveAll(s => IsSourceOfType(s, GeneralVariableType.Channel)) == 0)
        {
          // No channel dependency, do not update the dependency order
          continue;
        }

        // Check if dependency order is broken - swap flow cell position with cycle ID position
        int cycleIndex = sortOrder.FindIndex(s => IsSourceOfType(s, GeneralVariableType.CycleId));
        int flowCellIndex = sortOrder.FindIndex(s => IsSourceOfType(s, GeneralVariableType.FlowCell));
        // Only the two entries swap: [CycleId, X, FlowCell] becomes [FlowCell, X, CycleId]. If
        // either entry is missing or FlowCell already comes first, the order stays.
        if (cycleIndex > -1 && flowCellIndex > -1 && cycleIndex < flowCellIndex)
        {
          SortOrderTemplateModel flowCellSource = sortOrder[flowCellIndex];
          sortOrder[flowCellIndex] = sortOrder[cycleIndex];
          sortOrder[cycleIndex] = flowCellSource;
        }
      }
    }

    private static bool IsColumnOfType(object column, GeneralVariableType t)
    {
      // Formula and other non-variable columns never match, and a null column yields false.
      return column is GeneralVariableSourceTemplateModel m && m.VariableType == t;
    }

    private static bool IsSourceOfType(SortOrderTemplateModel s, GeneralVariableType t)
    {
      return IsColumnOfType(s.Source, t);
    }
  }
}
