using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// This service provides methods needed to fetch machine learning data when
    /// evaluating projects. It provides also methods to support the desktop mode service for prediction models for SciPlan.
    /// It is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface IMachineLearningForServiceModeService : IDisposable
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
        /// List all available user id's in the database.
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<Guid> GetUserIdList();

        /// <summary>
        /// Saves all changes made during this session.
        /// </summary>
        void Save();

        /// <summary>
        /// Removes all service mode prediction models and versions in the database. This will not remove prediction models and versions added by other means.
        /// </summary>
        void RemoveAll();
    }
}
