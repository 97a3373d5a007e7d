/*
 * Exposes the included curves of the EvaluationData given at construction; the property re-reads
 * them on every access, so later changes to that data show through.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
  using System.Collections.Generic;
  using DataModels;

  public sealed class ReportPointAdjustmentCurveProvider : IReportPointAdjustmentCurveProvider
  {
    private readonly EvaluationData _evaluationData;

    public ReportPointAdjustmentCurveProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public IEnumerable<ICurveDataModel> IncludedCurves => _evaluationData.IncludedCurves;
  }
}
