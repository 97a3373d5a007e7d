/*
 * Defines the contract for turning a list of plot curve models into the chart data used to draw
 * them.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public interface IPlotChartDataCreator
    {
        PlotChartData CreateChartData(IList<PlotCurveModel> curveModels);
    }
}
