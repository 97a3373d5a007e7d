using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Classifiers;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Providers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating a fast forest classifier
    /// </summary>
    public static class FastForestClassifierFactory
    {
        /// <summary>
        /// Creates a fast forest classifier.
        /// </summary>
        /// <param name="trainInputProvider">The train input provider.</param>
        /// <param name="modelProvider">The model provider.</param>
        /// <param name="distanceToTrainingDataCalculator">The distance to training data calculator.</param>
        /// <param name="progress">The progress.</param>
        /// <returns>
        /// The fast forest classifier.
        /// </returns>
        public static IClassifier Create(ITrainInputProvider trainInputProvider, IModelProvider modelProvider, IDistanceToTrainingDataCalculator distanceToTrainingDataCalculator, IProgress<double> progress)
        {
            // Without a log handler argument, the no-op log handler instance is passed, so nothing
            // is logged; callers that want predictor debug output must use the overload taking a
            // handler.
            return Create(trainInputProvider, modelProvider, distanceToTrainingDataCalculator, progress, Component.Helpers.NoMachineLearningLogHandler.Instance);
        }

        /// <summary>
        /// Creates a fast forest classifier.
        /// </summary>
        /// <param name="trainInputProvider">The train input provider.</param>
        /// <param name="modelProvider">The model provider.</param>
        /// <param name="distanceToTrainingDataCalculator">The distance to training data calculator.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="logHandler">The log handler.</param>
        /// <returns>
        /// The fast forest classifier.
        /// </returns>
        public static IClassifier Create(ITrainInputProvider trainInputProvider, IModelProvider modelProvider, IDistanceToTrainingDataCalculator distanceToTrainingDataCalculator, IProgress<double> progress, IMachineLearningLogHandler logHandler)
        {
            // Trainer and predictor get the same model provider, so models written during training
            // are the ones the predictor reads; passing different providers would predict from
            // stale or empty models.
            var trainer = new FastForestTrainer(trainInputProvider, modelProvider, progress);
            // The distance calculator may be null here, as the overloads without one show; the
            // same progress reporter is then shared by training and prediction.
            var predictor = new FastForestPredictor(modelProvider, distanceToTrainingDataCalculator, progress, logHandler);
            // The returned classifier wraps exactly this trainer and predictor pair.
            return new Classifier(trainer, predictor);
        }

        /// <summary>
        /// Creates a fast forest classifier.
        /// </summary>
        /// <param name="trainInputProvider">The train input provider.</param>
        /// <param name="modelProvider">The model provider.</param>
        /// <param name="progress">The progress for model loading/saving/training (NOT prediction because no distance calculator is passed)</param>
        /// <returns></returns>
        public static IClassifier Create(ITrainInputProvider trainInputProvider, IModelProvider modelProvider, IProgress<double> progress)
        {
            // Passing null for the distance calculator means predictions are not adjusted by
            // distance to training data.
            return Create(trainInputProvider, modelProvider, null, progress);
        }

        /// <summary>
        /// Creates the fast forest classifier.
        /// </summary>
        /// <param name="trainInputProvider">The train input provider.</param>
        /// <param name="modelProvider">The model provider.</param>
        /// <param name="progress">The progress for model loading/saving/training (NOT prediction because no distance calculator is passed)</param>
        /// <param name="logHandler">The log handler.</param>
        /// <returns>The fast forest classifier.</returns>
        public static IClassifier Create(ITrainInputProvider trainInputProvider, IModelProvider modelProvider, IProgress<double> progress, IMachineLearningLogHandler logHandler)
        {
            // Same as the overload without a handler, but log output from the predictor goes to
            // the given handler.
            return Create(trainInputProvider, modelProvider, null, progress, logHandler);
        }

        /// <summary>
        /// Creates a file based fast forest classifier for given directory name.
        ///
        /// If labelIndexes and tolerance are assigned, a distance to training data calculator is
        /// used for a harmonized/"hardened" prediction. For example when this distance is high, predicted wrongly in positive case and if the distance is
        /// high enough, then change the predicted output to negative.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        /// <param name="labelIndexes">The label indexes. (*, 13) for example all possible label indexes (*) seen from the 13th label index. Nullable for omitting the distance.</param>
        /// <param name="tolerance">The tolerance to distance to training data.</param>
        /// <param name="progress">The progress for model loading/saving/training AND PREDICTION. Careful! Call predict much more than training cells to avoid misinformation in logging!</param>
        /// <returns></returns>
        public static ValueTuple<IClassifier, ITrainInputProvider, IModelProvider> CreateFileBasedForDirectoryName(string directoryName, IReadOnlyList<int> labelIndexes, double tolerance, IProgress<double> progress)
        {
            // Training points and models are both located by the same directory name, so one
            // directory holds the data and the models of one classifier.
            var trainInputProvider = new FileBasedTrainInputProvider(directoryName);
            var modelProvider = new FileBasedModelProvider(directoryName);
            // The distance calculator reads training points from this same provider, so points
            // added later through the returned provider are also seen when distances are measured.
            var distanceToTrainingDataCalculator =
                labelIndexes != null ? DistanceToTrainingDataCalculatorFactory.Create(trainInputProvider, labelIndexes, tolerance, false, true) : null;
            // The providers are returned alongside the classifier so callers can add training
            // points or export models for the same directory.
            return (Create(trainInputProvider, modelProvider, distanceToTrainingDataCalculator, progress), trainInputProvider, modelProvider);
        }

        /// <summary>
        /// Creates a file based fast forest classifier for given directory name.
        ///
        /// If labelIndexes and tolerance are assigned, a distance to training data calculator is
        /// used for a harmonized/"hardened" prediction. For example when this distance is high, predicted wrongly in positive case and if the distance is
        /// high enough, then change the predicted output to negative.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        /// <param name="progress">The progress for model loading/saving/training AND PREDICTION. Careful! Call predict much more than training cells to avoid misinformation in logging!</param>
        /// <returns></returns>
        public static ValueTuple<IClassifier, ITrainInputProvider, IModelProvider> CreateFileBasedForDirectoryName(string directoryName, IProgress<double> progress)
        {
            // Passes null label indexes, so no distance calculator is built and the zero tolerance
            // has no effect.
            return CreateFileBasedForDirectoryName(directoryName, null, 0, progress);
        }

        /// <summary>
        /// Creates a file based fast forest classifier for a given model name.
        ///
        /// If labelIndexes and tolerance are assigned, a distance to training data calculator is
        /// used for a harmonized/"hardened" prediction. For example when this distance is high, predicted wrongly in positive case and if the distance is
        /// high enough, then change the predicted output to negative.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="progress">The progress for model loading/saving/training AND PREDICTION. Careful! Call predict much more than training cells to avoid misinformation in logging!</param>
        /// <returns></returns>
        public static ValueTuple<IClassifier, ITrainInputProvider, IModelProvider> CreateFileBasedForModelName(string modelName, IProgress<double> progress)
        {
            // The directory is derived from the model name, so two calls with the same model name
            // share training data and models on disk.
            return CreateFileBasedForDirectoryName(DirectoryHelper.CreateDirectoryName(modelName), progress);
        }
    }
}
