using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// This service provides methods needed to fetch machine learning data when
    /// evaluating projects. It is not stateful. Instances may be re-used by
    /// multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface IMachineLearningForEvaluationItemService : IDisposable
    {
        /// <summary>
        /// Adds a prediction model.
        /// </summary>
        /// <param name="predictionModel"></param>
        void Add(PredictionModel predictionModel);

        /// <summary>
        /// Adds a version of a prediction model.
        /// </summary>
        /// <param name="predictionModelVersion"></param>
        void Add(PredictionModelVersion predictionModelVersion);

        /// <summary>
        /// Saves all changes made during this session.
        /// </summary>
        void Save();

        /// <summary>
        /// Gets an info object of each prediction model currently stored in the database.
        /// </summary>
        /// <param name="applicationType">
        /// Type of items to be applied for.
        /// </param>
        /// <returns></returns>
        IReadOnlyList<PredictionModelInfo> GetPredictionModelsInfo(PredictionModelApplicationType applicationType);

        /// <summary>
        /// Gets an info object of each prediction model version currently stored in the database.
        /// </summary>
        /// <param name="predictionModelId">
        /// The id of the prediction model, who's versions shall be fetched.
        /// </param>
        /// <returns></returns>
        IReadOnlyList<PredictionModelVersionInfo> GetPredictionModelVersionsInfo(Guid predictionModelId);

        /// <summary>
        /// Gets the latest version of a prediction model.
        /// </summary>
        /// <param name="predictionModelId"></param>
        /// <returns></returns>
        int GetLatestPredictionModelVersionNumber(Guid predictionModelId);

        /// <summary>
        /// Gets the training data. All byte arrays are full (speed range).
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Matches the data structure.")]
        IReadOnlyList<IReadOnlyList<Byte[]>> GetTrainingDataByteArrays(Guid predictionModelId, int version);

        /// <summary>
        /// Gets the machine learning models to update.
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<MachineLearningModelToUpdate> GetMachineLearningModelsToUpdate(Guid predictionModelId, int version);

        /// <summary>
        /// Gets the training data for the model. All byte arrays are full (speed range).
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<byte[]> GetModelByteArrays(Guid predictionModelId, int version);

        /// <summary>
        /// Determines if a machine learning model version is already existing in the database.
        /// </summary>
        /// <param name="id">
        /// Id of the machine learning model.
        /// </param>
        /// <param name="version">
        /// Version of the machine learning model.
        /// </param>
        /// <returns></returns>
        bool IsPredictionModelVersionExisting(Guid id, int version);
    }
}
