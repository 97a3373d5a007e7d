/*
 * A calculated plot curve that maps an array of X values to Y values and carries group names,
 * tooltip text and its source curve data.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public interface IPlotCalculatedCurveData
    {
        double[] CalculateYValues(double[] xValues);

        string GroupName { get; }

        string ColorGroupName { get; }

        string Tooltip { get; }

        IEnumerableCurveModelCollection CurveData { get; }
    }
}
