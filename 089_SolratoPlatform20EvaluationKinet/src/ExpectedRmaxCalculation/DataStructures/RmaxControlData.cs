/*
 * Records a fitted Rmax for one flow channel of a run, together with a molecular weight and an
 * average cycle number. As an IFlowChannelKey, it can be paired with positive-control groups
 * through FlowChannelKey.Equals.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct RmaxControlData : IFlowChannelKey
   {
      public Guid RunId { get; }
      /// <summary>
      /// A double, so it can fall between cycles and matches the double parameter of
      /// PositiveControlGroup.CalculateResponse.
      /// </summary>
      public double AverageCycleNumber { get; }
      public short FlowChannel { get; }
      public FlowCellType FlowCell { get; }
      public SensorgramType SensorgramType { get; }
      public float MolecularWeight { get; }
      public double Rmax { get; }

      public RmaxControlData(Guid runId, double averageCycleNumber, short flowChannel, FlowCellType flowCell, SensorgramType sensorgramType, float molecularWeight, double rmax)
      {
         RunId = runId;
         AverageCycleNumber = averageCycleNumber;
         FlowChannel = flowChannel;
         FlowCell = flowCell;
         SensorgramType = sensorgramType;
         MolecularWeight = molecularWeight;
         Rmax = rmax;
      }
   }
}
