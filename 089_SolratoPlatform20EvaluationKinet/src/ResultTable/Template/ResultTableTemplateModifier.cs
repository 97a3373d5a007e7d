/*
 * Adjusts a result table template for single-channel evaluation. The Channel column is replaced by
 * a FlowCell column in the same place, unless FlowCell is already present, and Channel entries are
 * removed from the sort order.
 */
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template
{
    internal static class ResultTableTemplateModifier
    {
        public static void UpdateForSingleChannelEvaluation(ResultTableTemplateModel templateModel)
        {
            UpdateColumnsForSingleChannelEvaluation(templateModel);
            UpdateSortOrderForSingleChannelEvaluation(templateModel);
        }

        private static void UpdateColumnsForSingleChannelEvaluation(ResultTableTemplateModel templateModel)
        {
            var columns = templateModel.ChosenColumns.ToList();
            var channelColumnIndex = columns.FindIndex(c => IsColumnOfType(c, GeneralColumn.Channel));
            // Without a Channel column the columns stay as they are, but the caller still filters
            // the sort order.
            if (channelColumnIndex < 0)
            {
                return;
            }

            columns.RemoveAt(channelColumnIndex);
            templateModel.ChosenColumns = columns;

            var flowCellColumnIndex = columns.FindIndex(c => IsColumnOfType(c, GeneralColumn.FlowCell));
            if (flowCellColumnIndex > -1)
            {
                return;
            }

            // Reusing the removed column's index keeps its position; Run, Channel, KD becomes Run,
            // FlowCell, KD.
            flowCellColumnIndex = channelColumnIndex;
            columns.Insert(flowCellColumnIndex, new GeneralResultColumn(GeneralColumn.FlowCell));
            templateModel.ChosenColumns = columns;
        }

        private static void UpdateSortOrderForSingleChannelEvaluation(ResultTableTemplateModel templateModel)
        {
            templateModel.SortOrder = templateModel.SortOrder
                .Where(s => !IsSourceOfType(s, GeneralColumn.Channel))
                .ToList();
        }

        private static bool IsColumnOfType(IResultTableColumn column, GeneralColumn t)
        {
            // Only GeneralResultColumn instances can match, so other column kinds are never
            // removed or counted.
            return column is GeneralResultColumn generalColumn && generalColumn.ColumnType == t;
        }

        private static bool IsSourceOfType(SortOrderTemplateModel s, GeneralColumn t)
        {
            return IsColumnOfType(s.Column, t);
        }
    }
}
