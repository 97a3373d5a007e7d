/*
 * Groups the chip-spot models of one flow cell number; the flow cell and its read-only item
 * collection are fixed at construction.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class ChipSpotFlowCellDataModel
    {
        public ChipSpotFlowCellDataModel(
            short flowCell,
            IReadOnlyCollection<ChipSpotDataModel> items)
        {
            FlowCell = flowCell;
            Items = items;
        }

        public short FlowCell { get; }

        public IReadOnlyCollection<ChipSpotDataModel> Items { get; }
    }
}
