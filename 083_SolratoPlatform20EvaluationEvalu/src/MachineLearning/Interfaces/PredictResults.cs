/*
 * Outcome of a prediction run: a flag for whether everything was predicted, plus the changes
 * produced, with one factory helper for each flag value.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Not used.")]
    public readonly struct PredictResults
    {
        public bool IsAllPredicted { get; }
        public IMachineLearningChanges Changes { get; }

        public PredictResults(bool isAllPredicted, IMachineLearningChanges changes)
        {
            IsAllPredicted = isAllPredicted;
            Changes = changes;
        }

        public static PredictResults AllPredicted(IMachineLearningChanges changes)
            => new PredictResults(true, changes);

        public static PredictResults NotAllPredicted(IMachineLearningChanges changes)
            => new PredictResults(false, changes);

        /// <summary>
        /// A single shared value whose Changes always refers to the same MachineLearningChanges
        /// instance. ClassifierWithDataManagerModel.Predict returns it when no model could be
        /// loaded.
        /// </summary>
        public static readonly PredictResults AllPredictedNoChanges = new PredictResults(true, new MachineLearningChanges());
    }
}
