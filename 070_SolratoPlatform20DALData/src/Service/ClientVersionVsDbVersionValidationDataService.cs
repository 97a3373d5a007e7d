/*
 * Reads database version records through the Entity Framework context to decide which client
 * versions may connect. The current version is the highest by major, minor and revision, loaded
 * with its allowed client list. Both the allowed-version query and the add method start from it,
 * so both need at least one version row.
 */
using System;
using System.Linq;
using System.Data.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class ClientVersionVsDbVersionValidationDataService : IClientVersionVsDbVersionValidationDataService
    {
        private readonly DatabaseContext _context;
        public ClientVersionVsDbVersionValidationDataService(DatabaseContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Queried again on every read. Example: of 2.0.9 and 2.1.0, 2.1.0 is returned; with no
        /// rows the result is null.
        /// </summary>
        public DbVersion CurrentDbVersion
        {
            get
            {
                return _context.DbVersions
                    .OrderByDescending(v => v.Major)
                    .ThenByDescending(v => v.Minor)
                    .ThenByDescending(v => v.Revision)
                    .Include(x => x.AllowedClientVersions)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// A -1.-1.-1 row marks a development database. It sorts below versions with non-negative
        /// numbers, so it is current only when it is the sole row.
        /// </summary>
        public bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients()
        {
            return _context.DbVersions.Any(v => v.Major == -1 && v.Minor == -1 && v.Revision == -1);
        }

        /// <summary>
        /// Entries for this client type or for Default (all clients), excluding disabled ones. Throws if no database
        /// version exists, because currentDbVersion is then null.
        /// </summary>
        public IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType)
        {
            var currentDbVersion = CurrentDbVersion;

            return _context.AllowedClientVersions
                .Where(a =>
                    (a.DbVersionId.Equals(currentDbVersion.Id)) &&
                    (a.ClientType == clientType || a.ClientType == ClientType.Default) &&
                    (!a.IsDisabled));
        }

        public void AddAllowedClient(AllowedClientVersion allowedClientVersion)
        {
            // Adds to the tracked collection of the current version; nothing is saved here.
            CurrentDbVersion.AllowedClientVersions.Add(allowedClientVersion);
        }
    }
}
