/*
 * Returns an interpolated Y for an X; both input and result are nullable.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface IInterpolatedYProvider
    {
        double? GetInterpolatedY(double? x);
    }
}
