using System.Collections.Generic;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal static class TimeCorrectionCalculator
    {
        // first key: combination of 'open' flow cells in multiplexed experiment
        // second key: flow cell number
        private static readonly Dictionary<string, Dictionary<int, decimal>> Map = new Dictionary<string, Dictionary<int, decimal>>()
        {
            {"1,2", new Dictionary<int, decimal> {{1, decimal.Zero}, {2, 0.08M}}},
            {"3,4", new Dictionary<int, decimal> {{3, decimal.Zero}, {4, 0.08M}}},
            {"1,2,3,4", new Dictionary<int, decimal> {{1, decimal.Zero}, {2, 0.08M}, {3, 0.46M}, {4, 0.54M}}},
            {"1", new Dictionary<int, decimal> {{1, decimal.Zero}}},
            {"2", new Dictionary<int, decimal> {{2, decimal.Zero}}},
            {"3", new Dictionary<int, decimal> {{3, decimal.Zero}}},
            {"4", new Dictionary<int, decimal> {{4, decimal.Zero}}}
        };

        /// <summary>
        /// Gets the correction amount for the time required to open/close flow cell 1-4 when the flow is too low.
        /// </summary>
        /// <param name="flowPath">The combination of open flow cells in a multiplex experiment, e.g. "1,2,3,4".</param>
        /// <param name="flow">The flow value of the experiment.</param>
        /// <param name="flowCellOneToFour">The flow cell, from "1" to "4".</param>
        /// <returns>The correction amount in seconds.</returns>
        public static decimal GetCorrection(string flowPath, double flow, int flowCellOneToFour)
        {
            // A flow path or cell missing from the map is treated as an invalid event log.
            if (Map.TryGetValue(flowPath, out var fcs) && fcs.TryGetValue(flowCellOneToFour, out var correction))
            {
                // Scales the table value by 60/flow. E.g. 0.08 at flow 30 gives 0.08/30*60 = 0.16
                // s. A zero flow throws DivideByZeroException.
                return correction / (decimal) flow * 60.0M;
            }

            throw new BlrFileImportException(BlrFileImportError.InvalidEventLog);
        }
    }
}
