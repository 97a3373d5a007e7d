/*
 * Holds a set of curves, replaced as a whole through SetCurves, and exposes curve groups as
 * CurveGroupModel values.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public interface ISelfSelfGroupingProvider
    {
        void SetCurves(IEnumerable<ICurveModel> newCurves);
        IEnumerable<CurveGroupModel> CurveGroups { get; }
    }
}
