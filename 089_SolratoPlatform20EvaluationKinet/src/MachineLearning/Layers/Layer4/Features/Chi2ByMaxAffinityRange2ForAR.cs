/*
 * Feature dividing a fit's chi² by the squared spread between the maximum and minimum included
 * affinity-range responses, which expresses the fit error relative to the response range.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
  internal sealed class Chi2ByMaxAffinityRange2ForAR: IFeature
  {
    public const string NameConst = "Chi² / (Max - Min affinity range)²";
    public string Name => NameConst;
    public static double? Calculate(SeriesDataModel seriesData, FitDataModel fitData)
    {
      var maxSubtractedWithMinIncludedAffinityRangeResponse = seriesData.MaxSubtractedWithMinIncludedAffinityRangeResponse;
      var chi2 = fitData.Chi2;
      // The squared spread is the divisor. A spread of 20 gives 400, so a chi² of 4 yields 0.01. A
      // null result from Divide is returned unchanged.
      var numerator = maxSubtractedWithMinIncludedAffinityRangeResponse * maxSubtractedWithMinIncludedAffinityRangeResponse;
      double? result = MathProvider.Divide(chi2, numerator);
      return result;
    }
  }
}
