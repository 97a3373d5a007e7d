/*
 * Builds the tooltip text for a given curve as a plain string.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation
{
    public interface ICurveTooltip
    {
        string CreateTooltip(ICurveModel curve);
    }
}
