/*
 * Recomputes a point's channel normalization. It clears any old factor, asks
 * ChannelNormalizationFinder for the entry nearest the calibration cycle, and gets a factor for
 * the point's flow channel from that entry. It then stores the factor and the rescaled value on
 * the point. Both Before and After modes are reported, so a normalized value exists next to the
 * raw one.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class ChannelNormalizationCalculator : IChannelNormalizationCalculator
    {
        public IEnumerable<ChannelNormalizationMode> ChannelNormalizationModes => ChannelNormalizationModeArray;

        private static readonly ChannelNormalizationMode[] ChannelNormalizationModeArray =
            { ChannelNormalizationMode.Before, ChannelNormalizationMode.After };

        /// <summary>
        /// Calculates the channel normalization factor for a point. The two cycles are added as anchor and the normalization factor is calculated for the point.
        /// </summary>
        public void CalculateChannelNormalization(int? calibrationCumulativeCycleNumber,
            IEnumerable<short> calibrationFlowChannels, IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations, PointModel point)
        {
            // Clearing first means every early return below leaves the point with no factor, not a
            // stale one from an earlier call.
            point.ClearNormalizationFactor();
            if (calibrationCumulativeCycleNumber == null || calibrationFlowChannels == null)
            {
                return;
            }

            var channelNormalization = ChannelNormalizationFinder
                .FindChannelNormalization(channelNormalizations, calibrationCumulativeCycleNumber.Value);

            // The null-conditional covers an empty normalization list, for which the finder
            // returns null.
            var normalizationFactor = channelNormalization?
                .CalculateChannelNormalizationFactor(calibrationFlowChannels, point.FlowChannel);

            if (normalizationFactor == null)
            {
                return;
            }

            var beforeMeasuredValue = point.GetMeasuredValue(ChannelNormalizationMode.Before);
            if (beforeMeasuredValue == null)
            {
                return;
            }

            // The normalized value is the factor times the Before value; for example, a factor of
            // 1.25 and a value of 80 give 100.
            var measuredValue = normalizationFactor.Value * beforeMeasuredValue.Value;
            point.AssignChannelNormalization(channelNormalization.RunNumber, channelNormalization.CycleNumber, normalizationFactor.Value, measuredValue);
        }
    }
}
