/*
 * Adds the prediction model's ID, name and application version to the machine learning usage flag.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    public interface IPredictionModelIdProvider : IUseMachineLearningProvider
    {
        Guid PredictionModelId { get; }
        int ApplicationVersion { get; }
        string PredictionModelName { get; }
    }
}
