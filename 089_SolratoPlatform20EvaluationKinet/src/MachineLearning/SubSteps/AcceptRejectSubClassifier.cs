/*
 * Trains and runs the accept/reject classifier for affinity series. Train builds inputs only from
 * series already accepted or rejected. Predict uses the same filter without that condition, so
 * series not yet judged also get predictions. Both refresh the feature provider's blank standard
 * deviations first. Predict hands the outputs to AcceptRejectPredictionApplier and reports whether
 * every selected series got one.
 */
using System.Linq;
using System.Threading.Tasks;

using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal sealed class AcceptRejectSubClassifier : ISubClassifier
    {
        private readonly AcceptRejectFeatureProvider                _featureProvider;
        private readonly IClassifier                                _classifier;
        private readonly ISeriesModelProvider                       _seriesModelProvider;
        private readonly IMachineLearningConfiguration              _configuration;


        /// <summary>
        /// Forwarded unchanged from the wrapped classifier.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

        public AcceptRejectSubClassifier(AcceptRejectFeatureProvider        featureProvider,
                                         IClassifier                        classifier,
                                         ISeriesModelProvider               seriesModelProvider,
                                         IMachineLearningConfiguration      configuration)
        {
            _featureProvider      = featureProvider;
            _classifier           = classifier;
            _seriesModelProvider  = seriesModelProvider;
            _configuration        = configuration;
        }

        public async Task Train()
        {
            // Called before any input is built, as in Predict, so every feature comes from the
            // refreshed provider.
            _featureProvider.UpdateStandardDeviationBlanks();

            // A series is kept only if it is not a kinetics series, has an affinity fit, is
            // already accepted or rejected, has a steady-state current fit, has exactly one
            // injection, and IsRefSubOrCorr and IsNotAControl both hold. AsOrdered keeps the
            // inputs in series order even though they are built in parallel.
            var trainInputs = await Task.Run(() =>
                                                 _seriesModelProvider.VisibleAndHiddenSeriesModels.AsParallel().AsOrdered()
                                                                     .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics &&
                                                                                 s.FitExistsAffinity &&
                                                                                 s.IsAcceptedOrRejected &&
                                                                                 IsAffinitySteadyState(s) &&
                                                                                 s.MaxNoInjections == 1 &&
                                                                                 s.IsRefSubOrCorr &&
                                                                                 s.IsNotAControl)
                                                                     .Select(s => _featureProvider.CreateTrainInput(s))
                                                                     .ToList());


            // The AutoExportTrainPredict setting governs the export. It runs before training, so
            // the exported set is exactly what the classifier receives.
            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict,
                                        "AffinityScreen", 
                                        "AcceptReject Train", 
                                        _featureProvider.LabelNames, 
                                        _featureProvider.FeatureNames,
                                        trainInputs);

            await _classifier.Train(trainInputs);
        }

        public async Task<PredictResults> Predict()
        {
            var seriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;
            _featureProvider.UpdateStandardDeviationBlanks();

            // This is the Train filter minus IsAcceptedOrRejected. ToList fixes the selection, so
            // the count check below compares against the same set that was predicted.
            var validSeriesModels = seriesModels.Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics &&
                                                            s.FitExistsAffinity &&
                                                            IsAffinitySteadyState(s) &&
                                                            s.MaxNoInjections == 1 &&
                                                            s.IsRefSubOrCorr &&
                                                            s.IsNotAControl).ToList();
            // AsOrdered keeps input i matched to validSeriesModels[i].
            var predictInputs = await Task.Run(() =>
                                                   validSeriesModels.AsParallel().AsOrdered()
                                                                   .Select(s => _featureProvider.CreatePredictInput(s))
                                                                   .ToList());
            var predictOutputs = await _classifier.Predict(predictInputs);
            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict,
                                        "AffinityScreen",
                                        "AcceptReject Predict",
                                        _featureProvider.LabelNames,
                                        _featureProvider.FeatureNames,
                                        predictInputs,
                                        predictOutputs);


            // False whenever the output count differs from the selection, for example 40 selected
            // series and 38 outputs.
            var isAllPredicted = validSeriesModels.Count == predictOutputs.Count;

            // All series are passed, not only the selected ones, so the lookup map covers every
            // key. Outputs exist only for selected series, so only those are updated.
            var changes = await AcceptRejectPredictionApplier.Apply(seriesModels, predictOutputs);

            return new PredictResults(isAllPredicted, changes);
        }

        /// <summary>
        /// Requires a non-kinetics purpose and that MachineLearningFitHelper reports the current
        /// fit as steady state.
        /// </summary>
        private static bool IsAffinitySteadyState(SeriesModel seriesModel)
        {
            return seriesModel.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics && MachineLearningFitHelper.IsCurrentSteadyState(seriesModel);
        }
    }
}
