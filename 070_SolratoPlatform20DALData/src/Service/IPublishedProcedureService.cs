namespace Solrato.Platform20.DAL.Data.Service
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Models;
    using Version = Solrato.Platform20.DAL.Entity.Models.Version;

    /// <summary>
    /// Contract for publish run service.
    /// </summary>
    public interface IPublishedProcedureService
    {
        /// <summary>
        /// Release all the resources.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Determines whether changes have been made.
        /// </summary>
        /// <returns>true, if changes have been made, otherwise false</returns>
        bool HasChanges();

        /// <summary>
        /// Saves the changes.
        /// </summary>
        void Save();

        /// <summary>
        /// Adds a new Published Procedure to database.
        /// </summary>
        /// <param name="item">Published Procedure to add</param>
        void Add(PublishedProcedure item);
        /// <summary>
        /// Removes the given Published Procedure; the parameter is named newPublishedProcedure but
        /// is the item to take out. As with Add, a caller can check HasChanges before calling Save.
        /// Dispose is declared here as a plain member, and this interface does not derive from
        /// IDisposable, so a using block cannot release an IPublishedProcedureService. Callers must
        /// call Dispose themselves, also when a step throws. Several lookups, such as
        /// GetPublishedProcedureId and GetPublishedVersion, take a version number beside the id, so
        /// a matching id alone does not identify the row.
        /// </summary>
        void Remove(PublishedProcedure newPublishedProcedure);

        /// <summary>
        /// Gets Name of Published Procedure.
        /// </summary>
        /// <param name="id">Id of Published Procedure</param>
        /// <returns>Published Procedure Name</returns>
        string GetPublishedProcedureName(Guid id);

        /// <summary>
        /// Gets the Published folder.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns>Published Folder</returns>
        PublishedFolder GetPublishedFolder(Guid folderId);

        /// <summary>
        /// Gets the User.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>User</returns>
        SolratoUser GetUser(Guid userId);

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <param name="versionId">The version identifier.</param>
        /// <returns>Version</returns>
        Version GetVersion(Guid versionId);

        /// <summary>
        /// Gets the method template.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Method Template</returns>
        MethodTemplate GetMethodTemplate(Guid id);

        /// <summary>
        /// Gets the evaluation template.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Evaluation Template</returns>
        EvaluationTemplate GetEvaluationTemplate(Guid id);

        /// <summary>
        /// Gets the active published version.
        /// </summary>
        /// <param name="publishedProcedureId">The Published Procedure identifier.</param>
        /// <returns>Active Published Version</returns>
        PublishedVersion GetActivePublishedVersion(Guid publishedProcedureId);

        /// <summary>
        /// Adds a new Published Version to database.
        /// </summary>
        /// <param name="newVersion">Published Version to add</param>
        void Add(PublishedVersion newVersion);

        /// <summary>
        /// Gets a Published Version by its version.
        /// </summary>
        /// <param name="publishedProcedureId">The published procedure identifier.</param>
        /// <param name="version">The method version.</param>
        /// <returns>Published version</returns>
        PublishedVersion GetPublishedVersion(Guid publishedProcedureId, int version);

        /// <summary>
        /// Gets a list of Published Versions of a specified Published Procedure.
        /// </summary>
        /// <param name="publishedProcedureId">The published procedure identifier.</param>
        /// <returns>Published versions</returns>
        IList<PublishedVersion> GetPublishedVersions(Guid publishedProcedureId);

        /// <summary>
        /// Gets the Published Procedure Id of given Published Version Id.
        /// </summary>
        /// <param name="publishedVersionId">The Published Version Id.</param>
        /// <param name="version">The Published Procedure version.</param>
        /// <returns>Published Procedure Id</returns>
        Guid? GetPublishedProcedureId(Guid publishedVersionId, int version);

        /// <summary>
        /// Determines whether given Run Id is of Published Version or not.
        /// </summary>
        /// <param name="runId">The run id.</param>
        /// <returns>true if given Run Id is of Published Version, otherwise false.</returns>
        bool IsPublishedRun(Guid runId);

        /// <summary>
        /// Gets the evaluation feature.
        /// </summary>
        /// <param name="featureId">The feature Id.</param>
        /// <returns>Feature of Evaluation Template.</returns>
        FeatureForEvaluation GetEvaluationFeature(Guid featureId);

        /// <summary>
        /// Gets the Published Version of given Run Id.
        /// </summary>
        /// <param name="runId">The run id.</param>
        /// <returns>Published Version</returns>
        PublishedVersion GetPublishedVersionOfRun(Guid runId);
    }
}
