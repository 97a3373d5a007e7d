/*
 * Returns the curve model for a curve key and exposes a filtered sequence of curve models.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface IConcentrationCurveFinder
    {
        ICurveModel CurveFor(IKey curveKey);
        IEnumerable<ICurveModel> FilteredCurves { get; }
    }
}
