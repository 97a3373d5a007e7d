/*
 * Averages the normalized binding-late slope over the included curves that share the highest
 * concentration in the series.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Layer: 4
    /// </summary>
    internal sealed class SlopeBindingLateForMaxConcentration : Interfaces.IFeature
    {
        public const string NameConst = "SlopeBindingLateForMaxConcentration";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var curve = seriesData.IncludedCurves;
            if (!curve.Any())
            {
                return null;
            }
            double maxConcentration = curve.Max(c => c.ConcentrationInMolar);
            // Exact equality keeps every curve tied at the maximum; e.g. two replicates at 1e-6 M
            // both contribute and their results are averaged.
            var bindingLatePoint = curve.Where(c => c.ConcentrationInMolar.Equals(maxConcentration))
                .Select(c => c.SampleReportPoints.BindingLate);
            // Each slope is divided by a factor from that point's relative response and
            // ExpectedRmax; points where either is null are dropped.
            var slope = bindingLatePoint.Select(p =>
                (p.Slope, MathProvider.CalculateNormalizationFactor(p.RelativeResponse, seriesData.ExpectedRmax))).Where(q => q.Item1 != null && q.Item2 != null)
                .Select(q => q.Item1!.Value / q.Item2!.Value).ToArray();
         
            // Null when every tied point lacked a slope or factor, since Average throws on an
            // empty array.
            if (!slope.Any())
            {
                return null;
            }
            return slope.Average();
        }
    }
}
