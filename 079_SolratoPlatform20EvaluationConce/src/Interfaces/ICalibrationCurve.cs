/*
 * Exposes a fitted calibration curve's number, first cumulative cycle number and flow channels,
 * and estimates a concentration from a measured value in a normalization mode, with or without
 * extrapolation.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface ICalibrationCurve
    {
        int Number { get; }
        int FirstCumulativeCycleNumber { get; }
        IEnumerable<short> FlowChannels { get; }
        IEnumerable<short> ChannelNormalizationFlowChannels { get; }
        ConcentrationValueModel EstimateConcentration(ChannelNormalizationMode channelNormalizationMode, double? y, bool allowExtrapolation);
    }
}
