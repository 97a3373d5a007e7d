/*
 * Fits an affinity model for one series through the injected creator, keeps that fit in FitModel,
 * and answers curve, KD, chi², Rmax and Rmax-ratio queries from it. Fit must be called before the
 * instance queries, and each call replaces the previous model. When Rmax is to be fixed but no
 * expected value is given, no model is built, so the queries return an empty array, null or an
 * empty string. GetRmaxParameter and the static ratio overload work on any model passed to them.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public class AffinityScreenConstantRmaxCurveProvider
    {
        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        public FitModelAffinity FitModel { get; private set; }

        public AffinityScreenConstantRmaxCurveProvider(IMachineLearningFitModelCreator fitModelCreator)
        {
            _fitModelCreator = fitModelCreator;
        }

        public void Fit(SeriesModel seriesModel, double? expectedRmax, bool fixRmax)
        {
            // Clearing first means a skipped fit never leaves the previous call's model in place.
            FitModel = null;

            // A fixed Rmax needs a value to fix it to, so without one the method returns with
            // FitModel still null.
            if (fixRmax && expectedRmax is null)
            {
                return;
            }

            var baseModel = _fitModelCreator.CreateFitModel(seriesModel, seriesModel.CurrentFitModelAffinity.Settings, expectedRmax, fixRmax);
            MachineLearningFitHelper.PerformFit(baseModel);
            // The model is stored even when its results are invalid: CalculateYValues and the
            // ratio check IsValid, but GetChi2 and GetKd check only for null.
            FitModel = baseModel;
        }

        public double[] CalculateYValues(double[] x)
        {
            if (FitModel is null || !FitModel.Results.IsValid)
            {
                return Array.Empty<double>();
            }

            return FitModel.CreateYArray(x);
        }

        public static TemplateParameterItem GetRmaxParameter(FitModel model)
        {
            return MachineLearningFitHelper.GetParameter(model, MachineLearningFitParameter.Rmax);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Results in a method call and due to symmetry with other methods.")]
        public double? GetChi2()
        {
            if (FitModel is null)
            {
                return null;
            }

            return MachineLearningFitHelper.GetChi2(FitModel);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Results in a method call and due to symmetry with other methods.")]
        public double? GetKd()
        {
            if (FitModel is null)
            {
                return null;
            }

            return MachineLearningFitHelper.GetValue(FitModel, MachineLearningFitParameter.KD);
        }

        public string GetRmaxExpectedRatio(double? expectedRmax)
        {
            return GetRmaxExpectedRatio(expectedRmax, FitModel);
        }

        public static string GetRmaxExpectedRatio(double? expectedRmax, FitModel fitModel)
        {
            // An expected Rmax whose magnitude is below double.Epsilon counts as zero and would
            // make the division meaningless, so it gets the same empty string as missing inputs.
            if (expectedRmax is null || Math.Abs(expectedRmax.Value) < double.Epsilon || fitModel is null || !fitModel.Results.IsValid)
            {
                return string.Empty;
            }

            var rmax = MachineLearningFitHelper.GetValue(fitModel, MachineLearningFitParameter.Rmax);
            // Example: a fitted Rmax of 120 against an expected 100 gives 1.2, which is then
            // formatted in the three-digit style; a missing fitted Rmax passes null to the
            // formatter.
            double? rmaxExpectedRatio = rmax is null ? null : rmax.Value / expectedRmax.Value;
            return ValueFormatter.Format(rmaxExpectedRatio, ValueFormatType.ThreeDigitsFixedPointOrScientific);
        }
    }
}
