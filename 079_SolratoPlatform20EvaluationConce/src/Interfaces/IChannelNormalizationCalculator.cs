/*
 * Lists the normalization modes to calculate for and computes a point's channel normalization from
 * a cycle number and flow channels, both of which are null when a sample has no curve.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface IChannelNormalizationCalculator
    {
        IEnumerable<ChannelNormalizationMode> ChannelNormalizationModes { get; }
        void CalculateChannelNormalization(
            int? calibrationCumulativeCycleNumber, 
            IEnumerable<short>? calibrationFlowChannels,
            IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations,
            PointModel point);
    }
}
