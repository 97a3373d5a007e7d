using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Gives the data needed to decide whether a client program version may use the current
    /// database: the database version, the allowed versions for each client type, and whether the
    /// database is a development one where older clients must stay enabled. AddAllowedClient only
    /// stages the entry, so it reaches the database when it is saved.
    /// </summary>
    public interface IClientVersionVsDbVersionValidationDataService
    {
        /// <summary>
        /// Gets the current database version.
        /// </summary>
        DbVersion CurrentDbVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the database name indicates that this database is for internal development
        /// or local deployment so that an exclusive client should NOT disable older client programs already in the field.
        /// </summary>
        /// <returns>True to indicate this database is for internal development or local deployment, otherwise false.</returns>
        bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients();

        /// <summary>
        /// Gets allowed clients for the given client type.
        /// </summary>
        /// <returns>All allowed clients for the given client type.</returns>
        IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType);

        /// <summary>
        /// Adds an allowed client in this repository to later be saved into the database.
        /// </summary>
        /// <param name="allowedClientVersion">The allowed client.</param>
        void AddAllowedClient(AllowedClientVersion allowedClientVersion);
    }
}
