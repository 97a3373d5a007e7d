using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Models;

/// <summary>
///     A validator for verifying client versions against a database in an expected state <b>without</b> ClientsAllowed
///     updates.
/// </summary>
public sealed class ClientVersionVsDbVersionValidatorWithNoUpdate : IClientVersionVsDbVersionValidator
{
    /// <summary>
    /// Wraps the full validator but routes validation through its no-update path.
    /// </summary>
    public ClientVersionVsDbVersionValidatorWithNoUpdate(ISecurityManagementService service)
    {
        InnerValidator = new ClientVersionVsDbVersionValidator(service);
    }

    /// <summary>
    /// Every query method delegates to this wrapped instance without change.
    /// </summary>
    private ClientVersionVsDbVersionValidator InnerValidator { get; }

    /// <summary>
    ///     Return an enumerable with build numbers for the allowed client versions sorted in ascending order.
    /// </summary>
    /// <param name="clientType">The type of client to query allowed versions for.</param>
    /// <returns>An enumerable with build numbers for allowed client versions sorted in ascending order.</returns>
    public IEnumerable<VersionNumber> AllowedClientVersions(ClientType clientType)
    {
        // Read-only, so it is delegated unchanged; only validation differs from the wrapped
        // validator.
        return InnerValidator.AllowedClientVersions(clientType).Select(allowedClient => allowedClient.VersionNumber);
    }

    /// <summary>
    ///     Returns the version of the current database.
    /// </summary>
    /// <returns>The version of the current database.</returns>
    public VersionNumber CurrentDbVersion()
    {
        return InnerValidator.CurrentDbVersion().VersionNumber;
    }

    /// <summary>
    ///     Returns the newest allowed client version or <c>null</c>.
    /// </summary>
    /// <remarks>
    ///     Returns <c>null</c> if no version for <paramref name="clientType" /> is <c>allowed</c> on the current database.
    /// </remarks>
    /// <param name="clientType">The type of client to query newest version for.</param>
    /// <returns>The newest allowed client version or <c>null</c> if no version for <paramref name="clientType" /> is found.</returns>
    public VersionNumber? NewestAllowedClientVersion(ClientType clientType)
    {
        // Null means no allowed version exists for this client type on the current database.
        return InnerValidator.NewestAllowedClientVersion(clientType)?.VersionNumber;
    }

    /// <summary>
    ///     Evaluates the version number supplied with the context against the current database state, inserting this client in
    ///     allowed clients if this is the first client to connect after an update.
    /// </summary>
    /// <param name="clientVersion">
    ///     The complete model of what the client supply.
    /// </param>
    /// <param name="exclusiveClientVersionUpdateConfirmation">
    ///     A class implementing the <see cref="IExclusiveClientVersionUpdateConfirmation" />
    ///     interface responding if this request should result in an update of the allowed clients tables using
    ///     <see cref="ClientVersion.VersionNumber" /> client version and <see cref="ClientVersion.ExpectedDbVersion" /> db
    ///     version.
    /// </param>
    /// <returns>
    ///     The result of the validation.
    /// </returns>
    public ClientVersionVsDbVersionValidationResult ValidateClientVersion(ClientVersion clientVersion,
        IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation)
    {
        //We remove the request to update the ClientsAllowed tables
        return InnerValidator.ValidateClientVersionNoUpdateOfDatabase(clientVersion);
    }
}
