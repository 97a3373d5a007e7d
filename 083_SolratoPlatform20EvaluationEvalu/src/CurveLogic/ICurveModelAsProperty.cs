/*
 * Implemented by objects that expose an ICurveModel through a property.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface ICurveModelAsProperty
    {
        ICurveModel CurveModel { get; }
    }
}
