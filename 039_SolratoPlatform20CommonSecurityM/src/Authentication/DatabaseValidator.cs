using System;
using System.Configuration;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     Implements database validation using the connection string provided.
/// </summary>
public sealed class DatabaseValidator : IDatabaseValidator
{
    public DatabaseValidator(IExclusiveClientVersionUpdateConfirmation updateConfirmation)
    {
        UpdateConfirmation = updateConfirmation ?? throw new ArgumentNullException(nameof(updateConfirmation));
    }

    private IExclusiveClientVersionUpdateConfirmation UpdateConfirmation { get; }

    /// <summary>
    ///     Uses the connection string setting and the client version to determine if the database is allowed and returns the
    ///     database version.
    /// </summary>
    /// <param name="connectionStringSettings">The connection.</param>
    /// <param name="clientVersion">The client version to compare with.</param>
    /// <exception cref="AllowedClientVersionException"> Client version do not match.</exception>
    /// <exception cref="DatabaseException">= Database version do not match or another database error occurred.</exception>
    /// <returns>The database version.</returns>
    public VersionNumber ValidateAndGetDatabaseVersion(ConnectionStringSettings connectionStringSettings,
        ClientVersion clientVersion)
    {
        //This is a bit strange as the service object is disposed at the end of the using.
        //All other code then only uses the version number.
        var serviceContext = SecurityManagementService.Create(connectionStringSettings);
        // The service is disposed at the end of the method, so only the copied version number is
        // used after that.
        using var service = serviceContext;
        var dbVersion = serviceContext.CurrentDbVersion;
        var databaseVersion = new VersionNumber(dbVersion.Major, dbVersion.Minor, dbVersion.Revision);

        // With confirmation, the inner validator may update the ClientsAllowed tables for the
        // first client after an upgrade.
        var validator = new DatabaseClientVersionValidator(new ClientVersionVsDbVersionValidator(service),
            UpdateConfirmation);
        // Throws on a mismatch, so the version is returned only for a compatible client.
        validator.ValidateClientVersionVersusCurrentDbSchemaVersion(clientVersion);

        return databaseVersion;
    }
}
