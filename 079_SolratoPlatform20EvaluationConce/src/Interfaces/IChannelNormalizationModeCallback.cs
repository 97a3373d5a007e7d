/*
 * Exposes one channel normalization mode, Before or After, through a read-only property.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface IChannelNormalizationModeCallback
    {
        ChannelNormalizationMode BestChannelNormalizationMode { get; }
    }
}
