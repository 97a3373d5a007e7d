/*
 * Computes, for one series, the ratio of the constant Kd to the fitted Kd. Each Kd is taken from
 * the series' current affinity fit when that fit is steady state and its results are valid.
 * Whichever Kd is missing comes from an extra fit, built by the fit model creator from the current
 * fit's settings and then run.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class KdFittedRmaxDividedByKdConstantRmaxCalculator : IKdFittedRmaxDividedByKdConstantRmaxCalculator
    {
        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        public KdFittedRmaxDividedByKdConstantRmaxCalculator(IMachineLearningFitModelCreator fitModelCreator)
        {
            _fitModelCreator = fitModelCreator;
        }

        public double? Calculate(SeriesModel seriesModel)
        {
            // Algorithm:
            // Collect set fit quality value
            // Either directly or by calculating the appropriate missing Kd value.
            (double? fittedKd, double? constantKd) = GetAvailableKdValue(seriesModel);

            // Alert: Use the constant Kd from the fit settings, not from the Kd master cycle!
            var baseFitSettings = seriesModel.CurrentFitModelAffinity.Settings;

            // With no fitted Kd from the current fit, a new fit is made that passes the expected
            // Rmax with fixRmax true. Without an expected Rmax there is nothing to pass, so the
            // result is null.
            if (!fittedKd.HasValue)
            {
                var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;
                if (!expectedRmax.HasValue)
                {
                    return null;
                }
                var fitModel = _fitModelCreator.CreateFitModel(seriesModel, baseFitSettings, expectedRmax, true);
                MachineLearningFitHelper.PerformFit(fitModel);
                fittedKd = MachineLearningFitHelper.GetValue(fitModel, MachineLearningFitParameter.KD);
            }

            // The fitted Kd becomes the divisor, so a Kd of zero yields null instead of being
            // divided by.
            if (!fittedKd.HasValue || Math.Abs(fittedKd.Value) < Double.Epsilon)
            {
                return null;
            }

            if (!constantKd.HasValue)
            {
                // This second fit passes no Rmax and sets fixRmax to false.
                var constantFitModel = _fitModelCreator.CreateFitModel(seriesModel, baseFitSettings, null, false);
                MachineLearningFitHelper.PerformFit(constantFitModel);
                constantKd = MachineLearningFitHelper.GetValue(constantFitModel, MachineLearningFitParameter.KD);
            }

            // The result is null if constantKd is still null. For example, a constant Kd of 2e-8
            // and a fitted Kd of 1e-8 give 2.0.
            return (constantKd ?? null) / fittedKd;
        }

        private static (double? fittedKd, double? constantKd) GetAvailableKdValue(SeriesModel seriesModel)
        {
            var fitModel = seriesModel.CurrentFitModelAffinity;
            if (!MachineLearningFitHelper.IsCurrentSteadyState(seriesModel) || !fitModel.Results.IsValid)
            {
                return (null, null);
            }

            double? fittedKd = null;
            double? constantKd = null;

            var rmaxParameter = MachineLearningFitHelper.GetParameter(fitModel, MachineLearningFitParameter.Rmax);
            var kd = MachineLearningFitHelper.GetValue(fitModel, MachineLearningFitParameter.KD);

            // The Rmax parameter's fit mode decides which slot the Kd fills, so at most one of the
            // two values is set.
            if (rmaxParameter.FitPublic != ParameterFitPublic.Fixed)
            {
                fittedKd = kd;
            }
            else
            {
                constantKd = kd;
            }

            return (fittedKd, constantKd);
        }
    }
}
