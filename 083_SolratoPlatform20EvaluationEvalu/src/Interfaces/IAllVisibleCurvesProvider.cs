/*
 * Supplies the curve models that are currently visible, as a list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IAllVisibleCurvesProvider
    {
        List<CurveLogic.ICurveModel> GetAllVisibleCurves();
    }
}
