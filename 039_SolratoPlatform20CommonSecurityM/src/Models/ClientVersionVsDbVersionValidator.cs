/*
 * Decides whether a client version may use the database by comparing the database version the
 * client expects with the current one, and by checking the list of allowed versions for its client
 * type, all read through ISecurityManagementService. ValidateClientVersion can also register a
 * newer client as allowed and, for an exclusive client, disable older ones after a confirmation;
 * ValidateClientVersionNoUpdateOfDatabase only reads. Every list query goes to the service again
 * rather than using a cached copy. Outcomes, including exceptions, are returned as
 * ClientVersionVsDbVersionValidationResult values instead of being thrown.
 */
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class ClientVersionVsDbVersionValidator : IClientVersionVsDbVersionValidator
    {
        private readonly ISecurityManagementService _securityManagementService;

        public ClientVersionVsDbVersionValidator(ISecurityManagementService securityManagementService)
        {
            _securityManagementService = securityManagementService;
        }

        /// <summary>
        /// Maps the stored DbVersion to a DbVersionModel. It is read afresh by each check, so one
        /// validation may read it more than once.
        /// </summary>
        public DbVersionModel CurrentDbVersion()
        {
            DbVersion currentDbVersionFromDb = _securityManagementService.CurrentDbVersion;
            return new DbVersionModel(currentDbVersionFromDb.Major, currentDbVersionFromDb.Minor, currentDbVersionFromDb.Revision);
        }

        /// <summary>
        /// Copies each stored entry's major, minor and revision into a new model in a new list; an
        /// empty store gives an empty list.
        /// </summary>
        public IEnumerable<AllowedClientVersionModel> AllowedClientVersions(ClientType clientType)
        {
            IEnumerable<AllowedClientVersion> allowedClientVersionsFromDb = _securityManagementService.AllowedClientVersions(clientType);

            var allowedClients = new List<AllowedClientVersionModel>();
            foreach (var allowedClientFromDb in allowedClientVersionsFromDb)
            {
                allowedClients.Add(new AllowedClientVersionModel(allowedClientFromDb.Major, allowedClientFromDb.Minor, allowedClientFromDb.Revision));
            }

            return allowedClients;
        }

        /// <summary>
        /// Finds the maximum by a linear scan using VersionNumber's greater-than operator. It
        /// returns null when no versions exist and keeps the first one seen when versions are
        /// equal; for example 1.2.0, 1.4.0, 1.3.0 gives 1.4.0.
        /// </summary>
        public AllowedClientVersionModel NewestAllowedClientVersion(ClientType clientType)
        {
            AllowedClientVersionModel newestAllowedClientVersion = null;

            foreach (var allowedClientVersion in AllowedClientVersions(clientType))
            {
                if (newestAllowedClientVersion == null)
                {
                    newestAllowedClientVersion = allowedClientVersion;
                }
                else if (allowedClientVersion.VersionNumber > newestAllowedClientVersion.VersionNumber)
                {
                    newestAllowedClientVersion = allowedClientVersion;
                }
            }

            return newestAllowedClientVersion;
        }

        /// <summary>
        /// When the database version matches, a client newer than every allowed version is
        /// registered, while an older or equal one must already be listed. When the database
        /// version does not match, only an already listed client passes. Any exception becomes
        /// Error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are caught and returned as an ClientVersionVsDbVersionValidationResult.")]
        public ClientVersionVsDbVersionValidationResult ValidateClientVersion(ClientVersionModel clientVersion, ClientType clientType, IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation)
        {
            try
            {
                if (IsExpectedDbVersion(clientVersion.ExpectedDbVersion))
                {
                    if (IsNewClient(clientVersion.VersionNumber, clientType))
                    {
                        // Confirmation and disabling of older clients apply only to exclusive
                        // clients, and never on a database that the service reports as a
                        // development database.
                        var needsExclusiveClientUserConfirmation = !IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients && clientVersion.IsExclusiveClient;

                        // The checks short-circuit, so the confirmation dialog is shown only when
                        // allowed versions already exist; the very first client of a type is added
                        // without asking.
                        if (needsExclusiveClientUserConfirmation && !AllowedClientTableIsEmpty(clientType) && !exclusiveClientVersionUpdateConfirmation.IsConfirmedExclusiveClientVersionUpdate(clientType))
                        {
                            return ClientVersionVsDbVersionValidationResult.UserDeniedExclusiveClientUpdate;
                        }

                        // Reached when no confirmation was needed or the user confirmed. The same
                        // flag is passed on, so on a development database the version is added
                        // without disabling the others.
                        AddAllowedClient(clientVersion.VersionNumber, needsExclusiveClientUserConfirmation, clientType);

                        return ClientVersionVsDbVersionValidationResult.Valid;
                    }

                    // A client that is not newer than the newest allowed version must match a
                    // listed version exactly. With 1.2.0 and 1.3.0 allowed, client 1.3.0 is Valid
                    // and 1.2.5 is Denied.
                    return IsAllowedClient(clientVersion.VersionNumber, clientType) ? ClientVersionVsDbVersionValidationResult.Valid : ClientVersionVsDbVersionValidationResult.Denied;
                }

                // The database version differs from the one the client expects, but an explicitly
                // allowed client is still accepted and nothing is changed.
                if (IsAllowedClient(clientVersion.VersionNumber, clientType))
                {
                    return ClientVersionVsDbVersionValidationResult.Valid;
                }

                // A current database newer than the expected one gives ClientOutdatedDbOutdated,
                // for example 5.1.0 against an expected 5.0.0; otherwise the result is
                // ClientOutdatedDbCorrect.
                return CurrentDbVersion().VersionNumber > clientVersion.ExpectedDbVersion.VersionNumber
                    ? ClientVersionVsDbVersionValidationResult.ClientOutdatedDbOutdated
                    : ClientVersionVsDbVersionValidationResult.ClientOutdatedDbCorrect;
            }
            catch (Exception)
            {
                return ClientVersionVsDbVersionValidationResult.Error;
            }
        }

        /// <summary>
        /// Explicit interface member that returns only the VersionNumber of the current database
        /// version.
        /// </summary>
        VersionNumber IClientVersionVsDbVersionValidator.CurrentDbVersion()
        {
            return CurrentDbVersion().VersionNumber;
        }

        /// <summary>
        /// Converts the ClientVersion to a model and validates it against the client type it
        /// carries.
        /// </summary>
        public ClientVersionVsDbVersionValidationResult ValidateClientVersion(ClientVersion clientVersion, IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation)
        {
            return ValidateClientVersion(ToClientVersionModel(clientVersion), clientVersion.ClientType, exclusiveClientVersionUpdateConfirmation);
        }

        /// <summary>
        /// As <see cref="ValidateClientVersion(ClientVersion, IExclusiveClientVersionUpdateConfirmation)"/>, but a client
        /// version not yet allowed is refused instead of being added to the allowed clients.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are caught and returned as an ClientVersionVsDbVersionValidationResult.")]
        public ClientVersionVsDbVersionValidationResult ValidateClientVersionNoUpdateOfDatabase(ClientVersion clientVersion)
        {
            // The allowed list is checked before the database version, so a listed client is Valid
            // even when the database differs. An unlisted client whose expected database version
            // matches gets ClientNotValidVersion.
            try
            {
                var clientVersionModel = ToClientVersionModel(clientVersion);
                if (IsAllowedClient(clientVersionModel.VersionNumber, clientVersion.ClientType))
                {
                    return ClientVersionVsDbVersionValidationResult.Valid;
                }

                if (IsExpectedDbVersion(clientVersionModel.ExpectedDbVersion))
                {
                    return ClientVersionVsDbVersionValidationResult.ClientNotValidVersion;
                }

                return CurrentDbVersion().VersionNumber > clientVersionModel.ExpectedDbVersion.VersionNumber
                    ? ClientVersionVsDbVersionValidationResult.ClientOutdatedDbOutdated
                    : ClientVersionVsDbVersionValidationResult.ClientOutdatedDbCorrect;
            }
            catch (Exception)
            {
                return ClientVersionVsDbVersionValidationResult.Error;
            }
        }

        private static ClientVersionModel ToClientVersionModel(ClientVersion clientVersion)
        {
            var expected = clientVersion.ExpectedDbVersion;
            // The build number is kept in VersionNumberWithBuild, while the expected database
            // version is copied as major, minor and revision only.
            return new ClientVersionModel(clientVersion.VersionNumberWithBuild, new DbVersionModel(expected.Major, expected.Minor, expected.Revision), clientVersion.IsExclusiveClient);
        }

        private bool IsExpectedDbVersion(DbVersionModel expectedDbVersion)
        {
            return expectedDbVersion.Equals(CurrentDbVersion());
        }

        /// <summary>
        /// Returns true when no allowed versions exist for the type or the client is strictly newer
        /// than the newest one; an equal version is not new.
        /// </summary>
        private bool IsNewClient(VersionNumber clientVersionNumber, ClientType clientType)
        {
            VersionNumber newestAllowedClientNumber = NewestAllowedClientVersion(clientType)?.VersionNumber;

            if (newestAllowedClientNumber == null)
            {
                return true;
            }

            return clientVersionNumber > newestAllowedClientNumber;
        }

        private bool IsAllowedClient(VersionNumber clientVersionNumber, ClientType clientType)
        {
            // Uses an exact match on VersionNumber.Equals, so build numbers play no part.
            return AllowedClientVersions(clientType).Any(allowedClient => allowedClient.VersionNumber.Equals(clientVersionNumber));
        }

        private bool AllowedClientTableIsEmpty(ClientType clientType)
        {
            // Queries the service directly, without mapping the entries to models.
            return !_securityManagementService.AllowedClientVersions(clientType).Any();
        }

        private void AddAllowedClient(VersionNumber versionNumber, bool isExclusive, ClientType clientType)
        {
            var applicationVersion = _securityManagementService.AddAllowedClient(versionNumber.Major, versionNumber.Minor, versionNumber.Revision, clientType);

            // For an exclusive client the new entry is saved first and its returned record is then
            // passed to DisableAllowedClientsForExclusiveClient, and the final Save stores that
            // change. A non-exclusive client gets a single Save.
            if (isExclusive)
            {
                _securityManagementService.Save();
                _securityManagementService.DisableAllowedClientsForExclusiveClient(applicationVersion, clientType);
            }

            _securityManagementService.Save();
        }

        /// <summary>
        /// Re-evaluated through the service on every read.
        /// </summary>
        private bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients
        {
            get { return _securityManagementService.IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients(); }
        }
    }
}
