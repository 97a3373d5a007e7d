/*
 * Supplies the curves that take part in alignment.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface IAlignmentCurves
    {
        IEnumerable<ICurveModel> CurvesForAlignment();
    }
}
