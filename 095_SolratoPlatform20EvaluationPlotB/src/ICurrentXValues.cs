/*
 * Gives a nullable X value per curve; PlotChartAxisSettings implements it.
 */
using curveLogic=Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface ICurrentXValues
    {
        double? CurrentXValueFor(curveLogic.ICurveModel curve);
    }
}
