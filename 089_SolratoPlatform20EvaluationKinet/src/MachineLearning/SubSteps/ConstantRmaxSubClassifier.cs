/*
 * Trains and runs the ConstantRmax classifier over all visible and hidden series. Both steps keep
 * only non-kinetics series with exactly one injection that are flagged IsRefSubOrCorr and
 * IsNotAControl; training also requires IsAcceptedOrRejected. Features are built in parallel on a
 * background task with source order kept, handed to DebugHelper together with the configuration's
 * export flag, and then passed to the classifier. Prediction outputs are applied back to the
 * series by ConstantRmaxPredictionApplier.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal sealed class ConstantRmaxSubClassifier : ISubClassifier
    {
        private readonly ISeriesFeatureProvider _featureProvider;
        private readonly IClassifier _classifier;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly IMachineLearningConfiguration _configuration;

        public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

        public ConstantRmaxSubClassifier(
            ISeriesFeatureProvider featureProvider,
            IClassifier classifier,
            ISeriesModelProvider seriesModelProvider,
            IMachineLearningConfiguration configuration
            )
        {
            _featureProvider = featureProvider;
            _classifier = classifier;
            _seriesModelProvider = seriesModelProvider;
            _configuration = configuration;
        }

        public async Task Train()
        {
            // AsOrdered keeps inputs in series order despite parallel execution, and the
            // one-injection filter matches the feature provider's check, which would otherwise
            // throw.
            var trainInputs = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels.AsParallel().AsOrdered()
                                                                        .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.IsAcceptedOrRejected && s.MaxNoInjections == 1 && s.IsRefSubOrCorr && s.IsNotAControl)
                                                                        .Select(s => _featureProvider.CreateTrainInput(s)).ToList());

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, "AffinityScreen", "ConstantRmax Train", _featureProvider.LabelNames, _featureProvider.FeatureNames, trainInputs);

            await _classifier.Train(trainInputs);
        }

        public async Task<PredictResults> Predict()
        {
            // The collection is read once and used both to build inputs and to apply outputs.
            var seriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;

            // Unlike training there is no accepted-or-rejected condition, so series without a
            // decision are predicted as well.
            var predictInputs = await Task.Run(() => seriesModels.AsParallel().AsOrdered()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && s.MaxNoInjections == 1 && s.IsRefSubOrCorr && s.IsNotAControl)
                .Select(s => _featureProvider.CreatePredictInput(s)).ToList());

            var predictOutputs = await _classifier.Predict(predictInputs);

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, "AffinityScreen", "ConstantRmax Predict", _featureProvider.LabelNames, _featureProvider.FeatureNames, predictInputs, predictOutputs);

            // Every applied result is reported as predicted.
            return PredictResults.AllPredicted(await ConstantRmaxPredictionApplier.Apply(seriesModels, predictOutputs));
        }
    }
}
