/*
 * Returns report point times shifted by the curve's current X alignment, which is read on every
 * call. For example, a base time of 50 with alignment 10 gives 60. All other report point data
 * comes unchanged from the wrapped ReportPoints.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public class AlignedReportPoints : ReportPoints
   {
      private readonly AlignmentsModel _alignmentsModel;
      private readonly ICurveModel _curveModel;

      public AlignedReportPoints(ReportPoints reportPoints, AlignmentsModel alignmentsModel, ICurveModel curveModel)
         : base(reportPoints)
      {
         _alignmentsModel = alignmentsModel;
         _curveModel = curveModel;
      }

      public override double Time(ReportPointDataModelKey reportPointKey)
      {
         return base.Time(reportPointKey) + _alignmentsModel.GetXAlignment(_curveModel);
      }
   }
}
