using System;
using System.Configuration;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Provides service methods for the security management.
    /// </summary>
    public class SecurityManagementService : ISecurityManagementService, IDisposable
    {
        private DatabaseContext _context;
        private readonly IClientVersionVsDbVersionValidationDataService _clientVersionVsDbVersionValidationDataService;

        /// <summary>
        /// Creates an instance of the <see cref="SecurityManagementService"/>.
        /// </summary>
        /// <param name="connectionStringSettings">Connection string from a valid connection (used by the planning service client).</param>
        /// <returns>newly instantiated instance of the Security Management Service.</returns>
        public static SecurityManagementService CreateSecurityManagementService(ConnectionStringSettings connectionStringSettings)
        {
            // The context is shared by the returned service and the validation data service, so
            // changes made through both are saved by one Save call.
            var context = new DatabaseContext(connectionStringSettings);
            var clientVersionVsDbVersionValidationDataService = new ClientVersionVsDbVersionValidationDataService(context);

            return new SecurityManagementService(context, clientVersionVsDbVersionValidationDataService);
        }

        /// <summary>
        /// Same as <see cref="CreateSecurityManagementService"/>.
        /// </summary>
        public static SecurityManagementService Create(ConnectionStringSettings connectionStringSettings)
        {
            return CreateSecurityManagementService(connectionStringSettings);
        }

        /// <summary>
        /// Reads the database version and the allowed client versions with plain SqlClient queries, each on a connection
        /// of its own, so they run as the identity the calling thread impersonates.
        /// </summary>
        public static SecurityManagementService CreateSupportingImpersonation(string connectionString)
        {
            return new SecurityManagementService(new DatabaseContext(connectionString),
                new ClientVersionVsDbVersionValidationDataServiceImpersonationSecure(connectionString));
        }

        /// <summary>
        /// IClientVersionVsDbVersionValidationDataService is used for composition
        /// </summary>
        public SecurityManagementService(DatabaseContext context, IClientVersionVsDbVersionValidationDataService clientVersionVsDbVersionValidationDataService)
        {
            _context = context;
            _clientVersionVsDbVersionValidationDataService = clientVersionVsDbVersionValidationDataService;
        }
        /// <summary>
        /// Get Version details without tracking
        /// </summary>
        /// <param name="productName">Product name</param>
        /// <param name="version1">version1</param>
        /// <param name="version2">version2</param>
        /// <param name="version3">version3</param>
        /// <param name="version4">version4</param>
        /// <returns>Version</returns>
        [SuppressMessage("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamsArray", Justification = "Not able use array index in Linq expression")]
        public Entity.Models.Version GetVersionNoTracking(string productName, int version1, int version2, int version3, int version4)
        {
            return _context.Versions.AsNoTracking().FirstOrDefault(v => v.ProductName == productName &&    v.Version1 == version1 && v.Version2 == version2 && v.Version3 == version3 && v.Version4 == version4);
        }

        /// <summary>
        /// Create new version
        /// </summary>
        /// <param name="newVersion">New version</param>
        public void Add(Entity.Models.Version newVersion)
        {
            _context.Versions.Add(newVersion);
        }

        /// <summary>
        /// Save the Db
        /// </summary>
        public void Save()
        {
            _context.SaveChanges();
        }

        /// <summary>
        /// Adds a login or logout of a user to the action history.
        /// </summary>
        public void CreateAndAddUserActionHistory(Guid userId, ActionHistoryUserEventType eventType, string identityName, ClientType clientType, string machineName)
        {
            _context.ActionHistoryUsers.Add(new ActionHistoryUser
            {
                UserId = userId,
                EventType = eventType,
                ClientType = clientType,
                Time = DateTimeOffset.Now,
                IdentityName = identityName,
                MachineName = machineName
            });
        }

        /// <summary>
        /// Get Solrato user details without tracking
        /// </summary>
        /// <param name="userId">user id</param>
        /// <returns>Solrato user</returns>
        public SolratoUser GetSolratoUserByIdWithNoTracking(Guid userId)
        {
            return _context.SolratoUsers.AsNoTracking().FirstOrDefault(u => u.UserId == userId);
        }

        /// <summary>
        /// Get Solrato user with the provided name
        /// </summary>
        /// <param name="identityName">User name</param>
        /// <returns>Solrato user</returns>
        public SolratoUser GetSolratoUsersByName(string identityName)
        {
            var user = _context.SolratoUsers.FirstOrDefault(p => p.IdentityName == identityName);
            if (user != null)
            {
                return user;
            }

            // Throws if identityName is null, since the first query did not match.
            var index = identityName.IndexOf('\\');
            var identityLength = identityName.Length;
            // Takes the part after the first backslash, e.g. "DOMAIN\jsmith" gives "jsmith";
            // without a backslash IndexOf is -1 and the name is searched again unchanged.
            var userName = index + 1 == 0 ? identityName : identityName.Substring(index + 1, identityLength - index - 1);

            return _context.SolratoUsers.FirstOrDefault(p => p.IdentityName == userName);
        }

        /// <summary>
        /// Add Solrato user
        /// </summary>
        /// <param name="solratoUser">Solrato user</param>
        public void Add(SolratoUser solratoUser)
        {
            _context.SolratoUsers.Add(solratoUser);
        }

        /// <summary>Get the Db version.</summary>
        /// <returns><see cref="DbVersion"/> </returns>
        public DbVersion CurrentDbVersion 
        {
            get { return _clientVersionVsDbVersionValidationDataService.CurrentDbVersion; }
        }

        /// <summary>
        /// Gets a value that indicates whether the database is a development database, meaning that the last allowed client in the database should not make other clients to loose its "right to login".
        /// </summary>
        /// <returns>Boolean indicating whether the database is a Development database.</returns>
        public bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients()
        {
            return _clientVersionVsDbVersionValidationDataService.IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients();
        }

        /// <summary>
        /// Gets all of the <see cref="AllowedClientVersion"/>s for the provided <see cref="ClientType"/>.
        /// </summary>
        /// <param name="clientType">The client type to get <see cref="AllowedClientVersion"/>s for.</param>
        /// <returns>An <see cref="IEnumerable{AllowedClientVersion}"/> of <see cref="AllowedClientVersion"/>s. Will not be null.</returns>
        public System.Collections.Generic.IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType)
        {
            return _clientVersionVsDbVersionValidationDataService.AllowedClientVersions(clientType);
        }

        /// <summary>
        /// This should only be called if the <paramref name="exclusiveClient"/>'s <see cref="AllowedClientVersion.ClientType"/> is exclusive.
        /// Disable all clients except the newest.
        /// This should be done when the database is updating and the client then only is allowed to login their own version of client.
        /// </summary>
        /// <param name="exclusiveClient">The client that will disable all other clients of the given <see cref="ClientType"/>.</param>
        /// <param name="clientType">The client type which the <paramref name="exclusiveClient"/> is of.</param>
        public void DisableAllowedClientsForExclusiveClient(AllowedClientVersion exclusiveClient, ClientType clientType)
        {
            // Only the client with the highest version may disable the others.
            if (!IsLatestClientVersion(exclusiveClient, clientType))
            {
                throw new InvalidDataException("Only the latest allowed client version is allowed for this operation.");
            }

            // Only clients of the same type still enabled are marked, and the disabler id is
            // stored so that RollbackAllowedClient can enable exactly these again.
            foreach (var client in CurrentDbVersion.AllowedClientVersions)
            {
                if (!client.Id.Equals(exclusiveClient.Id) && !client.IsDisabled && client.ClientType == clientType)
                {
                    client.IsDisabled = true;
                    client.DisabledById = exclusiveClient.Id;
                }
            }
        }

        /// <summary>
        /// Undos what <see cref="DisableAllowedClientsForExclusiveClient"/> does.
        /// Removes the provided allowed client.
        /// </summary>
        /// <param name="client">The client to remove.</param>
        /// <param name="clientType">The type of the <paramref name="client"/>.</param>
        public void RollbackAllowedClient(AllowedClientVersion client, ClientType clientType)
        {
            // Only the client with the highest version may enable the others.
            if (!IsLatestClientVersion(client, clientType))
            {
                throw new InvalidDataException("Only the latest allowed client version is allowed for this operation.");
            }

            foreach (var c in CurrentDbVersion.AllowedClientVersions)
            {
                // Clients disabled by another exclusive client stay disabled.
                if (c.DisabledById.Equals(client.Id) && c.IsDisabled)
                {
                    c.IsDisabled = false;
                    c.DisabledById = Guid.Empty;
                }
            }

            // The client is removed from the context only; the change is written when Save is
            // called.
            _context.AllowedClientVersions.Remove(client);
        }

        /// <summary>
        /// Add a new <see cref="AllowedClientVersion"/>. It will have the next highest version number.
        /// </summary>
        /// <param name="major">The major component of the version.</param>
        /// <param name="minor">The minor component of the version.</param>
        /// <param name="revision">The revision component of the version.</param>
        /// <param name="clientType">The type of the client we add a <see cref="AllowedClientVersion"/> for.</param>
        /// <returns>A new <see cref="AllowedClientVersion"/> that has been added.</returns>
        public AllowedClientVersion AddAllowedClient(int major, int minor, int revision, ClientType clientType)
        {
            var allowedClientVersion = CreateAllowedClientVersion(major, minor, revision, clientType);
            AddAllowedClient(allowedClientVersion);
            return allowedClientVersion;
                
        }

        /// <summary>
        /// Add a new <see cref="AllowedClientVersion"/>. It will have the next highest version number.
        /// </summary>
        /// <param name="allowedClientVersion">The version to add.</param>
        private void AddAllowedClient(AllowedClientVersion allowedClientVersion)
        {
            // Don't allow to add lower or same "version number" (Major.Minor.Revision), which could lead to unintentional loss of functionality in the client.
            if (!IsNewerAllowedClientVersion(allowedClientVersion))
            {
                throw new InvalidDataException("The allowed client version has to be newer than the latest existing allowed client version.");
            }

            _clientVersionVsDbVersionValidationDataService.AddAllowedClient(allowedClientVersion);
                
        }

          private AllowedClientVersion LatestAllowedClientVersion(ClientType clientType)
        {
            // Default (all-client) entries count as the latest for every client type, so a newer
            // all-client entry blocks adding or acting as an older client of another type.
            return AllowedClientVersions(clientType).Where(x => x.ClientType == clientType 
                    || x.ClientType == ClientType.Default)
                    .OrderByDescending(v => v.Major)
                    .ThenByDescending(v => v.Minor)
                    .ThenByDescending(v => v.Revision)
                    .FirstOrDefault();
        }

        private bool IsNewerAllowedClientVersion(AllowedClientVersion allowedClientVersion)
        {
            // The comparison uses the new entry's own client type, and the Id is not compared, so
            // an equal Major.Minor.Revision is rejected.
            var latestVersion = LatestAllowedClientVersion(allowedClientVersion.ClientType);
            if (latestVersion == null)
            {
                // Ok, new is always newer
                return true;
            }

            // Compares Major, then Minor, then Revision, e.g. 3.2.0 is newer than 3.1.9 but 3.2.0
            // is not newer than 3.2.0.
            if (allowedClientVersion.Major > latestVersion.Major)
            {
                return true;
            }

            if (allowedClientVersion.Major < latestVersion.Major)
            {
                return false;
            }

            if (allowedClientVersion.Minor > latestVersion.Minor)
            {
                return true;
            }

            if (allowedClientVersion.Minor < latestVersion.Minor)
            {
                return false;
            }

            // Only true if the other is lower
            return allowedClientVersion.Revision > latestVersion.Revision;
        }

        private bool IsLatestClientVersion(AllowedClientVersion allowedClientVersion, ClientType clientType)
        {
            var latestVersion = LatestAllowedClientVersion(clientType);
            // False when no allowed version exists for the type, so the disable and rollback
            // operations then throw.
            return latestVersion != null && (allowedClientVersion.Major == latestVersion.Major && allowedClientVersion.Minor == latestVersion.Minor && allowedClientVersion.Revision == latestVersion.Revision);
        }

        internal static AllowedClientVersion CreateAllowedClientVersion(int major, int minor, int revision, ClientType clientType)
        {
            var allowedClientVersion = new AllowedClientVersion
                                           {
                                               Major = major,
                                               Minor = minor,
                                               Revision = revision,
                                               ClientType = clientType,
                                               Id = SequentialGuidGenerator.NewSequentialGuid()
                                           };
            return allowedClientVersion;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">bool indicating disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // With false, the context is not touched, as it may already be finalized.
            if (!disposing)
            {
                return;
            }

            if (_context == null)
            {
                return;
            }

            _context.Dispose();
            // Setting null makes repeated Dispose calls safe; the validation data service still
            // holds the same disposed context.
            _context = null;
        }
    }
}
