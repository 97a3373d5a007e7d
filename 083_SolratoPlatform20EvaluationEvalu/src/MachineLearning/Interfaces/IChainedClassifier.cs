using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    /// <summary>
    /// Definition of specific tasks that plugins need to fulfill.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Marker interfaces should be avoided. But here we follow the plugin approach and it's working well even though there are no member functions to be found.")]
    public interface IChainedClassifier
    {
        /// <summary>
        /// Train internal model with supplied training data.
        /// </summary>
        /// <returns>Task</returns>
        Task Train();

        /// <summary>
        /// Predict curve acceptability with supplied data.
        /// </summary>
        /// <returns>Task with prediction results</returns>
        Task<PredictResults> Predict();

        /// <summary>
        /// Assign handler that gets called regularly to notify of progress.
        /// </summary>
        /// <param name="handler">Handler (or null, unregisters previously assigned handler)</param>
        void AssignProgressHandler([CanBeNull] Action<double> handler);

        /// <summary>
        /// Supply training data byte arrays.
        /// </summary>
        /// <param name="trainingDataByteArrays">Training data byte arrays</param>
        void AssignTrainingDataByteArrays(
            IReadOnlyList<IReadOnlyList<byte[]>> trainingDataByteArrays);

        /// <summary>
        /// Supply model byte arrays.
        /// </summary>
        /// <param name="modelByteArrays">Model byte arrays</param>
        void AssignModelByteArrays(IReadOnlyList<byte[]> modelByteArrays);

        /// <summary>
        /// Create byte arrays from internal state after training. If no training was started, only
        /// supplied byte arrays by <see cref="AssignTrainingDataByteArrays"/> and/or <see cref="AssignModelByteArrays"/> are returned.
        /// </summary>
        /// <returns>new training data byte arrays and new model byte array</returns>
        (IReadOnlyList<byte[]> TrainingDataByteArrays,
            IReadOnlyList<byte[]> ModelByteArrays) CreateByteArrays();

        /// <summary>
        /// Gets a value indicating whether training data is needed for prediction.
        /// </summary>
        bool IsTrainingDataRequiredForPrediction { get; }
    }
}
