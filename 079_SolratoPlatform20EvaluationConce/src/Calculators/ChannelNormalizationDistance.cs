/*
 * Immutable pairing of a channel normalization model with an integer distance, both fixed when the
 * object is built.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class ChannelNormalizationDistance
    {
        public ChannelNormalizationModel ChannelNormalization { get; }
        public int Distance { get; }

        public ChannelNormalizationDistance(ChannelNormalizationModel channelNormalization, int distance)
        {
            ChannelNormalization = channelNormalization;
            Distance = distance;
        }
    }
}
