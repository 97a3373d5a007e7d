/*
 * Translates in both directions between the chart settings' legend position and the placement
 * location stored in the legend model. The forward table lists five positions. The reverse table
 * is derived from it when the type initialises, so the two always agree and a new position is
 * added in one place only.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public static class BinChartLegendPositionConverter
    {
        private static readonly IReadOnlyDictionary<ChartLegendPosition, LegendPlacementLocation> ChartToModelMap = new Dictionary<ChartLegendPosition, LegendPlacementLocation>
        {
            {ChartLegendPosition.Hidden, LegendPlacementLocation.Hidden},
            {ChartLegendPosition.Left, LegendPlacementLocation.Left},
            {ChartLegendPosition.Bottom, LegendPlacementLocation.Bottom},
            {ChartLegendPosition.Right, LegendPlacementLocation.Right},
            {ChartLegendPosition.Top, LegendPlacementLocation.Top}
        };

        /// <summary>
        /// ToDictionary swaps key and value. It throws if two positions ever map to the same
        /// placement, which would make the type's static initialisation fail.
        /// </summary>
        private static readonly IReadOnlyDictionary<LegendPlacementLocation, ChartLegendPosition> ModelToChartToMap =
            ChartToModelMap.ToDictionary(p => p.Value, p => p.Key);

        public static LegendPlacementLocation MapToModel(this ChartLegendPosition position)
        {
            return ChartToModelMap[position];
        }

        public static ChartLegendPosition MapToChart(this LegendPlacementLocation location)
        {
            return ModelToChartToMap[location];
        }
    }
}
