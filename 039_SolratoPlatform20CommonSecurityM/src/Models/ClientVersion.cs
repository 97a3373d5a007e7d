using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Models;

/// <summary>
///     A complete model on the client used in a check.
/// </summary>
public class ClientVersion
{
    /// <summary>
    ///     Initialize a new instance of the <see cref="ClientVersion" /> class.
    /// </summary>
    /// <param name="version">The version of the bundle the client is part of.</param>
    /// <param name="expectedDbVersionModel">The database version the client expects.</param>
    /// <param name="clientType">The type of client connecting.</param>
    /// <param name="isExclusiveClient">
    ///     If <c>true</c>, the client is the first client connecting with this version and should
    ///     update the ClientsAllowed tables if requested, if possible.
    /// </param>
    public ClientVersion(
        VersionNumberWithBuild version,
        VersionNumber expectedDbVersionModel,
        ClientType clientType,
        bool isExclusiveClient)
    {
        // Only stores the values and checks none of them, so null versions are accepted here.
        VersionNumberWithBuild = version;
        ExpectedDbVersion = expectedDbVersionModel;
        ClientType = clientType;
        IsExclusiveClient = isExclusiveClient;
    }

    /// <summary>
    ///     The version of the bundle the client is part of with a build number.
    /// </summary>
    public VersionNumberWithBuild VersionNumberWithBuild { get; }

    /// <summary>
    ///     The version of the bundle the client is part of.
    /// </summary>
    public VersionNumber VersionNumber => VersionNumberWithBuild;

    /// <summary>
    ///     The database version the client expects.
    /// </summary>
    public VersionNumber ExpectedDbVersion { get; }

    /// <summary>
    ///     The type of client.
    /// </summary>
    public ClientType ClientType { get; }

    /// <summary>
    ///     If <c>true</c>, the client is the first client connecting with this version and should
    ///     update the ClientsAllowed tables if requested, if possible.
    /// </summary>
    public bool IsExclusiveClient { get; }

    /// <summary>
    ///     Creates a <see cref="ClientVersion" /> based on this but using a different client.
    /// </summary>
    /// <param name="clientType">The new client type.</param>
    /// <returns>A new client version instance.</returns>
    public ClientVersion ForDifferentClientType(ClientType clientType)
    {
        // Keeps the version, the expected database version and the exclusive flag; only the client
        // type changes.
        return new ClientVersion(VersionNumberWithBuild, ExpectedDbVersion, clientType, IsExclusiveClient);
    }
}
