/*
 * Provides, through a create method, the list of curves used for color-by options.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IColorByAllCurvesProvider
    {
        List<ICurveModel> CreateAllColorByCurvesList();
    }
}
