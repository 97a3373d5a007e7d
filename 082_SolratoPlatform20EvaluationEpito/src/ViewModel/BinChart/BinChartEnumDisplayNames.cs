/*
 * Supplies the user-facing text for connection direction and weight, for example in connection
 * tooltips. A Strong weight reads "Blocking" and a Weak one reads "Uncertain".
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public static class BinChartEnumDisplayNames
    {
        private static readonly IReadOnlyDictionary<ConnectionDirection, string> DirectionMap =
            new Dictionary<ConnectionDirection, string>
            {
                {ConnectionDirection.OneWay, "Uni-directional"},
                {ConnectionDirection.TwoWay, "Bi-directional"}
            };

        private static readonly IReadOnlyDictionary<ConnectionWeight, string> ConnectionMap =
            new Dictionary<ConnectionWeight, string>
            {
                {ConnectionWeight.Strong, "Blocking"},
                {ConnectionWeight.Weak, "Uncertain"}
            };

        /// <summary>
        /// Both overloads index their map directly. An unlisted enum value throws
        /// KeyNotFoundException instead of returning a text.
        /// </summary>
        public static string GetDisplayName(ConnectionDirection direction)
        {
            return DirectionMap[direction];
        }

        public static string GetDisplayName(ConnectionWeight weight)
        {
            return ConnectionMap[weight];
        }
    }
}
