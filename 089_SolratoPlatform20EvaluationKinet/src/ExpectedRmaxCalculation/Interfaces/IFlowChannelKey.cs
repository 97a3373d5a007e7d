/*
 * Declares the identity of one flow channel: run id, channel number, flow cell and sensorgram
 * type.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IFlowChannelKey
    {
        System.Guid RunId { get; }

        short FlowChannel { get; }

        FlowCellType FlowCell { get; }

        SensorgramType SensorgramType { get; }
    }
}
