/*
 * Builds a flow channel and flow cell location from a curve name by reading the numbers after
 * "Ch=" and "Fc=". For example, "Ch=2 Fc=3" gives channel 2 and cell 3.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System.Text.RegularExpressions;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class SpotEntityFactory
    {
        private const RegexOptions Options = RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase;
        /// <summary>
        /// Matching ignores case, so "ch=2" also works. Only the first match in the name is used.
        /// </summary>
        private static readonly Regex FlowChannelRegex = new Regex(@"Ch=(\d+)", Options);
        private static readonly Regex FlowCellRegex = new Regex(@"Fc=(\d+)", Options);

        public static Spot CreateSpotFromCurveName(string curveName)
        {
            short? flowChannel = Parse(FlowChannelRegex, curveName);
            short? flowCell = Parse(FlowCellRegex, curveName);
            // A spot is returned only when both numbers parse, and otherwise the result is null.
            if (flowChannel == null || flowCell == null)
            {
                return null;
            }
            return new Spot
            {
                FlowChannel = flowChannel.Value,
                FlowCell = flowCell.Value
            };
        }
        
        /// <summary>
        /// A null name is treated as empty. When there is no match, the captured group is empty, so
        /// parsing fails and the result is null.
        /// </summary>
        private static short? Parse(Regex regex, string input) => Parse(regex.Match(input ?? string.Empty).Groups[1].Value);

        /// <summary>
        /// Values outside the short range, such as "Fc=40000", fail TryParse and give null.
        /// </summary>
        private static short? Parse(string s) => short.TryParse(s, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out short result) ? result : null;
    }
}
