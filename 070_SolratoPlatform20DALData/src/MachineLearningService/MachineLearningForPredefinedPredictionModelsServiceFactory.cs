/*
 * Hands out the internal MachineLearningService behind the public predefined-models interface, and
 * defines two plain holders for model names, descriptions and editor details.
 */
using System;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    public static class MachineLearningForPredefinedPredictionModelsServiceFactory
    {
        public static IMachineLearningForPredefinedPredictionModelsService Create(string connectionString)
        {
            // Proxy creation is on, so entities the service loads track changes for a later Save.
            // The caller owns the returned object and disposes it to release its context.
            return new MachineLearningService(connectionString, true);
        }
    }

    public class PredictionModelNameAndDescription
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class PredictionModelEditorInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public PredictionModelApplicationType ApplicationType { get; set; }
        public int ApplicationVersion { get; set; }
        public bool IsReadOnlyAndEmpty { get; set; }
    }
}
