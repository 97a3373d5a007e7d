/*
 * Combines active-curve and reference-curve lookup with a parent-curve lookup whose result also
 * depends on the sensorgram type requested.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
    public interface IParentCurveProvider : IActiveCurveProvider, IReferenceCurveProvider
    {
        ICurveModel GetParentCurve(ICurveModel curveModel, SensorgramType sensorgramType);
    }
}
