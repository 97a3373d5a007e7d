/*
 * Turns each included curve's rise from its binding-early to its binding-late report point into a
 * normalized value, then reduces those values to their upper quartile as one feature value per
 * series.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Layer: 4
    /// </summary>
    internal sealed class QuartileAssocSlopeForIncludedCurves : Interfaces.IFeature
    {
        public const string NameConst = "QuartileAssocSlope";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            // Each difference is divided by a factor from the late response and ExpectedRmax, and
            // pairs where either part is null are dropped; e.g. early 10 and late 30 give a
            // difference of 20 over the factor built from 30.
            var normalizedAssocSlope = seriesData.IncludedCurves.Select(c => (c.SampleReportPoints.BindingEarly, c.SampleReportPoints.BindingLate)).Select(p =>
                 (p.Item2.RelativeResponse - p.Item1.RelativeResponse, MathProvider.CalculateNormalizationFactor(p.Item2.RelativeResponse , seriesData.ExpectedRmax))).Where(q => q.Item1 != null && q.Item2 != null).Select(q => q.Item1!.Value / q.Item2!.Value).ToArray();
            // Fewer than two usable curves yields null rather than a quartile.
            if (normalizedAssocSlope.Length < 2)
            {
                return null;
            }
            return MathProvider.CalculateUpperQuartile(normalizedAssocSlope);
        }
    }
}
