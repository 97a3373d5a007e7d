/*
 * Decides for each curve model whether it is shown.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

    public interface ICurveModelVisibilityProvider
    {
        bool IsVisible(ICurveModel curveModel);
    }
}
