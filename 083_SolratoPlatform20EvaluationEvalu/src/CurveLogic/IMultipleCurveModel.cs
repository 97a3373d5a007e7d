/*
 * An alignable curve model that also exposes several underlying curves.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface IMultipleCurveModel : IAlignableCurveModel
    {
        IEnumerable<ICurveModel> MultipleCurves { get; }
    }
}
