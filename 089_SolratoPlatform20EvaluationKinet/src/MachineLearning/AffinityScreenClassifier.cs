/*
 * Chains three sub-classifiers in a fixed order for both training and prediction: curve exclusion,
 * then constant Rmax, then accept/reject. Each has its own training-input provider and model
 * provider. Byte arrays cross the boundary as lists indexed 0, 1 and 2 in that same order, and
 * CreateByteArrays emits them in that order, so its output can be assigned back. Train and Predict
 * assign the excluded override before the first sub-classifier and clear it in a finally block, so
 * it is removed even when a sub-classifier throws.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning
{
    internal sealed class AffinityScreenClassifier : IChainedClassifier
    {
        private readonly CurveExcludeSubClassifier _curveExcludeSubClassifier;
        private readonly ConstantRmaxSubClassifier _constantRmaxSubClassifier;
        private readonly AcceptRejectSubClassifier _acceptRejectSubClassifier;

        private readonly ITrainInputProvider _curveExcludeTrainInputProvider;
        private readonly ITrainInputProvider _constantRmaxTrainInputProvider;
        private readonly ITrainInputProvider _acceptRejectTrainInputProvider;

        private readonly IModelProvider _curveExcludeModelProvider;
        private readonly IModelProvider _constantRmaxModelProvider;
        private readonly IModelProvider _acceptRejectModelProvider;

        private readonly IExcludedOverrideProvider _excludedOverrideProvider;

        private readonly ChainedProgress _chainedProgress;

        /// <summary>
        /// True if any one of the three sub-classifiers needs training data.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction =>
            _curveExcludeSubClassifier.IsTrainingDataRequiredForPrediction ||
            _constantRmaxSubClassifier.IsTrainingDataRequiredForPrediction ||
            _acceptRejectSubClassifier.IsTrainingDataRequiredForPrediction;

        public AffinityScreenClassifier(CurveExcludeSubClassifier curveExcludeSubClassifier, ConstantRmaxSubClassifier constantRmaxSubClassifier, AcceptRejectSubClassifier acceptRejectSubClassifier, ITrainInputProvider curveExcludeTrainInputProvider, ITrainInputProvider constantRmaxTrainInputProvider, ITrainInputProvider acceptRejectTrainInputProvider, IModelProvider curveExcludeModelProvider, IModelProvider constantRmaxModelProvider, IModelProvider acceptRejectModelProvider, IExcludedOverrideProvider excludedOverrideProvider, ChainedProgress chainedProgress)
        {
            _curveExcludeSubClassifier = curveExcludeSubClassifier;
            _constantRmaxSubClassifier = constantRmaxSubClassifier;
            _acceptRejectSubClassifier = acceptRejectSubClassifier;

            _curveExcludeTrainInputProvider = curveExcludeTrainInputProvider;
            _constantRmaxTrainInputProvider = constantRmaxTrainInputProvider;
            _acceptRejectTrainInputProvider = acceptRejectTrainInputProvider;

            _curveExcludeModelProvider = curveExcludeModelProvider;
            _constantRmaxModelProvider = constantRmaxModelProvider;
            _acceptRejectModelProvider = acceptRejectModelProvider;
            _excludedOverrideProvider = excludedOverrideProvider;

            _chainedProgress = chainedProgress;
        }

        /// <summary>
        /// Needs at least three inner lists: index 0 is curve exclusion, 1 is constant Rmax and 2
        /// is accept/reject. Entries beyond index 2 are ignored.
        /// </summary>
        public void AssignTrainingDataByteArrays(IReadOnlyList<IReadOnlyList<byte[]>> trainingDataByteArrays)
        {
            _curveExcludeTrainInputProvider.AssignByteArrays(trainingDataByteArrays[0]);
            _constantRmaxTrainInputProvider.AssignByteArrays(trainingDataByteArrays[1]);
            _acceptRejectTrainInputProvider.AssignByteArrays(trainingDataByteArrays[2]);
        }

        /// <summary>
        /// Uses the same index order as the training data: 0 is curve exclusion, 1 is constant
        /// Rmax, 2 is accept/reject.
        /// </summary>
        public void AssignModelByteArrays(IReadOnlyList<byte[]> modelByteArrays)
        {
            _curveExcludeModelProvider.AssignByteArray(modelByteArrays[0]);
            _constantRmaxModelProvider.AssignByteArray(modelByteArrays[1]);
            _acceptRejectModelProvider.AssignByteArray(modelByteArrays[2]);
        }

        /// <summary>
        /// Each training provider contributes only its last byte array, while each model provider
        /// contributes its full model bytes. Both arrays follow the 0/1/2 order that the Assign
        /// methods expect.
        /// </summary>
        public (IReadOnlyList<byte[]> TrainingDataByteArrays, IReadOnlyList<byte[]> ModelByteArrays) CreateByteArrays()
        {
            var trainingDataByteArrays = new[]
            {
                _curveExcludeTrainInputProvider.ToLastByteArray(),
                _constantRmaxTrainInputProvider.ToLastByteArray(),
                _acceptRejectTrainInputProvider.ToLastByteArray()
            };

            var modelByteArrays = new[]
            {
                _curveExcludeModelProvider.ToByteArray(),
                _constantRmaxModelProvider.ToByteArray(),
                _acceptRejectModelProvider.ToByteArray()
            };

            return (trainingDataByteArrays, modelByteArrays);
        }
        public async Task Train()
        {
            _excludedOverrideProvider.AssignOverride();

            try
            {
                // The awaits run one after another, so each sub-classifier finishes before the
                // next starts. An exception skips the rest but still clears the override.
                await _curveExcludeSubClassifier.Train();
                await _constantRmaxSubClassifier.Train();
                await _acceptRejectSubClassifier.Train();
            }
            finally
            {
                _excludedOverrideProvider.ClearOverride();
            }
        }

        public async Task<PredictResults> Predict()
        {
            _excludedOverrideProvider.AssignOverride();

            try
            {
                // The order matches Train. The results are combined only after all three calls
                // have completed.
                var curveExcludeResults = await _curveExcludeSubClassifier.Predict();
                var constantRmaxResults = await _constantRmaxSubClassifier.Predict();
                var acceptRejectResults = await _acceptRejectSubClassifier.Predict();

                // Everything counts as predicted only if each sub-classifier reports it. For
                // example, if only the constant-Rmax step returns false, the combined result is
                // false.
                var isAllPredicted = curveExcludeResults.IsAllPredicted && constantRmaxResults.IsAllPredicted && acceptRejectResults.IsAllPredicted;
                // Concat is deferred, so the changes are enumerated when the results are read.
                // They come in the order curve exclusion, constant Rmax, accept/reject.
                var changes = curveExcludeResults.Changes.Concat(constantRmaxResults.Changes).Concat(acceptRejectResults.Changes);

                return new PredictResults(isAllPredicted, changes);
            }
            finally
            {
                _excludedOverrideProvider.ClearOverride();
            }
        }

        /// <summary>
        /// The handler goes to the shared chained progress object, which receives double-valued
        /// progress updates.
        /// </summary>
        public void AssignProgressHandler(System.Action<double> handler)
        {
            _chainedProgress.AssignHandler(handler);
        }
    }
}
