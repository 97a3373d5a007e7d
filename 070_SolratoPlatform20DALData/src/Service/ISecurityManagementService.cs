using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Contract for looking up versions and users and for managing which client versions may
    /// connect. GetVersionNoTracking matches a product name against four version numbers, and the
    /// user lookup by id is also a no-tracking read. Add, AddAllowedClient and the disable and
    /// rollback calls each take a ClientType, so one client type's allowed versions are handled
    /// apart from another's. DisableAllowedClientsForExclusiveClient is paired with
    /// RollbackAllowedClient, which re-enables a client that was disabled.
    /// IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients lets callers skip
    /// that disabling on development databases, where older clients must keep working. Unlike
    /// IRunService, this contract does not derive from IDisposable.
    /// </summary>
    public interface ISecurityManagementService : IDisposable
    {
        /// <summary>
        ///     Gets the required product version details for version produce provided.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="version1">Version one for the product.</param>
        /// <param name="version2">Version two for the product.</param>
        /// <param name="version3">Version three for the product.</param>
        /// <param name="version4">Version four for the product.</param>
        /// <returns>Returns version details</returns>
        Version GetVersionNoTracking(string productName, int version1, int version2, int version3,
            int version4);

        /// <summary>
        ///     Adds the specified version.
        /// </summary>
        /// <param name="newVersion">The version.</param>
        void Add(Version newVersion);

        /// <summary>
        ///     Adds the specified solrato user.
        /// </summary>
        /// <param name="solratoUser">The solrato user.</param>
        void Add(SolratoUser solratoUser);

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        ///     Gets the solrato user by id with no tracking.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        SolratoUser GetSolratoUserByIdWithNoTracking(Guid userId);

        /// <summary>
        /// Gets the solrato user by user name (from identity context).
        /// </summary>
        /// <param name="identityName">Name of the identity.</param>
        /// <returns>Solrato User</returns>
        SolratoUser GetSolratoUsersByName(string identityName);

        /// <summary>
        /// Get the latest DbVersion from the DB.
        /// </summary>
        /// <returns>The latest DbVersion row from the DB.</returns>
        DbVersion CurrentDbVersion { get; }

        /// <summary>
        /// Determines whether the database is a development database where the Exlusive legacy client rules should not apply.
        /// This is required because there are many legacy clients within the development enterprise.
        /// </summary>
        /// <returns>true if the current database is a development database where the exclusive client rule does not apply.</returns>
        bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients();

        /// <summary>
        /// Gets the AllowedClientVersions for the clientType specified.
        /// </summary>
        /// <param name="clientType">The client type.</param>
        /// <returns>IList{AllowedClientVersion}.</returns>
        IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType);

        /// <summary>
        /// Disables the allowed clients for exclusive client.
        /// </summary>
        /// <param name="exclusiveClient">The exclusive client.</param>
        /// <param name="clientType">Type of the client.</param>
        void DisableAllowedClientsForExclusiveClient(AllowedClientVersion exclusiveClient, ClientType clientType);

        /// <summary>
        /// Rollbacks the allowed(disabled) client.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="clientType">Type of the client.</param>
        void RollbackAllowedClient(AllowedClientVersion client, ClientType clientType);

        /// <summary>
        /// Adds the allowed client.
        /// </summary>
        /// <param name="major">The major.</param>
        /// <param name="minor">The minor.</param>
        /// <param name="revision">The revision.</param>
        /// <param name="clientType">Type of the client.</param>
        /// <returns></returns>
        AllowedClientVersion AddAllowedClient(int major, int minor, int revision, ClientType clientType);

        /// <summary>
        /// Adds a login or logout of a user to the action history; it is written by Save.
        /// </summary>
        void CreateAndAddUserActionHistory(Guid userId, ActionHistoryUserEventType eventType, string identityName, ClientType clientType, string machineName);
    }
}
