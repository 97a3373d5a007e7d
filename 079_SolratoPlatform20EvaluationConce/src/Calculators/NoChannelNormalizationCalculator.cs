/*
 * Serves as the channel normalization calculator when no normalization applies. It reports only
 * the Before mode and leaves points untouched, not even clearing an earlier factor, so only raw
 * measured values remain.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class NoChannelNormalizationCalculator : IChannelNormalizationCalculator
    {
        public IEnumerable<ChannelNormalizationMode> ChannelNormalizationModes => ChannelNormalizationModeArray;

        private static readonly ChannelNormalizationMode[] ChannelNormalizationModeArray = { ChannelNormalizationMode.Before };

        /// <summary>
        /// Does nothing as no normalization should be calculated.
        /// </summary>
        public void CalculateChannelNormalization(int? calibrationCumulativeCycleNumber,
            IEnumerable<short> calibrationFlowChannels, IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations, PointModel point)
        {
        }
    }
}
