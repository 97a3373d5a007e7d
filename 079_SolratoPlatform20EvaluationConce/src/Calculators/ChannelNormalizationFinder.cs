using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    /// <summary>
    /// Class to find the ChannelNormalizationModel for a cumulative cycle number.
    /// If no channel normalization is exactly matching for the cumulative cycle number the bO enginge uses the
    /// last channel normalization before the cumulative cycle number, or, if all channel normalizations are defined after the
    /// cumulative cycle number, the first channel normalization after this cumulative cycle number.
    /// </summary>
    public static class ChannelNormalizationFinder
    {
        /// <summary>
        /// Distance is the query cycle minus the normalization cycle, so a zero or positive
        /// distance means the normalization lies at or before the cycle. An empty collection yields
        /// null.
        /// </summary>
        public static ChannelNormalizationModel FindChannelNormalization(
            IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations, int cumulativeCycleNumber)
        {
            return FindClosestDistance(
                channelNormalizations
                    .Select(c => new ChannelNormalizationDistance(c, cumulativeCycleNumber - c.CumulativeCycleNumber))
                    .ToArray())?.ChannelNormalization;
        }

        private static ChannelNormalizationDistance FindClosestDistance(
            ChannelNormalizationDistance[] normalizationDistances)
        {
            var positiveDistances = normalizationDistances.Where(p => p.Distance >= 0).ToArray();
            if (positiveDistances.Any())
            {
                var minDistance = positiveDistances.Min(p => p.Distance);
                // Single throws if two normalizations share the nearest cycle number, so duplicate
                // cumulative cycle numbers are not allowed.
                return positiveDistances.Single(p => Equals(p.Distance, minDistance));
            }

            // This is only reached when every normalization lies after the cycle; the largest
            // negative distance is the nearest one after it.
            var negativeDistances = normalizationDistances.Where(p => p.Distance < 0).ToArray();
            if (negativeDistances.Any())
            {
                var maxDistance = negativeDistances.Max(p => p.Distance);
                return negativeDistances.Single(p => Equals(p.Distance, maxDistance));
            }

            return null;
        }
    }
}
