/*
 * Wraps one EvaluationData so that curve filter code can read its included curves, ordered cycles,
 * runs and solvent-correction flag without holding the whole evaluation. It also collects the
 * user-defined variable keys for an injection position and turns run ids into run numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
  public class CurveFilterDataProvider : ICurveFilterDataProvider
  {
    public CurveFilterDataProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public IEnumerable<ICurveDataModel> IncludedCurves => _evaluationData.IncludedCurves;
    public IEnumerable<CycleModel> OrderedCycles => _evaluationData.OrderedCycles;

    /// <summary>
    /// Goes through every injection of the included run curves that has this exact injection type
    /// and index. It flattens their user-defined variables into key and numeric-flag pairs, and the
    /// comparer drops repeated pairs.
    /// </summary>
    public IEnumerable<UserDefinedVariableKeyAndType> UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(InjectionTypeAndIndexModel injectionTypeAndIndex)
    {
      return _evaluationData.IncludedRunCurves().SelectMany(c => c.InjectionModels.Where(i => i.InjectionTypeAndIndexModel.Equals(injectionTypeAndIndex)))
        .SelectMany(i => i.UserDefinedVariables)
        .Select(v=> new UserDefinedVariableKeyAndType(v.Key, v.IsNumericalValue))
        .Distinct(new UserDefinedVariableKeyAndTypeComparer());
    }
    public IEnumerable<Guid> Runs => _evaluationData.Runs;
    /// <summary>
    /// Returns the 1-based position of the run in Runs, so the first run is 1. An unknown id gives
    /// IndexOf -1, so the result is 0. Runs is copied into a new list on each call.
    /// </summary>
    public int RunNumber(Guid runId)
    {
      return Runs.ToList().IndexOf(runId) + 1;
    }

    public bool HasSolventCorrectedCurves => _evaluationData.HasSolventCorrectedCurves;
    private readonly EvaluationData _evaluationData;
  }
}
