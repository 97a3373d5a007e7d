/*
 * Trains and runs the curve-exclusion classifier for affinity series and hands its predictions to
 * CurveExcludePredictionApplier. Both Train and Predict use only series that are not kinetics, not
 * controls, satisfy IsRefSubOrCorr and have MaxNoInjections of 1. Training additionally requires
 * the series to be accepted or rejected. Feature rows are built in parallel but kept in series
 * order, optionally exported through DebugHelper, then passed to the classifier.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps {
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using System.Linq;
    using System.Threading.Tasks;

    internal sealed class CurveExcludeSubClassifier : ISubClassifier {
        private readonly ICurveFeatureProvider _featureProvider;
        private readonly IClassifier _classifier;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly CurveExcludePredictionApplier _predictionApplier;
        private readonly IMachineLearningConfiguration _configuration;

        public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

        public CurveExcludeSubClassifier(
            ICurveFeatureProvider featureProvider, IClassifier classifier, ISeriesModelProvider seriesModelProvider,
            ILocalCurveExcludeProvider localCurveExcludeProvider, IExcludedOverrideProvider excludedOverrideProvider,
            IMachineLearningConfiguration configuration) {
            _featureProvider = featureProvider;
            _classifier = classifier;
            _seriesModelProvider = seriesModelProvider;
            // The applier is created and owned by this instance; the two exclude providers are
            // passed only to it.
            _predictionApplier = new(localCurveExcludeProvider, excludedOverrideProvider);
            _configuration = configuration;
        }

        public async Task Train() {
            // AsOrdered keeps the training rows in the order of the series list despite the
            // parallel query. Task.Run keeps feature extraction off the calling thread.
            var trainInputs = await Task.Run(
                () => _seriesModelProvider.VisibleAndHiddenSeriesModels.AsParallel().AsOrdered()
                    .Where(
                        s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected &&
                             s.IsNotAControl && s.IsRefSubOrCorr && s.MaxNoInjections == 1)
                    .SelectMany(s => _featureProvider.CreateTrainInput(s))
                    .ToList());

            // The export runs before training, and the AutoExportTrainPredict setting is passed
            // through to decide whether anything is written.
            await DebugHelper.Serialize(
                _configuration.AutoExportTrainPredict, "AffinityScreen", "CurveExclude Train", _featureProvider.LabelNames,
                _featureProvider.FeatureNames, trainInputs);

            await _classifier.Train(trainInputs);
        }

        public async Task<PredictResults> Predict() {
            // Unlike Train, series need not be accepted or rejected. The list is materialized so
            // the same series feed both the prediction inputs and the applier.
            var validSeriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels
                .Where(
                    s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsNotAControl &&
                         s.IsRefSubOrCorr && s.MaxNoInjections == 1).ToList();

            var predictInputs = await Task.Run(
                () => validSeriesModels.AsParallel().AsOrdered().SelectMany(s => _featureProvider.CreatePredictInput(s))
                    .ToList());

            var predictOutputs = await _classifier.Predict(predictInputs);

            await DebugHelper.Serialize(
                _configuration.AutoExportTrainPredict, "AffinityScreen", "CurveExclude Predict", _featureProvider.LabelNames,
                _featureProvider.FeatureNames, predictInputs, predictOutputs);

            // Every selected series goes to the applier, which resets and refits only those whose
            // exclusion set changed. The returned changes are wrapped as fully predicted results.
            return PredictResults.AllPredicted(await _predictionApplier.Apply(predictOutputs, validSeriesModels));
        }
    }
}
