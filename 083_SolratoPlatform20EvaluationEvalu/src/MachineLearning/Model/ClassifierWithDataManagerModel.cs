/*
 * Drives one classifier through training and prediction, using byte arrays fetched from a data
 * manager by the prediction model id and version held in the settings model. Train loads training
 * data, trains, and then saves a new version. Predict loads the model, loads training data only
 * when the classifier reports that it needs it, and then predicts. Each step runs through a
 * …WithLogger wrapper that, when debug logging is on, times it with one shared Stopwatch and logs
 * the elapsed milliseconds under the wrapper's name. Because every step shares that stopwatch,
 * calls on the same instance must not overlap.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public class ClassifierWithDataManagerModel
    {
        private readonly IChainedClassifier _classifier;
        private readonly IMachineLearningForEvaluationItemDataManager _dataManager;
        private readonly Solrato.Platform20.Common.Logging.ILogger _logger;
        /// <summary>
        /// Restarted by StartLogger and stopped by StopLogger, and touched only while debug logging
        /// is enabled.
        /// </summary>
        private readonly Stopwatch _stopwatch;

        public MachineLearningSettingsModel MachineLearningSettingsModel { get; }

        public ClassifierWithDataManagerModel(
            MachineLearningSettingsModel settingsModel, IChainedClassifier classifier, IMachineLearningForEvaluationItemDataManager dataManager)
        {
            MachineLearningSettingsModel = settingsModel;
            _classifier = classifier;
            _dataManager = dataManager;
            _logger = Solrato.Platform20.Common.Logging.LogManager.Instance.GetLogger(GetType());
            _stopwatch = new Stopwatch();
        }

        public void AssignProgressHandler(Action<double> handler)
        {
            _classifier.AssignProgressHandler(handler);
        }

        /// <summary>
        /// ModelVersionToUse is read once here; when the latest version is selected, this calls the
        /// data manager to resolve it. The save step stores under the settings' ModelVersion, not
        /// this resolved number.
        /// </summary>
        public async Task Train()
        {
            var predictionModelId = MachineLearningSettingsModel.PredictionModelId;
            var modelVersion = MachineLearningSettingsModel.ModelVersionToUse;

            LoadTrainingDataWithLogger(predictionModelId, modelVersion);
            await TrainClassifierWithLogger();
            // SaveNewVersion saves nothing when the model id is Guid.Empty, so training still runs
            // in that case.
            SaveNewVersionWithLogger(predictionModelId);
        }

        public async Task<PredictResults> Predict()
        {
            var predictionModelId = MachineLearningSettingsModel.PredictionModelId;
            var predictionModelName = MachineLearningSettingsModel.PredictionModelName;
            var modelVersion = MachineLearningSettingsModel.ModelVersionToUse;

            // LoadModel returns false when the id is empty, the version is 0 or less, or the data
            // manager returns null. In those cases no prediction runs and the shared no-changes
            // result is returned.
            if (!LoadModelWithLogger(predictionModelId, predictionModelName, modelVersion))
            {
                return await Task.FromResult(PredictResults.AllPredictedNoChanges);
            }
            
            if (_classifier.IsTrainingDataRequiredForPrediction)
            {
                LoadTrainingDataWithLogger(predictionModelId, modelVersion);
            }

            return await PredictClassifierWithLogger();
        }

        private async Task TrainClassifierWithLogger()
        {
            StartLogger();
            await TrainClassifier();
            StopLogger();
        }

        private async Task TrainClassifier()
        {
            await _classifier.Train();
        }

        private async Task<PredictResults> PredictClassifierWithLogger()
        {
            StartLogger();
            var predictResults = await PredictClassifier();
            StopLogger();
            return predictResults;
        }

        private async Task<PredictResults> PredictClassifier()
        {
            return await _classifier.Predict();
        }

        private void LoadTrainingDataWithLogger(Guid predictionModelId, int modelVersion)
        {
            StartLogger();
            LoadTrainingData(predictionModelId, modelVersion);
            StopLogger();
        }

        private void LoadTrainingData(Guid predictionModelId, int modelVersion)
        {
            // The data manager is queried only for a set id and a positive version; for example,
            // version 0 uses the empty fallback without any query. A null result is also replaced
            // by the fallback.
            var inputTrainingDataByteArrays = (predictionModelId != Guid.Empty) && (modelVersion > 0)
                ? _dataManager.GetTrainingDataByteArrays(predictionModelId, modelVersion) ?? CreateEmptyInputTrainingDataByteArrays()
                : CreateEmptyInputTrainingDataByteArrays();
            // Only the outer list is checked. The fallback holds three empty inner lists and
            // passes, so the exception is raised only when the data manager returns a list with no
            // entries.
            if (!inputTrainingDataByteArrays.Any())
            {
                throw new InvalidOperationException(FormattableString.Invariant(
                    $"Training data for {predictionModelId} version {modelVersion} does not exist in the database."));
            }

            _classifier.AssignTrainingDataByteArrays(inputTrainingDataByteArrays);

            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("inputTrainingDataByteArrays.Count: " +
                              inputTrainingDataByteArrays.Count.ToString(
                                  CultureInfo.InvariantCulture));
                // Logs the number of arrays in the first inner list, or an empty string when there
                // is none.
                _logger.Debug("inputTrainingDataByteArrays.FirstOrDefault()?.Count: " +
                              inputTrainingDataByteArrays.FirstOrDefault()
                                  ?.Count.ToString());
                // Adds up the lengths of every array in every inner list; for example, [[3 bytes,
                // 5 bytes], [2 bytes]] gives 10.
                var totalBytes = inputTrainingDataByteArrays
                    .SelectMany(a => a)
                    .Sum(a => a.Length);
                _logger.Debug("totalBytes: " + totalBytes.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Three empty inner lists, so the outer list is never empty.
        /// </summary>
        private static System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IReadOnlyList<byte[]>> CreateEmptyInputTrainingDataByteArrays()
        {
            return new[]
            {
                Array.Empty<byte[]>(),
                Array.Empty<byte[]>(),
                Array.Empty<byte[]>()
            };
        }

        private void SaveNewVersionWithLogger(Guid predictionModelId)
        {
            StartLogger();
            SaveNewVersion(predictionModelId);
            StopLogger();
        }

        private void SaveNewVersion(Guid predictionModelId)
        {
            if (predictionModelId == Guid.Empty)
            {
                return;
            }

            // The classifier supplies both the trained model bytes and the training data bytes to
            // be stored with the new version.
            var (modelsByteArrays, trainingDataByteArrays) = _classifier.CreateByteArrays();

            _dataManager.AddAndSaveNewPredictionModelVersion(
                predictionModelId,
                MachineLearningSettingsModel.ModelVersion,
                modelsByteArrays,
                trainingDataByteArrays);
        }
        
        private bool LoadModelWithLogger(Guid predictionModelId, string predictionModelName, int modelVersion)
        {
            StartLogger();
            var result = LoadModel(predictionModelId, predictionModelName, modelVersion);
            StopLogger();
            return result;
        }
        
        /// <summary>
        /// This method has three outcomes: false when no bytes were fetched, an exception when a
        /// non-null but empty list came back, and true after the classifier has been given the
        /// model bytes.
        /// </summary>
        private bool LoadModel(Guid predictionModelId, string predictionModelName, int modelVersion)
        {
            var modelByteArrays = (predictionModelId != Guid.Empty) && (modelVersion > 0)
                ? _dataManager.GetModelByteArrays(predictionModelId, modelVersion)
                : null;
            if (modelByteArrays == null)
            {
                return false;
            }

            if (!modelByteArrays.Any())
            {
                throw new InvalidOperationException(FormattableString.Invariant(
                    $"Prediction model '{predictionModelName}' version {modelVersion} is empty or does not exist in the database."));
            }

            _classifier.AssignModelByteArrays(modelByteArrays);

            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("modelByteArrays.Count: " + modelByteArrays.Count.ToString(CultureInfo.InvariantCulture));
                _logger.Debug("modelByteArrays.FirstOrDefault()?.Length: " +
                              modelByteArrays.FirstOrDefault()
                                  ?.Length.ToString(CultureInfo.InvariantCulture));
            }

            return true;
        }

        private void StartLogger()
        {
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling wrapper, so a log line reads, for example,
        /// "LoadModelWithLogger: 120".
        /// </summary>
        private void StopLogger([CallerMemberName] string callerName = "")
        {
            if (!_logger.IsDebugEnabled)
            {
                return;
            }

            _stopwatch.Stop();

            _logger.Debug(callerName + ": " +
                          _stopwatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture));
        }
    }
}
