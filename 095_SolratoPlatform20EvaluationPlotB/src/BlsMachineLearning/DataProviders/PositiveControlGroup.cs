/*
 * Immutable value bundling a run id, flow channel, flow cell and sensorgram type; all four are set
 * once in the constructor and cannot change afterwards, as the struct is readonly.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    using System;

    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal readonly struct PositiveControlGroup
    {
        public Guid RunId { get; }

        public FlowChannelType FlowChannel { get; }

        public FlowCellModel FlowCell { get; }

        public SensorgramType SensorgramType { get; }

        internal PositiveControlGroup(Guid runId, FlowChannelType flowChannel, FlowCellModel flowCell, SensorgramType sensorgramType)
        {
            RunId = runId;
            FlowChannel = flowChannel;
            FlowCell = flowCell;
            SensorgramType = sensorgramType;
        }
    }
}
