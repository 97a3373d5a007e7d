/*
 * Trains and runs a classifier for the affinity range of reference-subtracted or corrected,
 * non-control, non-kinetics series that have exactly one non-null affinity point. Train builds
 * feature inputs from the series with an accepted or rejected state and hands them to the
 * classifier. Predict uses the same filter without the accepted/rejected condition, turns the
 * classifier's outputs into changes through AffinityRangePredictionApplier and reports whether
 * every valid series got an output. When auto export is on, train and predict data are written
 * out, and performance is measured against the label-only inputs captured by StorePerformanceData,
 * so that call has to come before Predict for labels to be present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1
{
    internal sealed class AffinityRangeSubClassifier : ISubClassifier
    {
        private readonly ISeriesFeatureProvider _featureProvider;
        private readonly IClassifier _classifier;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly IIntelligentAnalysisDebugConfiguration _configuration;
        /// <summary>
        /// Label-only train inputs written by StorePerformanceData and read by
        /// SerializePerformanceData; it stays null until StorePerformanceData runs with auto export
        /// enabled.
        /// </summary>
        private List<ITrainInputWithId> _latestTrainInputsWithoutFeatures;

        public AffinityRangeSubClassifier(ISeriesFeatureProvider featureProvider, IClassifier classifier, ISeriesModelProvider seriesModelProvider, IIntelligentAnalysisDebugConfiguration configuration)
        {
            _featureProvider = featureProvider;
            _classifier = classifier;
            _seriesModelProvider = seriesModelProvider;
            _configuration = configuration;
        }

        /// <summary>
        /// Passes on the wrapped classifier's own flag unchanged.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

        public async Task Train()
        {
            // The ToList inside Task.Run makes feature creation for every matching series happen
            // on a worker thread rather than the caller's.
            var trainInputs = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels
                .AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                .Select(s => _featureProvider.CreateTrainInput(s))
                .ToList());

            // DebugHelper receives the export flag together with the folder, and is called whether
            // or not export is enabled.
            await DebugHelper.Serialize(
                _configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder,
                "AffinityScreen", "AffinityRange Train",
                _featureProvider.TrainIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames,
                trainInputs);

            await _classifier.Train(trainInputs, false, true);
        }

        public async Task<PredictResults> Predict()
        {
            var seriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;
            // Unlike Train, this filter has no IsAcceptedOrRejected condition, so series without
            // an accepted or rejected state are predicted too. The list is built once so that the
            // inputs and the applier see the same series in the same order.
            var validSeriesModels = seriesModels
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                .ToList();

            var predictInputs = await Task.Run(() => validSeriesModels
                .AsMachineLearningCalculation()
                .Select(s => _featureProvider.CreatePredictInput(s))
                .ToList());

            var predictOutputs = await _classifier.Predict(predictInputs);

            // Performance is measured before the predictions are applied to the series.
            await SerializePerformanceData(predictOutputs);

            await DebugHelper.Serialize(
                _configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder,
                "AffinityScreen", "AffinityRange Predict",
                _featureProvider.PredictIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames,
                predictInputs,
                predictOutputs);

            var machineLearningChanges = await AffinityRangePredictionApplier.Apply(predictOutputs, validSeriesModels);

            // For example, 10 valid series with only 8 outputs give AnyOrNonePredicted with
            // TooFewDataPoints, while 10 outputs give AllPredictedWithChanges.
            return validSeriesModels.Count == predictOutputs.Count
                ? PredictResults.AllPredictedWithChanges(machineLearningChanges)
                : PredictResults.AnyOrNonePredicted(machineLearningChanges, ClassifierMessage.TooFewDataPoints);
        }

        public async Task StorePerformanceData()
        {
            // When export is off this returns at once and leaves the field as it was.
            if (!_configuration.AutoExportTrainPredict) return;

            // Uses the same filter as Train but builds inputs without features, keeping only what
            // performance measurement needs.
            _latestTrainInputsWithoutFeatures = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels
                .AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                .Select(s => _featureProvider.CreateTrainInputWithoutFeatures(s))
                .ToList());
        }

        private async Task SerializePerformanceData(IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            if (!_configuration.AutoExportTrainPredict) return;

            var performance = new LabelPerformanceMeasureProvider();
            // Compares the stored label-only train inputs with the prediction outputs per label,
            // off the caller's thread, and returns a header row plus data rows.
            var (headRow, performanceData) = await Task.Run(() => performance.CalculateMeasures(_latestTrainInputsWithoutFeatures, predictOutputs, _featureProvider.LabelNames));

            await DebugHelper.Serialize(
                _configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder,
                "AffinityScreen", "AffinityRange Performance",
                headRow, performanceData);
        }
    }
}
