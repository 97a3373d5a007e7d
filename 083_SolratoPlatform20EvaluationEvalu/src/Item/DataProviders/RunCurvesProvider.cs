/*
 * Passes the run curve queries straight through to one EvaluationData: editable curves from the
 * runs, and the included run curves. No caching or filtering happens in this class.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public class RunCurvesProvider : IRunCurvesProvider
  {
    private readonly EvaluationData _evaluationData;

    public RunCurvesProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public IEnumerable<EditableCurveDataModel> CurvesFromRuns()
    {
      return _evaluationData.CurvesFromRuns();
    }

    public IEnumerable<EditableCurveDataModel> IncludedRunCurves()
    {
      return _evaluationData.IncludedRunCurves();
    }
  }
}
