/*
 * Maps each prediction model application type to a fixed display label through a static lookup
 * table.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public static class PredictionModelTypeDisplayNames
    {
        private static readonly IReadOnlyDictionary<MachineLearningPredictionModelApplicationType, string> Map =
            new Dictionary<MachineLearningPredictionModelApplicationType, string>
            {
                { MachineLearningPredictionModelApplicationType.Default, "Default" },
                { MachineLearningPredictionModelApplicationType.BindingLevelScreen, "Binding level screen" },
                { MachineLearningPredictionModelApplicationType.AffinityScreen, "Affinity screen" }
            };

        public static string GetDisplayName(MachineLearningPredictionModelApplicationType applicationType)
        {
            // The dictionary indexer throws KeyNotFoundException for any type not in the table,
            // for example a value added to the enum but not here.
            return Map[applicationType];
        }
    }
}
