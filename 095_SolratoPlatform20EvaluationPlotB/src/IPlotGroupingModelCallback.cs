/*
 * Callback for notifying that inclusion in plot grouping changed.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface IPlotGroupingModelCallback
    {
        void IncludedChanged();
    }
}
