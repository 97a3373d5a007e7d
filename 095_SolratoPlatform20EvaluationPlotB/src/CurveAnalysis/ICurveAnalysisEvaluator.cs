/*
 * Maps a sequence of x values to a sequence of evaluated values.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public interface ICurveAnalysisEvaluator
    {
        IEnumerable<double> Evaluate(IEnumerable<double> x);
    }
}
