/*
 * Trains a classifier for the Rmax type on non-kinetics series and predicts it for the same kind
 * of series. Each step selects series models with a LINQ filter, turns them into feature inputs,
 * and hands these to the classifier. Predict writes the outputs back to the series through
 * RmaxTypePredictionApplier. When AutoExportTrainPredict is set, Predict scores its outputs
 * against the label-only inputs that StorePerformanceData keeps in a field. StorePerformanceData
 * must therefore run before Predict for that export to use current labels.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Serializers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3
{
    /// <summary>
    /// Predicts the Rmax type, which is used to determine the physical unit of Rmax.
    /// </summary>
    internal sealed class RmaxTypeSubClassifier : ISubClassifier
    {
        private readonly ISeriesFeatureProvider _featureProvider;
        private readonly IClassifier _classifier;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly IIntelligentAnalysisDebugConfiguration _configuration;

        /// <summary>
        /// Label-only inputs are stored here only by StorePerformanceData, and only while export is
        /// on. The field stays null until that call has run.
        /// </summary>
        private List<ITrainInputWithId> _latestTrainInputsWithoutFeatures;

        public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

        public RmaxTypeSubClassifier(
            ISeriesFeatureProvider featureProvider,
            IClassifier classifier,
            ISeriesModelProvider seriesModelProvider,
            IIntelligentAnalysisDebugConfiguration configuration)
        {
            _featureProvider = featureProvider;
            _classifier = classifier;
            _seriesModelProvider = seriesModelProvider;
            _configuration = configuration;
        }

        public async Task Train()
        {
            // ToList runs inside Task.Run, so filtering and feature creation happen on the worker
            // thread and not later when the query would be enumerated.
            var trainSeries = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels.AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics &&
                            s.Classifications.All(c => c != ClassificationType.NoBinding) && // Rmax is not fitted in the no binding case by the machine learning
                            s.IsAcceptedOrRejected && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull && s.IsRefSubOrCorr && s.IsNotAControl)
                .Select(s => _featureProvider.CreateTrainInput(s)).ToList());

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "RmaxType Train", _featureProvider.TrainIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames, trainSeries);

            await _classifier.Train(trainSeries, false, true);
        }

        public async Task<PredictResults> Predict()
        {
            // The collection is read once, so the prediction inputs and the applier work on the
            // same set of series models.
            var allSeriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;

            var predictInputs = await Task.Run(() => allSeriesModels.AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics &&
                            s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull && s.IsRefSubOrCorr && s.IsNotAControl)
                .Select(s => _featureProvider.CreatePredictInput(s)).ToList());

            var predictOutputs = await _classifier.Predict(predictInputs);

            // This call returns at once unless export is enabled. Otherwise it compares these
            // outputs with the inputs captured by StorePerformanceData.
            await SerializePerformanceData(predictOutputs);

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "RmaxType Predict", _featureProvider.PredictIdNames, _featureProvider.LabelNames, _featureProvider.FeatureNames, predictInputs, predictOutputs);

            // The applier's result is wrapped as a prediction that covered all series and may
            // carry changes.
            return PredictResults.AllPredictedWithChanges(await RmaxTypePredictionApplier.Apply(allSeriesModels, predictOutputs));
        }

        public async Task StorePerformanceData()
        {
            // Without export, no label snapshot is taken and the field keeps its previous value.
            if (!_configuration.AutoExportTrainPredict)
            {
                return;
            }

            // Same as the training filter except for the NoBinding exclusion, so the measures can
            // also cover series that training leaves out.
            _latestTrainInputsWithoutFeatures = await Task.Run(() => _seriesModelProvider.VisibleAndHiddenSeriesModels.AsMachineLearningCalculation()
                .Where(s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics &&
                            s.IsAcceptedOrRejected && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull && s.IsRefSubOrCorr && s.IsNotAControl)
                .Select(s => _featureProvider.CreateTrainInputWithoutFeatures(s)).ToList());
        }

        private async Task SerializePerformanceData(IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            if (!_configuration.AutoExportTrainPredict)
            {
                return;
            }

            var performance = new LabelPerformanceMeasureProvider();

            // The measures are computed off the calling thread, and their names and values are
            // serialized side by side.
            var (names, performanceValues) = await Task.Run(() => performance.CalculateMeasures(_latestTrainInputsWithoutFeatures, predictOutputs, _featureProvider.LabelNames));

            await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, _configuration.AutoExportTrainPredictFolder, "AffinityScreen", "RmaxType Performance", names, performanceValues);
        }
    }
}
