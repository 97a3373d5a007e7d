/*
 * Represents the positive controls of one run, flow channel, flow cell, sensorgram type and
 * solution, backed by a fit model through which a response is estimated at any cycle.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct PositiveControlGroup : IFlowChannelKey
   {
      private readonly IPositiveControlFitModel _fitModel;

      public Guid RunId { get; }
      public short FlowChannel { get; }
      public FlowCellType FlowCell { get; }
      public SensorgramType SensorgramType { get; }
      public string Solution { get; }

      public PositiveControlGroup(Guid runId, short flowChannel, FlowCellType flowCell, SensorgramType sensorgramType, string solution, IPositiveControlFitModel fitModel)
      {
         RunId = runId;
         FlowChannel = flowChannel;
         FlowCell = flowCell;
         SensorgramType = sensorgramType;
         Solution = solution;
         _fitModel = fitModel;
      }

      /// <summary>
      /// The cycle number is passed as the fit's x value, so a fractional cycle such as an average
      /// is accepted; null comes back whenever the fit model returns null.
      /// </summary>
      public double? CalculateResponse(double cycleNumber)
      {
         return _fitModel.Calculate(cycleNumber);
      }
   }
}
