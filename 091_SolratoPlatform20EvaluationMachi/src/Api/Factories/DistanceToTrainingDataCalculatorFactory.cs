/*
 * Builds a distance-to-training-data calculator for API callers. It hands the training input
 * provider, label indexes, tolerance and both flags unchanged to the component class constructor,
 * returns the result typed as the interface, and keeps no state of its own.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using Solrato.Platform20.Evaluation.MachineLearning.Component.Calculators;
    using System.Collections.Generic;

    public static class DistanceToTrainingDataCalculatorFactory
    {
        public static IDistanceToTrainingDataCalculator Create(ITrainInputProvider trainInputProvider,
                                                               IReadOnlyList<int> labelIndexes,
                                                               double tolerance,
                                                               bool calculateHashCode,
                                                               bool distinctProbabilities)
        {
            return new DistanceToTrainingDataCalculator(trainInputProvider, labelIndexes, tolerance, calculateHashCode, distinctProbabilities);
        }
    }
}
