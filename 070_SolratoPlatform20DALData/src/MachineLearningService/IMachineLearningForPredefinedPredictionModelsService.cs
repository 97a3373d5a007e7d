using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// Service layer for predefined prediction models.
    /// </summary>
    public interface IMachineLearningForPredefinedPredictionModelsService : IDisposable
    {
        /// <summary>
        /// Obtains names and descriptions of the given prediction models
        /// </summary>
        /// <param name="predictionModelIds">Identifiers of the prediction models.</param>
        IReadOnlyList<PredictionModelNameAndDescription> GetPredictionModelNamesAndDescriptions(ICollection<Guid> predictionModelIds);

        /// <summary>
        /// Renames a prediction model
        /// </summary>
        /// <param name="predictionModelId">Identifier of the prediction model.</param>
        /// <param name="name">New name.</param>
        void RenamePredictionModel(Guid predictionModelId, string name);

        /// <summary>
        /// Updates the description of a prediction model
        /// </summary>
        /// <param name="predictionModelId">Identifier of the prediction model.</param>
        /// <param name="description">New description.</param>
        void UpdatePredictionModelDescription(Guid predictionModelId, string description);
    }
}
