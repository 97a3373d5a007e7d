/*
 * For each included sample curve, fits a dissociation exponential and normalizes its average
 * absolute residual with the binding-late relative response and the expected Rmax. The largest
 * normalized residual across curves is the feature.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class MaxDissociationCurvatureAverageError : IFeature
    {
        public const string NameConst = "Max of dissociation curvature average error";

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
                var fitResults = DissociationExpFitCalculator.Fit(curve);
                var averageResidual = fitResults.AverageAbsoluteResidual;

                if (averageResidual != null && normalizationFactor != null)
                {
                    // Dividing by at least 1 means factors below 1 leave the residual unscaled,
                    // while larger factors shrink it.
                    normalizedResiduals.Add(averageResidual.Value / Math.Max(1, normalizationFactor.Value));
                }
            }

            // If no curve has both a residual and a factor, the feature is null.
            return normalizedResiduals.Any() ? normalizedResiduals.Max() : (double?)null;
        }
    }
}
