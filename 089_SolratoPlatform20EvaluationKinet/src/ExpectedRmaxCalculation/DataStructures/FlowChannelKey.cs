/*
 * Identifies one flow channel of a run by four values (run ID, flow channel number, flow cell and
 * sensorgram type). It offers a static comparison that matches any two IFlowChannelKey
 * implementations on those four members, so records of different struct types can be paired by
 * channel.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct FlowChannelKey : IFlowChannelKey
   {
      public Guid RunId { get; }
      public short FlowChannel { get; }
      public FlowCellType FlowCell { get; }
      public SensorgramType SensorgramType { get; }

      public FlowChannelKey(Guid runId, short flowChannel, FlowCellType flowCell, SensorgramType sensorgramType)
      {
         RunId = runId;
         FlowChannel = flowChannel;
         FlowCell = flowCell;
         SensorgramType = sensorgramType;
      }

      /// <summary>
      /// Two null keys count as equal and a single null key never matches; otherwise each member is
      /// compared through object.Equals.
      /// </summary>
      public static bool Equals(IFlowChannelKey x, IFlowChannelKey y)
      {
         if (x == null && y == null)
            return true;

         if (x == null || y == null)
            return false;

         return Equals(x.RunId, y.RunId) &&
                Equals(x.FlowChannel, y.FlowChannel) &&
                Equals(x.FlowCell, y.FlowCell) &&
                Equals(x.SensorgramType, y.SensorgramType);
      }
   }
}
