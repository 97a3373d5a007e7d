/*
 * Trains, for each label, one weighted FastForest binary classifier and one Platt calibrator, and
 * stores both in the model provider as bytes under the label's index. Train first clears the
 * stored models. It then adds the inputs with finite features to the train input provider and
 * reads back every point stored so far, so each run fits on all points gathered across calls, not
 * just the new batch. Labels are trained in parallel on a pool thread, and each label reports two
 * progress steps.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;
using Microsoft.ML;
using Microsoft.ML.Calibrators;
using Microsoft.ML.Data;
using Microsoft.ML.Trainers.FastTree;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Classifiers
{
    internal class FastForestTrainer : ITrainer
    {
        private readonly ITrainInputProvider _trainInputProvider;
        private readonly IModelProvider _modelProvider;
        private readonly IProgress<double> _progress;

        public FastForestTrainer
        (
            ITrainInputProvider trainInputProvider,
            IModelProvider modelProvider,
            IProgress<double> progress
        )
        {
            _trainInputProvider = trainInputProvider;
            _modelProvider = modelProvider;
            _progress = progress;
        }

        public async Task Train(IReadOnlyList<ITrainInput> trainInputs)
        {
            // Models are cleared before the early return. As a result, an empty data set leaves no
            // models, and the predictor then returns nothing.
            _modelProvider.Clear();

            var validTrainInputs = trainInputs.Where(i => !i.Features.Any(f => float.IsNaN(f) || float.IsInfinity(f))).ToList();

            await _trainInputProvider.AddDataPoints(validTrainInputs);

            // This reads back earlier batches as well as the inputs just added.
            var allDataPoints = await _trainInputProvider.ReadAllDataPoints();

            if (!allDataPoints.Any())
            {
                return;
            }

            // Unique supplies the shared label count and feature count. They size the parallel
            // loop and the schema.
            int labelDimension = allDataPoints.Unique(p => p.Labels.Count);
            int featureDimension = allDataPoints.Unique(t => t.Features.Count);

            var schemaDefinition = SchemaFactory.Create<BinaryDataPoint>(featureDimension);

            await Task.Run(() => TrainWorker(labelDimension, schemaDefinition, allDataPoints));
        }

        private void TrainWorker(int labelDimension, SchemaDefinition schemaDefinition, IReadOnlyList<ITrainInput> allDataPoints)
        {
            int progressValue = 0;
            int progressMaxValue = 2 * labelDimension;

            Parallel.ForEach(Enumerable.Range(0, labelDimension), (labelIndex) =>
                TrainLabel(allDataPoints, schemaDefinition, labelIndex, ref progressValue, progressMaxValue));
        }

        private void TrainLabel(IReadOnlyList<ITrainInput> allDataPoints, SchemaDefinition schemaDefinition, int labelIndex, ref int progressValue, int progressMaxValue)
        {
            // WeightsFactory gives one weight per data point for this label. The weights are
            // matched to points by position.
            var weights = WeightsFactory.Create(allDataPoints, labelIndex).ToList();

            var labeledDataPoints = Enumerable.Range(0, allDataPoints.Count)
                                   .Select(i => new BinaryDataPoint
                                   {
                                       Label = allDataPoints[i].Labels[labelIndex],
                                       Weight = weights[i],
                                       Features = allDataPoints[i].Features.ToArray()
                                   }).ToList();

            var mlContext = new MLContext(0);
            var trainingData = mlContext.Data.LoadFromEnumerable(labeledDataPoints, schemaDefinition);

            var model = TrainLabelModel(mlContext, labelIndex, trainingData);

            ReportProgress(ref progressValue, progressMaxValue);

            var transformedTrainingData = model.Transform(trainingData);

            TrainLabelCalibrator(mlContext, labelIndex, transformedTrainingData);

            ReportProgress(ref progressValue, progressMaxValue);
        }

        private ITransformer TrainLabelModel(MLContext mlContext, int labelIndex, IDataView trainingData)
        {
            var options = new FastForestBinaryTrainer.Options
            {
                MinimumExampleCountPerLeaf = 0,
                ExampleWeightColumnName = nameof(BinaryDataPoint.Weight)
            };

            var model = mlContext.BinaryClassification.Trainers.FastForest(options).Fit(trainingData);

            using (var stream = new MemoryStream())
            {
                // The model is stored under labelIndex, which is the same index the predictor
                // passes to GetTrainerModel.
                mlContext.Model.Save(model, trainingData.Schema, stream);
                _modelProvider.AddTrainerModel(labelIndex, stream.ToArray());
            }

            return model;
        }

        private void TrainLabelCalibrator(MLContext mlContext, int labelIndex, IDataView transformedTrainingData)
        {
            // Platt scaling is fitted on the forest's Score column, using the same label and
            // weight columns. The score column is named from PredictOutputAdapter so that training
            // and prediction agree on it.
            var calibratorModel = mlContext.BinaryClassification.Calibrators
                .Platt(labelColumnName: nameof(BinaryDataPoint.Label), scoreColumnName: nameof(PredictOutputAdapter.Score), exampleWeightColumnName: nameof(BinaryDataPoint.Weight))
                .Fit(transformedTrainingData);

            using (var stream = new MemoryStream())
            {
                mlContext.Model.Save(calibratorModel, transformedTrainingData.Schema, stream);
                // The calibrator is stored under the same labelIndex as its model. This keeps the
                // provider's count at two models per label.
                _modelProvider.AddCalibratorModel(labelIndex, stream.ToArray());
            }
        }

        private void ReportProgress(ref int progressValue, int progressMaxValue)
        {
            // The atomic increment keeps the shared counter correct across parallel label tasks.
            // The last report reaches 1.
            Interlocked.Increment(ref progressValue);
            _progress.Report((double)progressValue / progressMaxValue);
        }
    }
}
