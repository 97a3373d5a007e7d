/*
 * Splits labelled points into training and validation sets while keeping the false/true ratio:
 * each label group gives its first testFraction share to validation and the rest to training.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal static class StratifiedTrainTestSplit
    {
        public static (IReadOnlyList<BinaryDataPoint> trainDataPoints, IReadOnlyList<BinaryDataPoint> validDataPoints) Split(
            IReadOnlyList<BinaryDataPoint> allPoints, double testFraction = 0.1)
        {
            var groups = allPoints.ToLookup(p => p.Label);

            // Index 0 holds the false points and index 1 the true points; input order within each
            // group is kept, so the split is deterministic, not random.
            var trainValidGroup = new BinaryDataPoint[2][] { groups[false].ToArray(), groups[true].ToArray() };

            int GetGroupLength(int i)
            {
                return CalculateLength(trainValidGroup[i].Length, testFraction);
            }

            // Validation lists every held-out false point before the true ones, and training is
            // ordered the same way.
            var validDataPoints = trainValidGroup[0].Take(GetGroupLength(0))
                .Concat(trainValidGroup[1].Take(GetGroupLength(1))).ToArray();

            var trainDataPoints = trainValidGroup[0].Skip(GetGroupLength(0))
                .Concat(trainValidGroup[1].Skip(GetGroupLength(1))).ToArray();

            return (trainDataPoints, validDataPoints);
        }

        private static int CalculateLength(int length, double fraction)
        {
            // Rounds half away from zero: 15 points at 0.1 give 1.5, so 2 go to validation and 13
            // to training; 4 points give 0.4, so none are held out.
            return (int)Math.Round(fraction * length, MidpointRounding.AwayFromZero);
        }
    }
}
