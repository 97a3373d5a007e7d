/*
 * Maps a curve model to its active curve, returned as another curve model.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
    public interface IActiveCurveProvider
    {
        ICurveModel GetActiveCurve(ICurveModel curveModel);
    }
}
