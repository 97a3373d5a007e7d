/*
 * Returns the calculated curve data to draw for the given curve groups. Each entry computes Y
 * values for X values and carries names, tooltip and source curves.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    public interface ICurveAnalysisCalculatedCurvesDataProvider
    {
        List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups);
    }
}
