/*
 * Returns the run name of a given curve as a string.
 */
using curveLogic=Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IRunNameProvider
    {
        string RunName(curveLogic.ICurveModel curve);
    }
}
