/*
 * Derives a read-only list of SelfSelfAntibodySolutions from a read-only list of curves.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public interface ISelfSelfAntibodySolutionProvider
    {
        IReadOnlyList<SelfSelfAntibodySolutions> GetAntibodySolutions(IReadOnlyList<ICurveModel> curveList);
    }
}
