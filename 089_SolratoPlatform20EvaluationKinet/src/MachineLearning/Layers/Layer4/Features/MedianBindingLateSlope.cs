/*
 * Divides every included curve's binding-late slope by the caller's normalization value and
 * returns the median of the non-null results.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.BelbeZo.Statistics;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

    internal class MedianBindingLateSlope : IFeature
    {
        public const string NameConst = "Normalized median binding late slope";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, double? normalizationValue)
        {
            var bindingLateSlopes = seriesData.IncludedCurves.Select(c => c.SampleReportPoints.BindingLate.Slope);

            // Lifted nullable division yields null when either the slope or normalizationValue is
            // null. A null normalizationValue therefore removes every slope, and the feature
            // becomes null.
            var normalizedBindingLateSlopes = bindingLateSlopes.Select(s => s / normalizationValue)
                .Where(s => s != null).Select(s => s.Value).ToList();

            // Median comes from the statistics extension on arrays; the empty case returns null
            // before it is called.
            return !normalizedBindingLateSlopes.Any() ? null : (double?)normalizedBindingLateSlopes.ToArray().Median();
        }
    }
}
