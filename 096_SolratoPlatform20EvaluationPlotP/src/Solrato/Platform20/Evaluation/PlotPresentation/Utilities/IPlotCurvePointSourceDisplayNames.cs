/*
 * Extends the curve point source display names with a lookup of the chart axis label for a point
 * source.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.Utilities
{
    public interface IPlotCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        string FindChartAxisLabel(ICurvePointSource pointSource);
    }
}
