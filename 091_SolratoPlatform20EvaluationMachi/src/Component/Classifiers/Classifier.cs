/*
 * Lets training and prediction share one classifier without overlapping. A semaphore with a count
 * of one is the only lock: each public call awaits it, hands the work to the injected trainer or
 * predictor, and releases it in a finally block. The release runs even when the inner call throws,
 * so a failed Train or Predict does not block later calls.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Classifiers
{
    internal sealed class Classifier : IClassifier
    {
        private readonly ITrainer _trainer;
        private readonly IPredictor _predictor;
        /// <summary>
        /// With an initial count of one, only one Train or Predict call can run at a time. The lock
        /// is not reentrant, so code that re-enters this instance while holding it would wait
        /// forever.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public bool IsTrainingDataRequiredForPrediction => _predictor.IsTrainingDataRequiredForPrediction;

        public Classifier
        (
            ITrainer trainer,
            IPredictor predictor
        )
        {
            _trainer = trainer;
            _predictor = predictor;
        }

        public async Task Train(IReadOnlyList<ITrainInput> trainInputs)
        {
            await _semaphore.WaitAsync();

            try
            {
                await _trainer.Train(trainInputs);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<IReadOnlyList<IPredictOutputWithHashCode>> Predict(IReadOnlyList<IPredictInput> predictInputs)
        {
            await _semaphore.WaitAsync();

            try
            {
                return await _predictor.Predict(predictInputs);
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
