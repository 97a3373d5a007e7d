/*
 * Combines four sub-classifiers into one chained classifier that always runs them in the same
 * order: affinity range, curve exclude, Rmax type, then accept/reject. Each sub-classifier has its
 * own train input provider and model provider, and the byte-array methods move their contents in
 * and out at indexes 0 to 3 in that order. Train and Predict both assign the excluded override
 * first and clear it in a finally block, so the override never outlives a call, even when a step
 * throws. Predict stores performance data for all four before any prediction, then merges their
 * results and changes into one result. One progress handler serves the whole chain through the
 * shared ChainedProgress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Common.PersistenceClient;
using Solrato.Platform20.Evaluation.EvaluationManagement.Controllers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers
{
    internal sealed class AffinityScreenClassifier : IChainedClassifier
    {
        /// <summary>
        /// Evaluated once, when the type is initialized, for the AffinityScreen application type,
        /// and fixed after that.
        /// </summary>
        public static int SupportedApplicationVersion { get; } =
            MachineLearningApplicationVersionSupportProvider.GetSupportedApplicationVersion(
                MachineLearningPredictionModelApplicationType.AffinityScreen);

        private readonly AffinityRangeSubClassifier _affinityRangeSubClassifier;
        private readonly CurveExcludeSubClassifier _curveExcludeSubClassifier;
        private readonly RmaxTypeSubClassifier _rmaxTypeSubClassifier;
        private readonly AcceptRejectSubClassifier _acceptRejectSubClassifier;

        /// <summary>
        /// Each provider belongs to one sub-classifier; these fields follow index order 0 to 3 used
        /// by the byte-array methods.
        /// </summary>
        private readonly ITrainInputProvider _affinityRangeTrainInputProvider;
        private readonly ITrainInputProvider _curveExcludeTrainInputProvider;
        private readonly ITrainInputProvider _constantRmaxTrainInputProvider;
        private readonly ITrainInputProvider _acceptRejectTrainInputProvider;
        private readonly IModelProvider _affinityRangeModelProvider;
        private readonly IModelProvider _curveExcludeModelProvider;
        private readonly IModelProvider _constantRmaxModelProvider;
        private readonly IModelProvider _acceptRejectModelProvider;
        private readonly IExcludedOverrideProvider _excludedOverrideProvider;
        private readonly ChainedProgress _chainedProgress;

        public bool IsTrainingDataRequiredForPrediction
        {
            get
            {
                // One sub-classifier needing training data is enough to require it for the whole
                // chain.
                return _affinityRangeSubClassifier.IsTrainingDataRequiredForPrediction ||
                       _curveExcludeSubClassifier.IsTrainingDataRequiredForPrediction ||
                       _rmaxTypeSubClassifier.IsTrainingDataRequiredForPrediction ||
                       _acceptRejectSubClassifier.IsTrainingDataRequiredForPrediction;
            }
        }

        public AffinityScreenClassifier(
            AffinityRangeSubClassifier affinityRangeSubClassifier,
            CurveExcludeSubClassifier curveExcludeSubClassifier,
            RmaxTypeSubClassifier rmaxTypeSubClassifier,
            AcceptRejectSubClassifier acceptRejectSubClassifier,
            ITrainInputProvider affinityRangeTrainInputProvider,
            ITrainInputProvider curveExcludeTrainInputProvider,
            ITrainInputProvider constantRmaxTrainInputProvider,
            ITrainInputProvider acceptRejectTrainInputProvider,
            IModelProvider affinityRangeModelProvider,
            IModelProvider curveExcludeModelProvider,
            IModelProvider constantRmaxModelProvider,
            IModelProvider acceptRejectModelProvider,
            IExcludedOverrideProvider excludedOverrideProvider,
            ChainedProgress chainedProgress)
        {
            _affinityRangeSubClassifier = affinityRangeSubClassifier;
            _curveExcludeSubClassifier = curveExcludeSubClassifier;
            _rmaxTypeSubClassifier = rmaxTypeSubClassifier;
            _acceptRejectSubClassifier = acceptRejectSubClassifier;
            _affinityRangeTrainInputProvider = affinityRangeTrainInputProvider;
            _curveExcludeTrainInputProvider = curveExcludeTrainInputProvider;
            _constantRmaxTrainInputProvider = constantRmaxTrainInputProvider;
            _acceptRejectTrainInputProvider = acceptRejectTrainInputProvider;
            _affinityRangeModelProvider = affinityRangeModelProvider;
            _curveExcludeModelProvider = curveExcludeModelProvider;
            _constantRmaxModelProvider = constantRmaxModelProvider;
            _acceptRejectModelProvider = acceptRejectModelProvider;
            _excludedOverrideProvider = excludedOverrideProvider;
            _chainedProgress = chainedProgress;
        }

        /// <summary>
        /// Needs at least four entries, one list per sub-classifier, in chain order; with fewer,
        /// the indexer throws after the earlier providers have already been assigned, and extra
        /// entries are ignored.
        /// </summary>
        public void AssignTrainingDataByteArrays(IReadOnlyList<IReadOnlyList<byte[]>> trainingDataByteArrays)
        {
            _affinityRangeTrainInputProvider.AssignByteArrays(trainingDataByteArrays[0]);
            _curveExcludeTrainInputProvider.AssignByteArrays(trainingDataByteArrays[1]);
            _constantRmaxTrainInputProvider.AssignByteArrays(trainingDataByteArrays[2]);
            _acceptRejectTrainInputProvider.AssignByteArrays(trainingDataByteArrays[3]);
        }

        /// <summary>
        /// Same index layout as the training data, with one model byte array per sub-classifier.
        /// </summary>
        public void AssignModelByteArrays(IReadOnlyList<byte[]> modelByteArrays)
        {
            _affinityRangeModelProvider.AssignByteArray(modelByteArrays[0]);
            _curveExcludeModelProvider.AssignByteArray(modelByteArrays[1]);
            _constantRmaxModelProvider.AssignByteArray(modelByteArrays[2]);
            _acceptRejectModelProvider.AssignByteArray(modelByteArrays[3]);
        }

        /// <summary>
        /// Output indexes follow the same chain order, but the training side gives one last array
        /// per provider, while AssignTrainingDataByteArrays takes a list per provider, so each
        /// entry needs wrapping before it can be assigned back.
        /// </summary>
        public (IReadOnlyList<byte[]> TrainingDataByteArrays, IReadOnlyList<byte[]> ModelByteArrays)
            CreateByteArrays()
        {
            IReadOnlyList<byte[]> trainingDataByteArrays = new[]
            {
                _affinityRangeTrainInputProvider.ToLastByteArray(),
                _curveExcludeTrainInputProvider.ToLastByteArray(),
                _constantRmaxTrainInputProvider.ToLastByteArray(),
                _acceptRejectTrainInputProvider.ToLastByteArray()
            };

            IReadOnlyList<byte[]> modelByteArrays = new[]
            {
                _affinityRangeModelProvider.ToByteArray(),
                _curveExcludeModelProvider.ToByteArray(),
                _constantRmaxModelProvider.ToByteArray(),
                _acceptRejectModelProvider.ToByteArray()
            };

            return (trainingDataByteArrays, modelByteArrays);
        }

        public async Task Train()
        {
            // The sub-classifiers are awaited one after another, so each starts only after the
            // previous one finishes; an exception skips the rest of the chain, but the override is
            // still cleared.
            _excludedOverrideProvider.AssignOverride();
            try
            {
                await _affinityRangeSubClassifier.Train();
                await _curveExcludeSubClassifier.Train();
                await _rmaxTypeSubClassifier.Train();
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
                // Performance data for all four sub-classifiers is stored before any of them
                // predicts.
                await StorePerformanceData();

                PredictResults affinityRangeResults = await _affinityRangeSubClassifier.Predict();
                PredictResults curveExcludeResults = await _curveExcludeSubClassifier.Predict();
                PredictResults rmaxTypeResults = await _rmaxTypeSubClassifier.Predict();
                PredictResults acceptRejectResults = await _acceptRejectSubClassifier.Predict();

                // The result counts as complete only when every sub-classifier predicted
                // everything; for example, three complete results and one partial one give a
                // partial overall result.
                bool allPredicted = affinityRangeResults.IsAllPredicted && curveExcludeResults.IsAllPredicted &&
                                    rmaxTypeResults.IsAllPredicted && acceptRejectResults.IsAllPredicted;

                // Changes are merged in chain order whether or not every prediction completed, so
                // a partial result still carries all the changes made.
                IMachineLearningChanges changes = affinityRangeResults.Changes.Concat(curveExcludeResults.Changes)
                    .Concat(rmaxTypeResults.Changes).Concat(acceptRejectResults.Changes);

                // Any incomplete sub-result leads to AnyOrNonePredicted with the NoStorageSpace
                // message attached.
                return allPredicted
                    ? PredictResults.AllPredictedWithChanges(changes)
                    : PredictResults.AnyOrNonePredicted(changes, ClassifierMessage.NoStorageSpace);
            }
            finally
            {
                _excludedOverrideProvider.ClearOverride();
            }
        }

        public void AssignProgressHandler(Action<double> handler)
        {
            // Each classifier reports through its own slot of this ChainedProgress, so this single
            // handler receives progress for the whole chain.
            _chainedProgress.AssignHandler(handler);
        }

        /// <summary>
        /// Runs in the same fixed chain order, each step awaited before the next.
        /// </summary>
        private async Task StorePerformanceData()
        {
            await _affinityRangeSubClassifier.StorePerformanceData();
            await _curveExcludeSubClassifier.StorePerformanceData();
            await _rmaxTypeSubClassifier.StorePerformanceData();
            await _acceptRejectSubClassifier.StorePerformanceData();
        }
    }
}
