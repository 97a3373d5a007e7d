/*
 * Turns one single-injection affinity series into six numeric features and, for training, a label
 * saying whether ConstantRmax is among its assigned classifications. The features compare a fit
 * with free Rmax against a fit with Rmax fixed at the series' expected Rmax, and relate them to
 * the expected Rmax, the highest included concentration and the largest included response. A
 * feature that cannot be computed becomes null and then float.NaN rather than being dropped.
 * CreateTrainInput reuses CreatePredictInput, so training and prediction get identical features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal sealed class ConstantRmaxFeatureProvider : ISeriesFeatureProvider
    {
        private readonly ISeriesDataModelFactory _seriesDataModelFactory;
        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        /// <summary>
        /// Holds a single type, so every training input carries exactly one label.
        /// </summary>
        private static readonly IReadOnlyCollection<ClassificationType> ConstantRmaxClassificationTypes = new ClassificationType[] { ClassificationType.ConstantRmax };

        /// <summary>
        /// The order of these names must match the order of values built in CalculateFeatures; only
        /// their count is checked in CreatePredictInput.
        /// </summary>
        private static IReadOnlyList<string> FeatureNamesStatic { get; } = new List<string>
        {
            FeatureName1,
            FeatureName2,
            FeatureName3,
            FeatureName4,
            FeatureName5,
            FeatureName6
        };

        private const string FeatureName1 = "Rmax / Expected Rmax";
        private const string FeatureName2 = "Max affinity range / Expected Rmax";
        private const string FeatureName3 = "KD (fitted Rmax) / Max conc";
        private const string FeatureName4 = "KD (constant Rmax) / Max conc";
        private const string FeatureName5 = "KD (fitted Rmax) / KD (constant Rmax)";
        private const string FeatureName6 = "Chi² (constant Rmax) / Max affinity range²";

        public IReadOnlyList<string> LabelNames => ConstantRmaxClassificationTypes.Select(c => ClassificationTypeDisplayNames.ToDisplayName(c)).ToList();
        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        public ConstantRmaxFeatureProvider(ISeriesDataModelFactory seriesDataModelFactory, IMachineLearningFitModelCreator fitModelCreator)
        {
            _seriesDataModelFactory = seriesDataModelFactory;
            _fitModelCreator = fitModelCreator;
        }

        public ITrainInputWithId CreateTrainInput(SeriesModel seriesModel)
        {
            var featureInput = CreatePredictInput(seriesModel);
            var allAssignedTypes = new HashSet<ClassificationType>(seriesModel.MachineLearning.Classifications.AllAssignedTypes);
            // One boolean per type in ConstantRmaxClassificationTypes, true when the series has
            // that type assigned.
            var labels = ConstantRmaxClassificationTypes.Select(c => allAssignedTypes.Contains(c)).ToList();
            return TrainInputWithIdFactory.Create(seriesModel.RunName, seriesModel.GroupKey, labels, featureInput.Features);
        }

        public IPredictInput CreatePredictInput(SeriesModel seriesModel)
        {
            // Only series with exactly one injection pass; any other count throws instead of
            // producing features.
            if (seriesModel.MaxNoInjections != 1)
            {
                throw new InvalidOperationException("Single cycle affinity is not supported.");
            }

            var seriesDataModel = _seriesDataModelFactory.Create(seriesModel);

            // This fixed-Rmax fit is made once and shared by features 4 and 6.
            var constantRmaxProvider = new AffinityScreenConstantRmaxCurveProvider(_fitModelCreator);
            constantRmaxProvider.Fit(seriesModel, seriesModel.MachineLearning.ExpectedRmax, true);
            var features = CalculateFeatures(seriesModel, seriesDataModel, constantRmaxProvider);

            if (features.Count != FeatureNames.Count)
            {
                throw new InvalidOperationException("Invalid calculated number of features.");
            }

            return PredictInputFactory.Create(PredictKeyFactory.CreateStringKey(seriesModel.GroupKey), features);
        }

        private List<float> CalculateFeatures(SeriesModel seriesModel, SeriesDataModel seriesData, AffinityScreenConstantRmaxCurveProvider constantRmaxProvider)
        {
            // Calculate1 and Calculate3 each run their own free-Rmax fit, so one feature vector
            // costs three fits in total.
            var featureValues = new List<double?>
            {
                Calculate1(seriesModel, _fitModelCreator),
                Calculate2(seriesModel),
                Calculate3(seriesModel, seriesData, _fitModelCreator),
                Calculate4(constantRmaxProvider, seriesData),
                Calculate5(seriesModel),
                Calculate6(seriesModel, constantRmaxProvider),
            };

            // Null becomes float.NaN so the vector keeps six positions; non-null values are
            // narrowed from double to float.
            return featureValues.ConvertAll<float>(v => (float?)v ?? float.NaN);
        }

        public static double? Calculate1(SeriesModel seriesModel, IMachineLearningFitModelCreator fitModelCreator)
        {
            // Passing no expected Rmax and fixRmax false leaves Rmax as a free parameter of the
            // fit.
            var fitModel = fitModelCreator.CreateFitModel(seriesModel, seriesModel.CurrentFitModelAffinity.Settings, null, false);
            MachineLearningFitHelper.PerformFit(fitModel);

            if (!fitModel.Results.IsValid)
            {
                return null;
            }

            var rmax = MachineLearningFitHelper.GetValue(fitModel, MachineLearningFitParameter.Rmax);
            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;

            // Example: a fitted Rmax of 80 with an expected Rmax of 100 gives 0.8; a missing or
            // zero expected Rmax gives null.
            return Divide(rmax, expectedRmax);
        }

        public static double? Calculate2(SeriesModel seriesModel)
        {
            var maxIncludedResponse = SeriesDataModelFactory.CalculateMaxIncludedAffinityRangeResponse(seriesModel);
            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;

            return Divide(maxIncludedResponse, expectedRmax);
        }

        private static double? Calculate3(SeriesModel seriesModel, SeriesDataModel seriesData, IMachineLearningFitModelCreator fitModelCreator)
        {
            var includedCurves = seriesData.IncludedCurves;
            // Max throws on an empty sequence, so a series with no included curves yields null
            // first.
            if (!includedCurves.Any())
            {
                return null;
            }

            var maxConcentration = includedCurves.Max(c => c.ConcentrationInMolar);

            var fitModelFitRmax = new AffinityScreenConstantRmaxCurveProvider(fitModelCreator);
            // Free-Rmax fit; its KD divided by the top concentration gives, for example, 1e-6 M /
            // 1e-5 M = 0.1.
            fitModelFitRmax.Fit(seriesModel, null, false);
            var kd = fitModelFitRmax.GetKd();

            return Divide(kd, maxConcentration);
        }

        private static double? Calculate4(AffinityScreenConstantRmaxCurveProvider constantRmaxProvider, SeriesDataModel seriesData)
        {
            var includedCurves = seriesData.IncludedCurves;
            if (!includedCurves.Any())
            {
                return null;
            }

            var maxConcentration = includedCurves.Max(c => c.ConcentrationInMolar);
            // This provider was fitted with Rmax fixed in CreatePredictInput; when the expected
            // Rmax was null it holds no model and KD is null.
            var kd = constantRmaxProvider.GetKd();

            return Divide(kd, maxConcentration);
        }

        private static double? Calculate5(SeriesModel seriesModel)
        {
            // Taken as already stored on the series model rather than derived from the fits made
            // here.
            return seriesModel.MachineLearning.KdFittedRmaxDividedByKdConstantRmax;
        }

        private static double? Calculate6(SeriesModel seriesModel, AffinityScreenConstantRmaxCurveProvider constantRmaxProvider)
        {
            var chi2 = constantRmaxProvider.GetChi2();
            var maxIncludedResponse = SeriesDataModelFactory.CalculateMaxIncludedAffinityRangeResponse(seriesModel);

            if (chi2 is null || maxIncludedResponse is null)
            {
                return null;
            }

            double? float1 = chi2;
            // The 0.01 floor keeps tiny or zero response ranges from inflating the ratio: a
            // response of 0.05 squares to 0.0025 and is raised to 0.01, while a response of 10
            // divides chi² by 100.
            double float2 = Math.Max(0.01, maxIncludedResponse.Value * maxIncludedResponse.Value);

            return float1 is null
                ? null
                : float1.Value / float2;
        }

        private static double? Divide(double? a, double? b)
        {
            // A zero divisor or a null operand gives null rather than infinity or NaN.
            return a is not null && b is not null && Math.Abs(b.Value) > 0
                ? a / b
                : null;
        }

    }
}
