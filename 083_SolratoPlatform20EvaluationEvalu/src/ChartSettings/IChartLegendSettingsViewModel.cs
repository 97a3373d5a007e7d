/*
 * Contract for the chart legend's placement and for whether it can be, or is, locked.
 */
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public interface IChartLegendSettingsViewModel
    {
        ChartLegendPosition LegendPlacement { get; set; }
        
        bool IsLocked { get; }

        bool IsLockable { get; }
    }
}
