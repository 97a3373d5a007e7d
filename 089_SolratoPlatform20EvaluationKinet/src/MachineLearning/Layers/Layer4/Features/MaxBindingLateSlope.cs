/*
 * Normalizes each included curve's binding-late slope by a factor built from its relative response
 * and the expected Rmax, and reports the largest result.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class MaxBindingLateSlope : IFeature
    {
        public const string NameConst = "Normalized max binding late slope";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            // Curves with a null slope or a null factor are dropped. Example: slopes 0.2 and 0.6
            // with factors 2 and 3 give 0.1 and 0.2.
            var normalizedBindingLateSlopes = seriesData.IncludedCurves.Select(c => c.SampleReportPoints.BindingLate).Select(p => (p.Slope, MathProvider.CalculateNormalizationFactor(p.RelativeResponse, seriesData.ExpectedRmax))).Where(q => q.Slope != null && q.Item2 != null).Select(q => q.Slope.Value / q.Item2.Value).ToArray();
            // At least two normalized slopes are required; with only one, the feature is null even
            // though a maximum exists.
            return normalizedBindingLateSlopes.Length < 2 ? null : (double?)normalizedBindingLateSlopes.Max();
        }
    }
}
