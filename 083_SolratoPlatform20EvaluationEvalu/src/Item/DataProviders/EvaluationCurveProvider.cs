/*
 * Exposes the included curves of one EvaluationData through IEvaluationCurveProvider. The property
 * re-reads the data on every access instead of keeping its own copy.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public sealed class EvaluationCurveProvider : IEvaluationCurveProvider
  {
    private readonly EvaluationData _evaluationData;

    public EvaluationCurveProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public IEnumerable<ICurveDataModel> IncludedCurves => _evaluationData.IncludedCurves;
  }
}
