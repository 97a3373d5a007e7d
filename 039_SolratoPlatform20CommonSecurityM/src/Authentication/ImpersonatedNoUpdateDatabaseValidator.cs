/*
 * Reads the database schema version through an impersonation-capable service built from the raw
 * connection string, then checks the client version against it in read-only mode. The no-update
 * inner validator and the always-false exclusive confirmation together keep the ClientsAllowed
 * tables unchanged.
 */
using System.Configuration;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     Validates a database with impersonation without supporting updating the ClientsAllowed tables.
/// </summary>
public sealed class ImpersonatedNoUpdateDatabaseValidator : IDatabaseValidator
{
    public VersionNumber ValidateAndGetDatabaseVersion(ConnectionStringSettings connectionStringSettings,
        ClientVersion clientVersion)
    {
        var serviceContext = SecurityManagementService.CreateSupportingImpersonation(connectionStringSettings.ConnectionString);
        var dbVersion = serviceContext.CurrentDbVersion;
        // The returned version keeps only Major, Minor and Revision.
        var databaseVersion = new VersionNumber(dbVersion.Major, dbVersion.Minor, dbVersion.Revision);

        var validator = new DatabaseClientVersionValidator(
            new ClientVersionVsDbVersionValidatorWithNoUpdate(serviceContext),
            ConstantExclusiveClientUpdate.AlwaysFalse);
        // A mismatch throws instead of returning a status; TestDatabaseConnection turns that
        // exception into a message.
        validator.ValidateClientVersionVersusCurrentDbSchemaVersion(clientVersion);

        return databaseVersion;
    }
}
