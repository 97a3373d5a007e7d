/*
 * Holds a cycle's chart event markers as a list that callers can replace or modify.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public interface ICycleEventMarkersViewModel
    {
        List<IChartEvent> CycleEventMarkers { get; set; }
    }
}
