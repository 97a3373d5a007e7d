/*
 * For each included sample curve, fits an association exponential and takes its average absolute
 * residual. The residual is normalized using the curve's binding-late relative response and the
 * expected Rmax, and the largest normalized residual across curves is the feature.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class MaxAssociationCurvatureAverageError : IFeature
    {
        public const string NameConst = "Max of association curvature average error";

        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, SeriesDataModel seriesData)
        {
            var normalizedResiduals = new List<double>();

            foreach (var curve in seriesModel.AllIncludedSampleCurves)
            {
                // Every included sample curve in the model must have an entry with the same
                // CurveKey in seriesData.IncludedCurves, or First throws.
                var curveData = seriesData.IncludedCurves.First(c => c.CurveKey.Equals(curve.CurveKey));
                var normalizationFactor = MathProvider.CalculateNormalizationFactor(curveData.SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax);
                var fitResults = AssociationExpFitCalculator.Fit(curve);
                var averageResidual = fitResults.AverageAbsoluteResidual;

                // A curve with no residual or no normalization factor is skipped instead of
                // failing the whole feature.
                if (averageResidual != null && normalizationFactor != null)
                {
                    // Dividing by at least 1 keeps small factors from inflating the value.
                    // Example: a residual of 2 stays 2 with a factor of 0.5 but becomes 0.5 with a
                    // factor of 4.
                    normalizedResiduals.Add(averageResidual.Value / Math.Max(1, normalizationFactor.Value));
                }
            }

            // If no curve yields a value, the result is null.
            return normalizedResiduals.Any() ? normalizedResiduals.Max() : (double?)null;
        }
    }
}
