/*
 * Feature giving how far a series' baseline difference lies from the median baseline difference
 * across all series.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
  internal sealed class BaselineDifferenceSubtractedWithMedian: IFeature
  {
    public const string NameConst = "Baseline difference - median baseline difference";
    public string Name => NameConst;
    
    public static double? Calculate(double? baselineDifference, double? medianBaselineDifference)
    {
      var baselineDifference2 = baselineDifference;
      var medianBaselineDifference2 = medianBaselineDifference;
      // Returns null when either input is null; otherwise, for example, 12 minus a median of 8
      // gives 4.
      if (!(baselineDifference2 != null && medianBaselineDifference2 != null))
      {
        return null;
      }

      return baselineDifference2.Value - medianBaselineDifference2.Value;
    }
  }
}
