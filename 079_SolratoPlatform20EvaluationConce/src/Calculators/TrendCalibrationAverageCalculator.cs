using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators {
    /// <summary>
    /// Averages data points from consecutive cycles.
    /// Cycles that belong to the same run and follow one another directly form a group,
    /// and each group's points are replaced with a single arithmetic mean point.
    /// </summary>
    internal sealed class TrendCalibrationAverageCalculator {
        /// <summary>
        /// Averages consecutive cycle data pairs and returns the original arrays unchanged
        /// when fewer than two cycles are present or when no consecutive runs are detected.
        /// </summary>
        /// <remarks>
        /// <paramref name="runCycleArray"/>, <paramref name="xArray"/>, and <paramref name="yArray"/>
        /// must all have the same length.
        /// </remarks>
        /// <param name="runCycleArray">Run and cycle numbers for each data point. Must not be null.</param>
        /// <param name="xArray">Cycle x-values. Must have same length as <paramref name="runCycleArray"/>.</param>
        /// <param name="yArray">Response values. Must have same length as <paramref name="runCycleArray"/>.</param>
        /// <returns>A tuple of (averagedX, averagedY) arrays.</returns>
        public static (double[] averagedX, double[] averagedY) AverageConsecutiveCycles(
                IReadOnlyList<RunCyclePair> runCycleArray, double[] xArray, double[] yArray) {

            // Both empty and single-point input return the caller's own arrays. No copy is made.
            var numCycles = runCycleArray.Count;
            if (numCycles < 2) {
                return (xArray, yArray);
            }

            // averagingArray[k] = group index for cycle k
            var averagingArray = new int[numCycles];
            var groupNumber = 0;

            // Groups follow input order with no sorting. Example: (1,3),(1,4),(2,1),(1,5) gives
            // groups 0,0,1,2. The (1,5) point is not rejoined with run 1 because a different run
            // sits between them.
            for (var j = 0; j < numCycles; j++) {
                if (j > 0) {
                    var previous = runCycleArray[j - 1];
                    var current = runCycleArray[j];
                    // Any break in run or cycle continuity starts a new group. Group numbers
                    // therefore rise by one at each break and never skip.
                    if (current.RunNumber != previous.RunNumber || current.CycleNumber != previous.CycleNumber + 1) {
                        groupNumber++;
                    }
                }
                averagingArray[j] = groupNumber;
            }

            // If every cycle is its own group there are no consecutive pairs to average.
            if (groupNumber >= numCycles - 1) {
                // groupNumber equals numCycles-1 only when every neighbouring pair broke, so no
                // group holds two points.
                return (xArray, yArray);
            }

            // Group cycle indices by group number and compute per-group averages.
            var groups = Enumerable.Range(0, numCycles)
                .GroupBy(i => averagingArray[i])
                .ToArray();

            // GroupBy keeps first-appearance order, and group numbers ascend through the input. So
            // groups[g] holds group number g, and the output stays in input order.
            var numGroups = groups.Length;
            var averagedX = new double[numGroups];
            var averagedY = new double[numGroups];

            for (var g = 0; g < numGroups; g++) {
                var indices = groups[g].ToArray();
                // Every group has at least one index, so Average never sees an empty sequence.
                averagedX[g] = indices.Average(i => xArray[i]);
                averagedY[g] = indices.Average(i => yArray[i]);
            }

            return (averagedX, averagedY);
        }
    }
}
