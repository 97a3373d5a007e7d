using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// This service provides methods needed to fetch machine learning data used by
    /// the machine learning UI in the desktop prediction tool. It is not stateful. Instances may be re-used by
    /// multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    /// <remarks>
    /// This service is dedicated for prediction models workbench in Connect.
    /// The counterpart is <see cref="IMachineLearningForEvaluationItemService"/> which is dedicated for evaluation items.
    /// </remarks>
    public interface IMachineLearningForPredictionModelsEditorService : IDisposable
    {
        /// <summary>
        /// Adds a prediction model.
        /// </summary>
        /// <param name="predictionModel"></param>
        void Add(PredictionModel predictionModel);

        /// <summary>
        /// Removes a prediction model, including all related data such as model data, performance metrics, predicted data etc.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        void Remove(Guid predictionModelId);

        /// <summary>
        /// Removes a prediction model version, including all related data such as model data, performance metrics, predicted data etc.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <param name="version">Version of prediction model version.</param>
        void Remove(Guid predictionModelId, int version);

        /// <summary>
        /// Saves all changes made during this session.
        /// </summary>
        void Save();

        /// <summary>
        /// Determines whether a prediction model name is not unique. This is used for example when trying
        /// to add a new prediction model to ensure that it can be added, since the name must be unique.
        /// </summary>
        /// <param name="name">Name of the prediction model.</param>
        /// <returns>True if the prediction model name is not unique, otherwise false.</returns>
        bool IsPredictionModelNameNotUnique(string name);

        /// <summary>
        /// Gets the prediction model.
        /// </summary>
        PredictionModel GetPredictionModelShallow(Guid predictionModelId);

        /// <summary>
        /// Gets a specific version of a prediction model, including training data, performance metrics, predicted data, etc.
        /// </summary>
        /// <param name="predictionModelId"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        PredictionModelVersion GetPredictionModelVersion(Guid predictionModelId, int version);

        /// <summary>
        /// Gets a paginated and sorted list of prediction models.
        /// </summary>
        /// <param name="skip">Offset parameter for skipping items in the returned collection.</param>
        /// <param name="take">The maximum quantity to include in this page of the result.</param>
        /// <param name="sortColumn">Column to sort on.</param>
        /// <param name="ascendingOrder">Flag indicating if the sort order shall preceed from low to high. False if the order shall preceed from high to low.</param>
        /// <param name="filterExpression">Expression used as filter.</param>
        /// <returns>Paginated list of results.</returns>
        PagedList<PredictionModelResult> GetPagedPredictionModels(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, PredicateExpression<PredictionModel> filterExpression);

        /// <summary>
        /// Gets a paginated (with a sublist of elements) and sorted list of prediction model versions.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <param name="skip">Offset parameter for skipping items in the returned collection.</param>
        /// <param name="take">The maximum quantity to include in this page of the result.</param>
        /// <param name="sortColumn">Column to sort on.</param>
        /// <param name="ascendingOrder">Flag indicating if the sort order shall preceed from low to high. False if the order shall preceed from high to low.</param>
        /// <returns>Paginated list of prediction model versions.</returns>
        PagedList<PredictionModelVersionResult> GetPagedPredictionModelVersions(Guid predictionModelId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder);

        /// <summary>
        /// Delete unused training data.
        /// </summary>
        void DeleteUnusedTrainingData();

        /// <summary>
        /// Updates the description of a prediction model version. Description is used in Connect to identify/name a prediction model version.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <param name="description">New description text.</param>
        void UpdatePredictionModelDescription(Guid predictionModelId, string description);

        /// <summary>
        /// Updates the comment of a prediction model version.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <param name="version">Version of the prediction model version.</param>
        /// <param name="comment">New comment text.</param>
        void UpdatePredictionModelVersionComment(Guid predictionModelId, int version, string comment);

        /// <summary>
        /// Gets a prediction model.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <returns>The prediction model.</returns>
        PredictionModel GetPredictionModel(Guid predictionModelId);

        /// <summary>
        /// Gets a prediction model for export.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier for a prediction model.</param>
        /// <returns>The prediction model.</returns>
        PredictionModel GetPredictionModelForExport(Guid predictionModelId);

        /// <summary>
        /// Gets an info object of each prediction model currently stored in the database.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Database call may be slow.")]
        IReadOnlyList<PredictionModelInfo> GetPredictionModelsInfo();

        /// <summary>
        /// Gets an info object of each prediction model version currently stored in the database.
        /// </summary>
        /// <param name="predictionModelId">
        /// The id of the prediction model, who's versions shall be fetched.
        /// </param>
        /// <returns></returns>
        IReadOnlyList<PredictionModelVersionInfo> GetPredictionModelVersionsInfo(Guid predictionModelId);

        /// <summary>
        /// Toggles the ability to edit a prediction model. Ability to edit is unlocked after unlock attempt.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier of a prediction model.</param>
        void ToggleReadOnly(Guid predictionModelId);

        /// <summary>
        /// Renames a prediction model. Name is used in Connect to identify/name a prediction model.
        /// </summary>
        /// <param name="predictionModelId">Unique identifier of a prediction model.</param>
        /// <param name="name">New prediction model name.</param>
        void RenamePredictionModel(Guid predictionModelId, string name);
    }
}
