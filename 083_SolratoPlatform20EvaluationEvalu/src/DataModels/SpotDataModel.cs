/*
 * Record of one spot with its id, flow channel and flow cell, all set once in the constructor
 * because the setters are private.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    using System;

    public class SpotDataModel
    {
        public SpotDataModel(Guid spotId, short flowChannel, FlowCellType flowCell)
        {
            FlowCell = flowCell;
            FlowChannel = flowChannel;
            SpotId = spotId;
        }

        public Guid SpotId { get; private set; }

        public short FlowChannel { get; private set; }

        public FlowCellType FlowCell { get; private set; }
    }
}
