/*
 * Shifts injection start, stop and dissociation-end times by the curve's X alignment and checks
 * each shifted time against an inclusive window from _xStart to _xEnd. The alignment is read from
 * AlignmentsModel on every call, so alignment changes take effect without rebuilding this object.
 * The window changes only through UpdateAfterAlignmentChanged. An out-of-window start time throws,
 * while stop and dissociation-end times come back as null.
 */
using System;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public class AlignedInjectionsModel : InjectionsModel
   {
      private readonly AlignmentsModel _alignmentsModel;
      private readonly ICurveModel _curveModel;
      private float _xStart;
      private float _xEnd;

      public AlignedInjectionsModel(
         InjectionsModel injectionsModel,
         AlignmentsModel alignmentsModel,
         ICurveModel curveModel,
         float xStart,
         float xEnd)
         : base(injectionsModel)
      {
         _alignmentsModel = alignmentsModel;
         _curveModel = curveModel;
         _xStart = xStart;
         _xEnd = xEnd;
      }

      /// <summary>
      /// The default window runs from negative to positive infinity, so any finite shifted time
      /// passes IsTimeValid.
      /// </summary>
      public AlignedInjectionsModel(
         InjectionsModel injectionsModel,
         AlignmentsModel alignmentsModel,
         ICurveModel curveModel)
         : this(injectionsModel, alignmentsModel, curveModel, float.NegativeInfinity, float.PositiveInfinity)
      {
      }

      public void UpdateAfterAlignmentChanged(float xStart, float xEnd)
      {
         _xStart = xStart;
         _xEnd = xEnd;
      }

      /// <summary>
      /// Example: base start 120 with alignment -20 gives 100, and with a window of 0 to 90 this
      /// throws.
      /// </summary>
      public override double InjectionStartTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
      {
         var time = base.InjectionStartTime(typeAndIndexAndSubIndex) + _alignmentsModel.GetXAlignment(_curveModel);
         if (!IsTimeValid(time))
         {
            throw new ArgumentException("Injection has invalid time.", nameof(typeAndIndexAndSubIndex));
         }

         return time;
      }

      public override double? InjectionStopTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
      {
         // Lifted addition keeps a null base time null, and a shifted time outside the window is
         // also reported as null.
         var time = base.InjectionStopTime(typeAndIndexAndSubIndex) + _alignmentsModel.GetXAlignment(_curveModel);
         return time.HasValue && IsTimeValid(time.Value) ? time : null;
      }

      public override double? InjectionDissociationEndTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
      {
         var time = base.InjectionDissociationEndTime(typeAndIndexAndSubIndex) + _alignmentsModel.GetXAlignment(_curveModel);
         return time.HasValue && IsTimeValid(time.Value) ? time : null;
      }

      /// <summary>
      /// Both bounds are inclusive, and a NaN time fails both comparisons.
      /// </summary>
      private bool IsTimeValid(double time)
      {
         return time >= _xStart && time <= _xEnd;
      }
   }
}
