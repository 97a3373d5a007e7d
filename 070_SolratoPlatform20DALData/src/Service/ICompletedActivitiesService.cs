using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This service skin provides methods needed to fetch completed activities from the Activity History
    /// It is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface ICompletedActivitiesService : IDisposable
    {
        /// <summary>
        /// Gets a Paginated list of activities.
        /// </summary>
        /// <param name="skip">Offset parameter for skipping items in the returned collection.</param>
        /// <param name="take">The maximum quantity to include in this page of the result.</param>
        /// <param name="searchCriteria">Search Filter for the criteria.</param>
        /// <returns>Paginated list of results.</returns>
        PagedList<ActivityHistory> GetPagedActivitiesList(int skip, int take, PredicateExpression<ActivityHistory> searchCriteria);

        /// <summary>
        /// Gets the list of latest activities.
        /// </summary>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns></returns>
        List<ActivityHistory> GetLatestActivities(PredicateExpression<ActivityHistory> searchCriteria);

        /// <summary>
        /// Gets a list of instrument distinct instrument names of all user instruments.
        /// </summary>
        /// <returns>A list of distinct instrument names for all user instruments.</returns>
        List<Instrument> AllUsedInstruments();

        /// <summary>
        /// Determines if a run with the given id exists in this catalog.
        /// </summary>
        /// <param name="runId">The unique id of the run.</param>
        /// <returns>True if a run with the given id exist in this catalog; otherwise false.</returns>
        bool ExistsRun(Guid runId);

        /// <summary>
        /// Gets the Instrument Control software version used for the specified run.
        /// </summary>
        /// <param name="runId">The unique id of the run.</param>
        /// <returns>The Instrument Control software version used for the specified run.</returns>
        Version RunSoftwareVersion(Guid runId);
    }
}
