namespace Solrato.Platform20.DAL.Data.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.DAL.Entity.Models;
    using Version = Solrato.Platform20.DAL.Entity.Models.Version;

    /// <summary>
    /// Contract for Run service.
    /// </summary>
    public interface IRunService : IDisposable
    {
        /// <summary>
        /// Fetch all the AxisType from the database.
        /// </summary>
        /// <returns>List of Axistypes.</returns>
        List<Axistype> FetchAllAxisType();

        /// <summary>
        /// Gets the RunType.
        /// </summary>
        /// <param name="runType">Type of the run.</param>
        /// <param name="subtype">Subtype of the Run.</param>
        /// <param name="serviceModeRequired">Is Service Mode required</param>
        /// <param name="description">Description Message</param>
        /// <returns> A Run Type</returns>
        RunType GetRunType(
           RunTypeEnumeration runType,
           string subtype,
           bool serviceModeRequired,
           string description);

        /// <summary>
        /// Adds a new RunType to the database.
        /// </summary>
        /// <param name="item">RunType to Add</param>
        void Add(RunType item);

        /// <summary>
        /// Adds a new Run to the database.
        /// </summary>
        /// <param name="item">Run to Add</param>
        void Add(Run item);

        /// <summary>
        /// Adds a new DetectorRead to the database.
        /// </summary>
        /// <param name="item">DetectorRead to Add</param>
        void Add(DetectorRead item);

        /// <summary>
        /// Get a Folder By Id.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <returns>Folder</returns>
        Folder GetFolder(Guid folderId);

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
        /// Gets the Modified instrument while doing Continue after Service Run.
        /// </summary>
        /// <param name="instrumentId">The instrument Id.</param>
        /// <param name="version">The version</param>
        /// <returns>Returns the Modified Instrument</returns>
        Instrument GetInstrument(int instrumentId, short version);

        /// <summary>
        /// Gets the Modified Ifc while doing continue of Service Run.
        /// </summary>
        /// <param name="ifcId">The Ifc Id.</param>
        /// <returns>Returns the Modified Ifc</returns>
        Ifc GetIfc(Guid ifcId);

        /// <summary>
        /// This method is going to Retrieve latest version of chip along with the latest chip Chip_Spots and Spots from the database.
        /// </summary>
        /// <param name="chipId">The chipId nedded to get the latest version of chip.</param>
        /// <returns>Retrieved latest version of chip from the database.</returns>
        Chip GetLatestChipChipSpotsAndSpots(Guid chipId);

        /// <summary>
        /// Gets the paged chips.
        /// </summary>
        /// <param name="skip">The Skip.</param>
        /// <param name="take">The take.</param>
        /// <param name="numberOfSpots">The chip number spots.</param>
        /// <returns>a paged list of chip</returns>
        PagedList<Chip> GetPagedChips(
            int skip,
            int take,
            int? numberOfSpots);

        /// <summary>
        /// Saves the changes to context.
        /// </summary>
        void Save();

        /// <summary>
        /// Determines whether changes have been made.
        /// </summary>
        /// <returns>True, if changes have been made, otherwise false.</returns>
        bool HasChanges();

        /// <summary>
        /// Gets the Run.
        /// </summary>
        /// <param name="runId">Id of the run.</param>
        /// <returns>Returns the Run.</returns>
        Run GetRun(Guid runId);

        /// <summary>
        /// Determines Whether entity is in added state.
        /// </summary>
        /// <param name="entity">The provided entity.</param>
        /// <returns>True if entity state is added, otherwise false.</returns>
        bool IsInAddedState(object entity);

        /// <summary>
        /// Gets the full folder path from root to the current folder
        /// </summary>
        /// <param name="folderId"> Id of the current folder from which we want to get the full folder path</param>
        /// <returns>Full path to the folder, without the folder's name</returns>
        string GetFolderPath(Guid folderId);

        /// <summary>
        /// Gets the Run Service.
        /// </summary>
        /// <param name="publishedVersionId">The Published Version Id.</param>
        /// <param name="publishedVersionNumber">The Published Version Number.</param>
        /// <returns>A Published Version.</returns>
        PublishedVersion GetRunService(Guid publishedVersionId, int publishedVersionNumber);
    }
}
