/*
 * Passes a legend view model to the owner so it can refresh its legends.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    public interface ILegendsUpdateCallback
    {
        void UpdateLegends(LegendViewModel legends);
    }
}
