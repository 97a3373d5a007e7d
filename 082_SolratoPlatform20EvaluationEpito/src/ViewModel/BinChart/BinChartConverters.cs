/*
 * Converts the business-layer bin chart weight and direction enums into the chart API's connection
 * enums. Each conversion is a ToChartType extension method backed by a fixed lookup table.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    internal static class BinChartConverters
    {
        private static readonly IReadOnlyDictionary<BinChartWeight, ConnectionWeight> WeightMap =
            new Dictionary<BinChartWeight, ConnectionWeight>
            {
                {BinChartWeight.Strong, ConnectionWeight.Strong},
                {BinChartWeight.Weak, ConnectionWeight.Weak}
            };

        private static readonly IReadOnlyDictionary<BinChartDirection, ConnectionDirection> DirectionMap =
            new Dictionary<BinChartDirection, ConnectionDirection>
            {
                {BinChartDirection.OneWay, ConnectionDirection.OneWay},
                {BinChartDirection.TwoWay, ConnectionDirection.TwoWay}
            };

        /// <summary>
        /// This is a plain dictionary lookup. A value with no entry in the map throws
        /// KeyNotFoundException rather than falling back to a default.
        /// </summary>
        public static ConnectionWeight ToChartType(this BinChartWeight weight)
        {
            return WeightMap[weight];
        }

        /// <summary>
        /// The same lookup rule applies here: only OneWay and TwoWay are mapped.
        /// </summary>
        public static ConnectionDirection ToChartType(this BinChartDirection direction)
        {
            return DirectionMap[direction];
        }
    }
}
