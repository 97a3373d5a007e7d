/*
 * Accepts a new boundaries mode through SetBoundariesMode.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using curveLogic = Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface IBoundarySettings
    {
        void SetBoundariesMode(BoundariesMode mode);
    }
}
