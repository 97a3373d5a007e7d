/*
 * Keeps the security tables as in-memory lists so that validators and the security handler can run
 * without a database server. The constructor fixes the current database version and seeds Allowed
 * with Control clients. AddAllowedClient appends to both Allowed and Added, so tests read Added
 * for what was written and Allowed for what later reads return. Save only counts calls, and the
 * Fails and IsDevelopmentDatabase switches choose a failing read and the development-database
 * answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Tests.SecurityManagement
{
    // The database tables the security code reads and writes, held in lists.
    internal sealed class FakeSecurityManagementService : ISecurityManagementService
    {
        /// <summary>
        /// Each seeded row gets a fresh Guid and ClientType.Control, so a read for any other client
        /// type returns nothing.
        /// </summary>
        public FakeSecurityManagementService(int major, int minor, int revision, params (int Major, int Minor, int Revision)[] allowed)
        {
            CurrentDbVersion = new DbVersion { Major = major, Minor = minor, Revision = revision };
            Allowed = allowed.Select(a => new AllowedClientVersion { Id = Guid.NewGuid(), Major = a.Major, Minor = a.Minor, Revision = a.Revision, ClientType = ClientType.Control }).ToList();
        }

        public List<AllowedClientVersion> Allowed { get; }
        public List<AllowedClientVersion> Added { get; } = new List<AllowedClientVersion>();
        public List<AllowedClientVersion> ExclusiveClients { get; } = new List<AllowedClientVersion>();
        public List<Version> Versions { get; } = new List<Version>();
        public List<SolratoUser> Users { get; } = new List<SolratoUser>();
        public List<ActionHistoryUserEventType> UserEvents { get; } = new List<ActionHistoryUserEventType>();
        public bool IsDevelopmentDatabase { get; set; }
        public bool Fails { get; set; }
        /// <summary>
        /// Nothing is committed, so a test can only tell whether Save was reached and how often.
        /// </summary>
        public int Saves { get; private set; }

        public DbVersion CurrentDbVersion { get; }

        /// <summary>
        /// Matches on product name and all four numbers and returns null when no row matches, so a
        /// lookup after Add(Version) finds the row added earlier.
        /// </summary>
        public Version GetVersionNoTracking(string productName, int version1, int version2, int version3, int version4) =>
            Versions.FirstOrDefault(v => v.ProductName == productName && v.Version1 == version1 && v.Version2 == version2 && v.Version3 == version3 && v.Version4 == version4);

        public void Add(Version newVersion) => Versions.Add(newVersion);

        public void Add(SolratoUser solratoUser) => Users.Add(solratoUser);

        public void Save() => Saves++;

        public SolratoUser GetSolratoUserByIdWithNoTracking(Guid userId) => Users.FirstOrDefault(u => u.UserId == userId);

        public SolratoUser GetSolratoUsersByName(string identityName) => Users.FirstOrDefault(u => u.IdentityName == identityName);

        public bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients() => IsDevelopmentDatabase;

        public IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType)
        {
            // Only this read checks Fails, so a failing run breaks at the first allowed-version
            // lookup.
            if (Fails)
            {
                throw new InvalidOperationException("The database cannot be read.");
            }

            // ToList hands back a new list, so later additions to Allowed do not disturb a caller
            // that is still enumerating.
            return Allowed.Where(a => a.ClientType == clientType).ToList();
        }

        /// <summary>
        /// The exclusive client is recorded, but Allowed is left unchanged, so no rows are actually
        /// disabled.
        /// </summary>
        public void DisableAllowedClientsForExclusiveClient(AllowedClientVersion exclusiveClient, ClientType clientType) => ExclusiveClients.Add(exclusiveClient);

        /// <summary>
        /// A test that reaches a rollback fails with NotSupportedException.
        /// </summary>
        public void RollbackAllowedClient(AllowedClientVersion client, ClientType clientType) => throw new NotSupportedException();

        public AllowedClientVersion AddAllowedClient(int major, int minor, int revision, ClientType clientType)
        {
            var client = new AllowedClientVersion { Id = Guid.NewGuid(), Major = major, Minor = minor, Revision = revision, ClientType = clientType };
            // Added separates new rows from seeded ones, and Allowed lets later reads see them.
            Added.Add(client);
            Allowed.Add(client);
            return client;
        }

        /// <summary>
        /// Only the event type is kept.
        /// </summary>
        public void CreateAndAddUserActionHistory(Guid userId, ActionHistoryUserEventType eventType, string identityName, ClientType clientType, string machineName) => UserEvents.Add(eventType);

        public void Dispose()
        {
        }
    }
}
