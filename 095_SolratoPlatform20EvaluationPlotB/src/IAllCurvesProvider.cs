/*
 * Supplies every curve model as one sequence.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface IAllCurvesProvider
    {
        IEnumerable<ICurveModel> GetAllCurves();
    }
}
