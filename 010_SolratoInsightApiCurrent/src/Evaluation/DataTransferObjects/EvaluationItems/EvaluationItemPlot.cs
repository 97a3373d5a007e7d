/*
 * Plot part of an evaluation item; it holds only PlotSettings and no curve groups.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemPlot
    {
        public PlotSettings Settings { get; set; }
    }
}
