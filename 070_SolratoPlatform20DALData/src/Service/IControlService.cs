using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This service skin provides methods needed to support instrument control.
    /// It is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface IControlService : IDisposable
    {
        List<ActivityHistory> GetImmobilizationActivityHistoriesByChipId(Guid chipId);

        /// <summary>
        /// Gets all instrument axis types.
        /// </summary>
        /// <returns>All available instrument axis types.</returns>
        List<Axistype> AllAxisType();

        /// <summary>
        /// Gets the method for the given id.
        /// </summary>
        /// <param name="methodTemplateId"></param>
        /// <returns></returns>
        MethodTemplate GetMethodTemplateById(Guid methodTemplateId);

        /// <summary>
        /// Gets whole run table info by the given run id
        /// </summary>
        /// <returns>run table by the given run id</returns>
        Run GetWholeRunTableByTable(Guid runId);

        /// <summary>
        /// Adds a new profile.
        /// </summary>
        /// <param name="methodTemplate">The profile to be added.</param>
        void Add(MethodTemplate methodTemplate);

        /// <summary>
        /// Adds a runtype in this repository to later be saved into the database.
        /// </summary>
        /// <param name="item">Runtype to add.</param>
        void Add(RunType item);

        /// <summary>
        /// Adds a new %Run in this repository to later be saved into the database.
        /// </summary>
        /// <param name="item">The %Run to add.</param>
        void Add(Run item);

        /// <summary>
        /// Saves all changes made during this session.
        /// </summary>
        void Save();

        /// <summary>
        /// Gets the folder by the given id.
        /// </summary>
        /// <param name="folderId">Folder id</param>
        /// <returns>The folder with the given id; otherwise null.</returns>
        Folder GetFolder(Guid folderId);

        /// <summary>
        /// Gets the user with the given id.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <returns>The user with the given id; otherwise null.</returns>
        SolratoUser GetUser(Guid userId);

        /// <summary>
        /// Gets the version with the given id.
        /// </summary>
        /// <param name="versionId">Version id.</param>
        /// <returns>The version with the given id; otherwise null.</returns>
        Version GetVersion(Guid versionId);

        /// <summary>
        /// Gets the instrument with the given id and version.
        /// </summary>
        /// <param name="instrumentId">The id of the instrument.</param>
        /// <param name="version">The version of the instrument.</param>
        /// <returns>The instrument with the given id and version; otherwise null.</returns>
        Instrument GetInstrument(int instrumentId, short version);

        /// <summary>
        /// Gets all immobilization runs for the selected chip.
        /// </summary>
        /// <param name="chipId">Chip id.</param>
        /// <returns>All immobilization runs for the selected chip.</returns>
        List<Run> GetImmobilizationRunsByChipId(Guid chipId);

        /// <summary>
        /// Gets the ifc for the given chipId.
        /// </summary>
        /// <param name="ifcId">Ifc id.</param>
        /// <returns>The ifc for the given chipId.</returns>
        Ifc GetIfc(Guid ifcId);

        /// <summary>
        /// Returns true of the service context has udpated entities.
        /// </summary>
        /// <returns>True if Entity Repository has updated entities.</returns>
        bool HasChanges();

        /// <summary>
        /// Gets all detector read entities from a given runId
        /// </summary>
        /// <param name="runId">RunId pf the run.</param>
        /// <returns>All entities if the run.</returns>
        List<DetectorRead> GetDetectorReadsByRunId(Guid runId);

        /// <summary>
        /// Removes an already existing method
        /// </summary>
        /// <param name="method">A Method entity</param>
        void Remove(MethodTemplate method);

        /// <summary>
        /// Gets published procedure name.
        /// </summary>
        /// <param name="publishedVersionId"></param>
        /// <returns></returns>
        string GetPublishedProcedureName(Guid publishedVersionId);

        /// <summary>
        /// Gets published procedure description.
        /// </summary>
        /// <param name="publishedVersionId"></param>
        /// <param name="versionNumber">The published procedure version number; zero if not used, then the latest version number is used.</param>
        /// <returns></returns>
        string GetPublishedProcedureDescription(Guid publishedVersionId, int versionNumber);

        /// <summary>
        /// Gets a value indicating if the given run name is unique in the given folder.
        /// </summary>
        /// <param name="runName">Run name.</param>
        /// <param name="folderId">Folder id where the run is placed in.</param>
        /// <returns>True if the name is unique; otherwise false.</returns>
        bool IsRunNameUnique(string runName, Guid folderId);
    }
}
