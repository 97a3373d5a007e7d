/*
 * Carries one positive-control measurement: the curve it came from, its run, cycle and
 * flow-channel coordinates, the solution, an optional molar concentration and molecular weight,
 * and the relative response. Implementing IFlowChannelKey lets it be compared with other channel
 * records through FlowChannelKey.Equals.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct PositiveControlData : IFlowChannelKey
   {
      public IKey CurveKey { get; }
      public Guid RunId { get; }
      public short CycleNumber { get; }
      public short FlowChannel { get; }
      public FlowCellType FlowCell { get; }
      public SensorgramType SensorgramType { get; }
      public string Solution { get; }
      /// <summary>
      /// Nullable, so a measurement may lack a concentration or a molecular weight and consumers
      /// must check HasValue before use.
      /// </summary>
      public double? MolarConcentration { get; }
      public float? MolecularWeight { get; }
      public double RelativeResponse { get; }

      public PositiveControlData(IKey curveKey, Guid runId, short cycleNumber, short flowChannel, FlowCellType flowCell, SensorgramType sensorgramType, string solution, double? molarConcentration, float? molecularWeight, double relativeResponse)
      {
         CurveKey = curveKey;
         RunId = runId;
         CycleNumber = cycleNumber;
         FlowChannel = flowChannel;
         FlowCell = flowCell;
         SensorgramType = sensorgramType;
         Solution = solution;
         MolarConcentration = molarConcentration;
         MolecularWeight = molecularWeight;
         RelativeResponse = relativeResponse;
      }
   }
}
