/*
 * Evaluates a curve at each x value for a channel normalization mode and returns an array of
 * results.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface ICurveCalculator
    {
        double[] Calculate(ChannelNormalizationMode channelNormalizationMode,
            double[] xArray);
    }
}
