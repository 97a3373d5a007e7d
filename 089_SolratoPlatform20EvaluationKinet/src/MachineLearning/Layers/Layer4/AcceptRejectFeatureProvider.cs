/*
 * Turns one affinity series into the inputs for the accept/reject model. CreatePredictInput checks
 * the series, builds series and fit data models, looks up per-run values in the two dictionaries
 * and computes 33 features that line up with FeatureNamesStatic. The training methods pair those
 * features, or an empty list, with labels built in the same order as LabelNames: the accepted flag
 * first, then one flag per entry of AcceptRejectClassificationTypes. MedianBaselineDifference and
 * BindingToReferenceData must hold an entry for the series' run before any method that computes
 * features is called.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4
{
    internal sealed class AcceptRejectFeatureProvider : ISeriesFeatureProvider
    {
        /// <summary>
        /// The order of these twelve types fixes the order of every label after the first, both in
        /// LabelNames and CreateLabels and when AcceptRejectPredictionApplier writes
        /// classifications back, so entries must not be reordered independently.
        /// </summary>
        public static readonly IReadOnlyCollection<ClassificationType> AcceptRejectClassificationTypes =
            new[]
            {
                ClassificationType.Atypical,
                ClassificationType.BaselineDifference,
                ClassificationType.BindingToReference,
                ClassificationType.ConcentrationsAboveKD,
                ClassificationType.ConcentrationBelowKD,
                ClassificationType.LargeOffset,
                ClassificationType.NoBinding,
                ClassificationType.SubStoichiometric,
                ClassificationType.SuperStoichiometric,
                ClassificationType.TooFewConcentrations,
                ClassificationType.PoorFit,
                ClassificationType.NotAtSteadyState
            };

        /// <summary>
        /// Position i names the i-th value that CalculateFeatures produces, so both lists must
        /// change together.
        /// </summary>
        public static IReadOnlyList<string> FeatureNamesStatic { get; } = new[]
        {
            "Rmax / Expected Rmax",
            "Stability late / Affinity amplitude",
            "Relative reference stability early",
            "Reference assoc slope",
            "(Max - Min affinity range) / Expected Rmax",
            "Chi² / (Max - Min affinity range)²",
            "KD / Max conc",
            "Points below KD / Points total",
            "Assoc slope avg",
            "Rmax fitted or constant",
            "Offset / Expected Rmax",
            "Number of excluded sensorgrams / total",
            "Offset fitted or constant",
            "KD (fitted Rmax) / KD (constant Rmax)",
            "Max - Min affinity range",
            "Number of included sensorgrams / total",
            "Offset",
            "(Median - Min affinity range) / Expected Rmax",
            "QuartileAssocSlope",
            "SlopeBindingLateForMaxConcentration",
            "Max of association curvature average error",
            "Max of dissociation curvature average error",
            "Number of included sensorgrams with unique concentration",
            "Baseline difference - median baseline difference",
            "QuartileSE/BL",
            "Min of continuous order affinity range",
            "Min of continuous order stability early",
            "Min of continuous order stability late",
            "Max affinity range",
            "Largest concentrations fit error",
            "Normalized max binding late slope",
            "Normalized median binding late slope",
            "Affinity range position"
        };

        private readonly ISeriesDataModelFactory _seriesDataModelFactory;
        private readonly IFitDataModelFactory _fitDataModelFactory;
        private readonly IAffinityScreenClassificationInfoProvider _classificationInfoProvider;
        private readonly IMachineLearningFitModelBuilder _fitModelBuilder;

        /// <summary>
        /// Both dictionaries are keyed by run name and read with the indexer in CreatePredictInput,
        /// so a missing run throws KeyNotFoundException.
        /// </summary>
        internal Dictionary<string, double?> MedianBaselineDifference { get; set; }
        internal Dictionary<string, double?> BindingToReferenceData { get; set; }

        /// <summary>
        /// Training rows are identified by run and group, matching
        /// RowIdentifierFactory.Create(RunName, GroupKey) in CreateTrainInput, while prediction
        /// rows use only the group key, which is what AcceptRejectPredictionApplier matches outputs
        /// against.
        /// </summary>
        public IReadOnlyList<string> TrainIdNames => new[] {"RunName", "GroupKey"};
        public IReadOnlyList<string> PredictIdNames => new[] {"GroupKey"};

        /// <summary>
        /// Yields 13 names: the accepted label followed by the name of each classification type in
        /// array order, matching the boolean layout CreateLabels returns.
        /// </summary>
        public IReadOnlyList<string> LabelNames =>
            AcceptRejectClassificationTypes.Select(c => _classificationInfoProvider.GetName(c))
                .Prepend("Acceptance state: Accepted").ToList();

        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        public AcceptRejectFeatureProvider(
            ISeriesDataModelFactory seriesDataModelFactory,
            IFitDataModelFactory fitDataModelFactory,
            IAffinityScreenClassificationInfoProvider classificationInfoProvider,
            IMachineLearningFitModelBuilder fitModelBuilder)
        {
            _seriesDataModelFactory = seriesDataModelFactory;
            _fitDataModelFactory = fitDataModelFactory;
            _classificationInfoProvider = classificationInfoProvider;
            _fitModelBuilder = fitModelBuilder;
        }

        public ITrainInputWithId CreateTrainInput(IFeatureSeriesModel seriesModel)
        {
            // Goes through CreatePredictInput, so training on a series needs the same valid
            // affinity fit and dictionary entries as prediction and throws the same exceptions.
            return CreateTrainInput(seriesModel, CreatePredictInput(seriesModel).Features);
        }

        public ITrainInputWithId CreateTrainInputWithoutFeatures(IFeatureSeriesModel seriesModel)
        {
            // Skips all feature computation and validation, so it works for series that
            // CreatePredictInput would reject.
            return CreateTrainInput(seriesModel, new List<float>());
        }

        private static ITrainInputWithId CreateTrainInput(IFeatureSeriesModel seriesModel, IReadOnlyList<float> features)
        {
            var labels = CreateLabels(seriesModel);
            return TrainInputWithIdFactory.Create(
                RowIdentifierFactory.Create(seriesModel.RunName, seriesModel.GroupKey), labels, features);
        }

        private static IReadOnlyList<bool> CreateLabels(IFeatureSeriesModel seriesModel)
        {
            // A one-element sequence so it can be concatenated ahead of the classification flags;
            // Uncertain and Rejected both give false.
            var acceptRejectLabel = Enumerable.Repeat(seriesModel.AcceptanceState == AcceptanceState.Accepted, 1);
            // The HashSet makes each membership check below constant time; duplicate assignments
            // collapse to one.
            var allAssignedTypes =
                new HashSet<ClassificationType>(
                    seriesModel.MachineLearning.Classifications.GetAllAssigned(ApplicationVersionFilter.Selected));
            return acceptRejectLabel.Concat(AcceptRejectClassificationTypes.Select(c => allAssignedTypes.Contains(c))).ToList();
        }

        /// <summary>
        /// Returns the spread of the included curves' late binding relative responses, clamped to
        /// at least 3 and capped at the expected Rmax. Only the 3 is returned when there is no
        /// expected Rmax. With fewer than two responses the spread is taken as 3. Example:
        /// responses 2, 10, 7 give spread 8; expected Rmax 20 returns 8, expected Rmax 5 returns 5.
        /// Responses 4 and 5 give spread 1, raised to 3. An expected Rmax below 3 makes the result
        /// smaller than 3. The result is never null despite the nullable type.
        /// </summary>
        internal double? CalculateAmplitudeNormalizationFactor(SeriesDataModel seriesData)
        {
            const int minimalAmplitudeNormalizationFactor = 3;

            var fittedRelativePositionWideVsTightAffinityRanges =
                seriesData.IncludedCurves.Where(c => c.SampleReportPoints.BindingLate.RelativeResponse.HasValue)
                    .Select(c => c.SampleReportPoints.BindingLate.RelativeResponse!.Value);
            var sortedRelativePositions = fittedRelativePositionWideVsTightAffinityRanges.ToList();

            if (!seriesData.ExpectedRmax.HasValue)
            {
                return minimalAmplitudeNormalizationFactor;
            }

            var expectedRmax = seriesData.ExpectedRmax.Value;

            if (sortedRelativePositions.Count < 2)
            {
                return Math.Min(expectedRmax, minimalAmplitudeNormalizationFactor);
            }

            var maxMinDifferenceFromAffinityRanges =
                sortedRelativePositions.Max() - sortedRelativePositions.Min();
            return Math.Min(expectedRmax, Math.Max(maxMinDifferenceFromAffinityRanges, minimalAmplitudeNormalizationFactor));
        }

        public IPredictInput CreatePredictInput(IFeatureSeriesModel seriesModel)
        {
            // The three checks run in this order and each throws, so a series reaches feature
            // computation only with an existing steady-state affinity fit and exactly one non-null
            // affinity point in each included and excluded curve.
            if (!seriesModel.FitExistsAffinity)
            {
                throw new InvalidOperationException("Affinity fit is not available.");
            }

            if (!MachineLearningFitHelper.IsCurrentSteadyState(seriesModel))
            {
                throw new InvalidOperationException("Only the 'Steady state affinity' fitting model is supported.");
            }

            if (!seriesModel.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
            {
                throw new InvalidOperationException("Single cycle affinity is not supported.");
            }

            var seriesData = _seriesDataModelFactory.Create(seriesModel);
            var fitData = _fitDataModelFactory.Create(seriesModel);

            // Created per call from the shared fit model builder and passed only to the feature
            // comparing fitted-Rmax and constant-Rmax KD.
            var copiedSettingsFitResultsProvider = new CopiedSettingsFitResultsProvider(_fitModelBuilder);

            var medianBaselineDifference = MedianBaselineDifference[seriesModel.RunName];
            // This value fills the medianReferenceStabilityEarly parameter of CalculateFeatures
            // and reaches RefStabilityEarly.
            var bindingToReference = BindingToReferenceData[seriesModel.RunName];

            var amplitudeNormalizationFactor = CalculateAmplitudeNormalizationFactor(seriesData);

            var features = CalculateFeatures(seriesModel,
                seriesData,
                fitData, copiedSettingsFitResultsProvider, seriesModel.MachineLearning.ExpectedRmax,
                seriesModel.MachineLearning.BaselineDifference!, 
                medianBaselineDifference,
                bindingToReference,
                amplitudeNormalizationFactor);
            // Catches a change in the length of one list without the other, not a reordering; the
            // row would otherwise misalign with the model's feature columns.
            if (features.Count != FeatureNames.Count)
            {
                throw new InvalidOperationException("Invalid calculated number of features.");
            }
            return PredictInputFactory.Create(RowIdentifierFactory.Create(seriesModel.GroupKey), features);
        }

        private static List<float> CalculateFeatures(IFeatureSeriesModel seriesModel, SeriesDataModel seriesData, FitDataModel fitData, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider, double? expectedRmax, double? baselineDifference,
            double? medianBaselineDifference, double? medianReferenceStabilityEarly, double? amplitudeNormalizationFactor)
        {
            // Each entry's position must match FeatureNamesStatic. Any feature may yield null,
            // which is kept here and converted at the end. Only MedianBindingLateSlope receives
            // the amplitude normalization factor.
            var features = new List<double?>
            {
                RmaxByExpectedRmaxForAR.Calculate(fitData, expectedRmax),
                StabilityLateByAffinityRange.Calculate(seriesData),
                RefStabilityEarly.Calculate(seriesData, medianReferenceStabilityEarly),
                RefAssocSlope.Calculate(seriesData),
                MaxAffinityRangeByExpectedRmaxForAR.Calculate(seriesData,
                    expectedRmax),
                Chi2ByMaxAffinityRange2ForAR.Calculate(seriesData, fitData),
                KDByMaxConc.Calculate(seriesData, fitData),
                PointsBelowKDByPointsTotal.Calculate(seriesData, fitData),
                AssocSlopeAvg.Calculate(seriesData),
                RmaxFittedOrConst.Calculate(seriesModel),
                OffsetByExpectedRmax.Calculate(seriesModel, expectedRmax),
                NumberOfExcludedDividedWithTotal.Calculate(seriesData,
                    seriesModel.AllIncludedAndExcludedSampleCurves.Count()),
                OffsetFittedOrConst.Calculate(seriesModel),
                KDFittedRmaxByKDConstRmaxForAR.Calculate(seriesModel, copiedSettingsFitResultsProvider),
                MaxAffinityRange.Calculate(seriesData),
                NumberOfIncludedDividedWithTotal.Calculate(seriesModel,
                    seriesModel.AllIncludedAndExcludedSampleCurves.Count()),
                Offset.Calculate(seriesModel),
                MedianSubtractedWithMinAffinityRangeByExpectedRmax.Calculate(seriesData,
                    expectedRmax),
                QuartileAssocSlopeForIncludedCurves.Calculate(seriesData),
                SlopeBindingLateForMaxConcentration.Calculate(seriesData),
                MaxAssociationCurvatureAverageError.Calculate(seriesModel, seriesData),
                MaxDissociationCurvatureAverageError.Calculate(seriesModel, seriesData),
                NumberOfIncluded.Calculate(seriesData),
                BaselineDifferenceSubtractedWithMedian.Calculate(baselineDifference,
                    medianBaselineDifference),
                QuartileStabilityEarlyByBindingLateForIncludedCurves.Calculate(
                    seriesData, seriesModel),
                AffinityRangeContinuousOrderPenalty.Calculate(seriesModel, seriesData.ExpectedRmax),
                StabilityEarlyContinuousOrderPenalty.Calculate(seriesData),
                StabilityLateContinuousOrderPenalty.Calculate(seriesData),
                MaxAffinityRangeResponse.Calculate(seriesModel),
                FitDifferenceHighestConcentrations.Calculate(seriesModel, seriesData.ExpectedRmax),
                MaxBindingLateSlope.Calculate(seriesData),
                MedianBindingLateSlope.Calculate(seriesData, amplitudeNormalizationFactor),
                Layers.Layer2.Features.AffinityRangePositionFeature.Calculate(
                    seriesModel.AffinityRangeSeriesSettings.SelectedRelativePosition)
            };

            // Null becomes NaN so a missing feature still occupies its column. A double outside
            // the float range turns into infinity on the cast.
            return features.ConvertAll(v => (float) (v ?? double.NaN));
        }

    }
}
