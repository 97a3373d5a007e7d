/*
 * Predicts one boolean label and one probability per label for each input. For every label it
 * loads a saved forest model and a saved calibrator from the model provider and runs them in
 * sequence. Predict drops inputs with non-finite features and works out the label count from the
 * number of stored models. It predicts the labels in parallel on a pool thread, then turns the
 * per-label rows into per-input outputs. When a distance calculator is injected, the calculator's
 * result replaces those outputs. Both timing wrappers share one Stopwatch.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;
using Microsoft.ML;
using Microsoft.ML.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Classifiers
{
    internal class FastForestPredictor : IPredictor
    {
        private readonly IReadOnlyModelProvider _modelProvider;
        private readonly IDistanceToTrainingDataCalculator _distanceToTrainingDataCalculator;
        private readonly IProgress<double> _progress;
        private readonly IMachineLearningLogger _logger;
        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// Training data is needed only when a distance calculator was supplied, because only that
        /// step uses it.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction => _distanceToTrainingDataCalculator != null;

        public FastForestPredictor
        (
            IReadOnlyModelProvider modelProvider,
            IDistanceToTrainingDataCalculator distanceToTrainingDataCalculator,
            IProgress<double> progress,
            IMachineLearningLogHandler logHandler
        )
        {
            _modelProvider = modelProvider;
            _distanceToTrainingDataCalculator = distanceToTrainingDataCalculator;
            _progress = progress;
            _logger = logHandler.GetLogger(GetType());
            _stopwatch = new Stopwatch();
        }

        public async Task<IReadOnlyList<IPredictOutputWithHashCode>> Predict(IReadOnlyList<IPredictInput> predictInputs)
        {
            // An input is dropped if any feature is NaN or infinite. This is why the output can
            // have fewer entries than the input.
            var validPredictInputs = predictInputs
                .Where(p => !p.Features.Any(f => float.IsNaN(f) || float.IsInfinity(f))).ToList();

            // The result is empty when no input survives the filter, and also when no model is
            // stored yet.
            if (!validPredictInputs.Any() || _modelProvider.Count == 0)
            {
                return Array.Empty<IPredictOutputWithHashCode>();
            }

            // The count is treated as one model plus one calibrator per label. For example, 6
            // stored models give 3 labels, and an odd count rounds down.
            int labelDimension = _modelProvider.Count / 2;

            var predictOutputs = await Task.Run(() => PredictWorkerWithLogger(validPredictInputs, labelDimension));

            if (_distanceToTrainingDataCalculator != null)
            {
                predictOutputs = await Task.Run(async () => await CalculateDistanceToTrainingDataWithLogger(predictInputs, predictOutputs));
            }

            return predictOutputs;
        }

        private IReadOnlyList<IPredictOutputWithHashCode> PredictWorkerWithLogger(IReadOnlyList<IPredictInput> predictInputs, int labelDimension)
        {
            // Timing runs only when debug logging is on, so the shared stopwatch is left untouched
            // otherwise.
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }

            var res = PredictWorker(predictInputs, labelDimension);

            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Stop();
                _logger.Debug($"PredictWorkerWithLogger: {_stopwatch.ElapsedMilliseconds.ToString(CultureInfo.CurrentCulture)}");
            }

            return res;
        }

        private IReadOnlyList<IPredictOutputWithHashCode> PredictWorker(IReadOnlyList<IPredictInput> predictInputs, int labelDimension)
        {
            // The length of the schema's feature vector comes from the inputs' feature counts,
            // taken through Unique.
            var schemaDefinition = SchemaFactory.Create<PredictInputAdapter>(predictInputs.Unique(t => t.Features.Count));

            // The fixed seed of 0 makes every MLContext created here deterministic.
            var mlContext = new MLContext(0);

            var predictionData = mlContext.Data.LoadFromEnumerable(predictInputs.Select(p => new PredictInputAdapter(p)), schemaDefinition);

            int inputDimension = predictInputs.Count;

            // Rows are indexed by label and columns by input. Each parallel label task writes only
            // its own row, so it needs no locking.
            bool[][] allPredictedLabels = CreateJagged2DimensionalArray<bool>(labelDimension, inputDimension);
            float[][] allProbabilities = CreateJagged2DimensionalArray<float>(labelDimension, inputDimension);

            int progressValue = 0;
            // Each label reports progress twice: once after its model runs and once after its
            // calibrator runs.
            int progressMaxValue = 2 * labelDimension;

            // progressValue is captured by the lambda and shared by every label task.
            // ReportProgress increments it atomically.
            Parallel.ForEach(Enumerable.Range(0, labelDimension), (labelIndex) =>
                PredictLabel(predictionData, inputDimension, allPredictedLabels[labelIndex], allProbabilities[labelIndex], labelIndex, ref progressValue, progressMaxValue));            

            // This swaps rows and columns: output i takes element i from every label row. With 2
            // labels and 3 inputs, this gives 3 outputs of 2 values each. Keys pair with rows by
            // position.
            var predictOutputs = Enumerable.Range(0, inputDimension)
                .Select(i => new PredictOutputWithHashCode
                {
                    Key = predictInputs[i].Key,
                    PredictedLabels = GetJaggedDimension2(allPredictedLabels, i),
                    Probabilities = GetJaggedDimension2(allProbabilities, i),
                    ClosestTrainInputHashCode = null
                }).ToArray();

            return predictOutputs;
        }

        private async Task<IReadOnlyList<IPredictOutputWithHashCode>> CalculateDistanceToTrainingDataWithLogger(IReadOnlyList<IPredictInput> predictInputs, IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }

            predictOutputs = await CalculateDistanceToTrainingData(predictInputs, predictOutputs);

            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Stop();
                _logger.Debug($"CalculateDistanceToTrainingDataWithLogger: {_stopwatch.ElapsedMilliseconds}");
            }

            return predictOutputs;
        }

        private async Task<IReadOnlyList<IPredictOutputWithHashCode>> CalculateDistanceToTrainingData(IReadOnlyList<IPredictInput> predictInputs, IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            return await _distanceToTrainingDataCalculator.Calculate(predictInputs, predictOutputs);
        }

        /// <summary>
        /// Builds n1 separate arrays, each holding n2 default values.
        /// </summary>
        private static T[][] CreateJagged2DimensionalArray<T>(int n1, int n2)
        {
            return Enumerable.Range(0, n1).Select(i => new T[n2]).ToArray();
        }

        /// <summary>
        /// Collects position i2 from every row. This gives one input's values across all labels.
        /// </summary>
        private static T[] GetJaggedDimension2<T>(IReadOnlyList<T[]> a, int i2)
        {            
            return Enumerable.Range(0, a.Count).Select(i1 => a[i1][i2]).ToArray();
        }

        private void PredictLabel(IDataView predictionData, int inputDimension, IList<bool> predictedLabels, IList<float> probabilities, int labelIndex, ref int progressValue, int progressMaxValue)
        {            
            // Each label task uses its own MLContext instead of sharing the one from
            // PredictWorker.
            var mlContext = new MLContext(0);

            var transformedPredictionData = PredictLabelModel(mlContext, predictionData, labelIndex);

            ReportProgress(ref progressValue, progressMaxValue);

            var predictionCalibrated = PredictLabelCalibrator(mlContext, labelIndex, transformedPredictionData);            

            // The two false arguments make every row a new object and require each
            // PredictOutputAdapter property to exist as a column. Rows are then read by position,
            // in input order.
            var calibratedPredictions = mlContext.Data.CreateEnumerable<PredictOutputAdapter>(predictionCalibrated, false, false).ToArray();

            for (int i = 0; i < inputDimension; i++)
            {
                predictedLabels[i] = calibratedPredictions[i].PredictedLabel;
                probabilities[i] = calibratedPredictions[i].Probability;
            }

            ReportProgress(ref progressValue, progressMaxValue);
        }

        private IDataView PredictLabelModel(MLContext mlContext, IDataView predictionData, int labelIndex)
        {
            ITransformer predictionTransformer;

            // Reads the saved model bytes for this label index. The loaded input schema is
            // discarded.
            using (var stream = new MemoryStream(_modelProvider.GetTrainerModel(labelIndex)))
            {
                predictionTransformer = mlContext.Model.Load(stream, out _);
            }

            return predictionTransformer.Transform(predictionData);
        }

        private IDataView PredictLabelCalibrator(MLContext mlContext, int labelIndex, IDataView transformedPredictionData)
        {
            ITransformer calibratorPredictionTransformer;

            // The calibrator is applied to the model's transformed output, because it reads the
            // Score column the model produces.
            using (var stream = new MemoryStream(_modelProvider.GetCalibratorModel(labelIndex)))
            {
                calibratorPredictionTransformer = mlContext.Model.Load(stream, out _);
            }

            return calibratorPredictionTransformer.Transform(transformedPredictionData);
        }

        private void ReportProgress(ref int progressValue, int progressMaxValue)
        {
            // The atomic increment keeps the shared counter correct across label tasks. With 3
            // labels the reported fraction rises in steps of 1/6 up to 1.
            Interlocked.Increment(ref progressValue);
            _progress.Report((double)progressValue / progressMaxValue);
        }
    }
}
