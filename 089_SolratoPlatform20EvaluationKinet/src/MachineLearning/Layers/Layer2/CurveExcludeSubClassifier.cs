/*
 * Trains and runs a two-stage classifier that decides curve exclusion for affinity series, and can
 * export debug and performance data. Train, Predict and StorePerformanceData each filter the
 * provider's visible and hidden series to non-kinetics, non-control,
 * reference-subtracted-or-corrected series with exactly one non-null affinity point; Train and
 * StorePerformanceData also require the series to be accepted or rejected. Predict first predicts
 * pre-predict inputs and applies them, then builds final inputs from the same series plus their
 * pre-predict inputs, predicts again and returns the changes from that second apply. The
 * performance export compares predictions against labels cached by StorePerformanceData, so that
 * method must run before Predict.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2
{
    internal sealed class CurveExcludeSubClassifier : ISubClassifier
    {
        private readonly ICurveExcludeFeatureProvider _featureProvider;
        private readonly IClassifier _classifier;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly ISeriesDataModelFactory _seriesDataModelFactory;
        private readonly IMachineLearningFitModelBuilder _fitModelBuilder;
        /// <summary>
        /// Built in the constructor from three providers that the class does not keep for itself.
        /// </summary>
        private readonly CurveExcludePredictionApplier _predictionApplier;
        private readonly IIntelligentAnalysisDebugConfiguration _configuration;
        /// <summary>
        /// Label-only train inputs cached by StorePerformanceData and read by
        /// SerializePerformanceData; stays null until StorePerformanceData runs with export
        /// enabled.
        /// </summary>
        private List<ITrainInputWithId> _latestTrainInputsWithoutFeatures;

        /// <summary>
        /// The classifier is cast to IPredictor here and in Predict, and to ITrainer in Train, so
        /// the injected object must implement both or these casts throw InvalidCastException.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction => ((IPredictor)_classifier).IsTrainingDataRequiredForPrediction;

        public CurveExcludeSubClassifier(
            ICurveExcludeFeatureProvider featureProvider,
            IClassifier classifier,
            ISeriesModelProvider seriesModelProvider,
            ISeriesDataModelFactory seriesDataModelFactory,
            IMachineLearningFitModelBuilder fitModelBuilder,
            ILocalCurveExcludeProvider localCurveExcludeProvider,
            IExcludedOverrideProvider excludedOverrideProvider,
            IIntelligentAnalysisDebugConfiguration configuration,
            IMarkerProvider markerProvider)
        {
            _featureProvider = featureProvider;
            _classifier = classifier;
            _seriesModelProvider = seriesModelProvider;
            _seriesDataModelFactory = seriesDataModelFactory;
            _fitModelBuilder = fitModelBuilder;
            _predictionApplier = new CurveExcludePredictionApplier(localCurveExcludeProvider, excludedOverrideProvider, markerProvider);
            _configuration = configuration;
        }

        public async Task Train()
        {
            // SelectMany is used because the feature provider may return several train inputs for
            // one series; the work runs on the thread pool through Task.Run.
            List<ITrainInputWithId> trainInputs = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                // must be converted to list: fails on huge data otherwise
                .Select(CreateCurveExcludeSeriesModel).AsMachineLearningCalculation().SelectMany(s => _featureProvider.CreateTrainInput(s)).ToList());

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "CurveExclude Train",
                _featureProvider.TrainIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames, trainInputs);
            await ((ITrainer)_classifier).Train(trainInputs, true, false);
        }

        public async Task<PredictResults> Predict()
        {
            IReadOnlyList<SeriesModel> visibleAndHiddenSeriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;
            // Unlike Train, this filter does not require IsAcceptedOrRejected, so unlabeled series
            // are predicted as well; the list is materialized because its indices are reused in
            // the second stage.
            List<SeriesModel> validSeriesModels = visibleAndHiddenSeriesModels.Where(
                    s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull).ToList();

            // Kept as one entry per series, in the same order as validSeriesModels, so index i
            // below pairs each series with its own pre-predict inputs.
            List<IEnumerable<IPredictInputWithKey>> prePredictInputsBySeries = await Task.Run(() => validSeriesModels
                // must be converted to list: fails on huge data otherwise
                .Select(CreateCurveExcludeSeriesModel).AsMachineLearningCalculation().Select(s => _featureProvider.CreatePrePredictInput(s)).ToList());
            List<IPredictInputWithKey> prePredictInputs = prePredictInputsBySeries.SelectMany(p => p).ToList();

            IReadOnlyList<IPredictOutputWithHashCode> prePredictOutputs = await ((IPredictor)_classifier).Predict(prePredictInputs);
            // The first-stage outputs are applied before the second-stage inputs are built; the
            // changes this call returns are discarded.
            _predictionApplier.Apply(prePredictOutputs, validSeriesModels);

            // Each series is wrapped again here, and the index i ties it to
            // prePredictInputsBySeries[i]; both lists come from validSeriesModels in the same
            // order, so their counts match.
            List<IPredictInput> predictInputs = await Task.Run(() => validSeriesModels.Select((s, i) => new
                {
                    Series = CreateCurveExcludeSeriesModel(s),
                    Inputs = prePredictInputsBySeries[i],
                }).AsMachineLearningCalculation().SelectMany(t => _featureProvider.CreatePredictInput(t.Series, t.Inputs))
                .ToList());

            IReadOnlyList<IPredictOutputWithHashCode> predictOutputs = await ((IPredictor)_classifier).Predict(predictInputs);
            await SerializePerformanceData(predictOutputs);
            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "CurveExclude Predict",
                _featureProvider.PredictIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames, predictInputs, predictOutputs);
            // Only the changes from this second apply are reported in the result.
            return PredictResults.AllPredictedWithChanges(_predictionApplier.Apply(predictOutputs, validSeriesModels));
        }

        public async Task StorePerformanceData()
        {
            if (!_configuration.AutoExportTrainPredict)
                return;

            // Unlike Train, the raw series models are passed to the feature provider without being
            // wrapped, and AsMachineLearningCalculation is applied before the filter.
            _latestTrainInputsWithoutFeatures = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels
                .AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected && s.IsNotAControl && s.IsRefSubOrCorr && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                // must be converted to list: fails on huge data otherwise
                .SelectMany(s => _featureProvider.CreateTrainInputWithoutFeatures(s)).ToList());
        }

        private ICurveExcludeSeriesModel CreateCurveExcludeSeriesModel(IFeatureSeriesModel seriesModel) =>
            new Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels.CurveExcludeSeriesModel(seriesModel, _seriesDataModelFactory.Create(seriesModel), _fitModelBuilder);

        /// <summary>
        /// Does nothing when export is disabled; otherwise it measures predictions against the
        /// labels cached by StorePerformanceData, which therefore has to run first.
        /// </summary>
        private async Task SerializePerformanceData(IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            if (!_configuration.AutoExportTrainPredict)
                return;

            LabelPerformanceMeasureProvider performance = new LabelPerformanceMeasureProvider();
            (string performanceMeasure, List<PerformanceData> confusionMatrices) = await Task.Run(() => performance.CalculateMeasures(_latestTrainInputsWithoutFeatures, predictOutputs, _featureProvider.LabelNames));
            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "CurveExclude Performance",
                performanceMeasure, confusionMatrices);
        }
    }
}
