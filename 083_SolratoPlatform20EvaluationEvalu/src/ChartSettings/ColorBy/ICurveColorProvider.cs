/*
 * Contract that returns the chart color to draw a given curve in.
 */
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public interface ICurveColorProvider
    {
        ChartColor GetColorForCurve(ICurveModel curve);
    }
}
