/*
 * Returns the supported application version for each prediction-model application type from a
 * fixed table; for example, AffinityScreen gives 2.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class MachineLearningApplicationVersionSupportProvider
    {
        private static readonly IReadOnlyDictionary<MachineLearningPredictionModelApplicationType, int> Map =
            new Dictionary<MachineLearningPredictionModelApplicationType, int>
            {
                { MachineLearningPredictionModelApplicationType.BindingLevelScreen, 1 },
                { MachineLearningPredictionModelApplicationType.AffinityScreen, 2 }
            };

        public static int GetSupportedApplicationVersion(MachineLearningPredictionModelApplicationType applicationType)
        {
            // The indexer throws KeyNotFoundException for any application type not in the table;
            // there is no default version.
            return Map[applicationType];
        }
    }
}
