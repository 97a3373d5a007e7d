using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Debuging;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     Class responsible for trying out settings for Solrato assuming some parts.
/// </summary>
/// <remarks>Shared by both the login screen and the setup program.</remarks>
public sealed class SolratoSystemTester
{
    private readonly IRoleProvider _roleProvider;
    private readonly Func<string, ILicenseSource> _licenseSource;

    public SolratoSystemTester()
        : this(LicenseSubsystem.CreateLicenseServerSource)
    {
    }

    public SolratoSystemTester(Func<string, ILicenseSource> licenseSource)
    {
        // Debug builds read roles from an emulator file instead of querying the database.
        _roleProvider = SolratoDebug.IsDebugBuild
            ? ConstantRolesProvider.FromClaimsEmulatorFile()
            : new DatabaseRoleProvider();
        _licenseSource = licenseSource ?? throw new ArgumentNullException(nameof(licenseSource));
    }

    /// <summary>
    ///     Try to connect to a license server to see if connection succeed.
    /// </summary>
    /// <param name="configuration">The license configuration.</param>
    /// <returns>
    ///     The result code of this test.
    /// </returns>
    public ReturnStatus TestLicenseServerConnection(LicenseConfiguration configuration)
    {
        // A new subsystem is created for each test, so it holds no state between tests.
        var subsystem = new LicenseSubsystem(_licenseSource);
        var result = subsystem.TestConnectionAndLicenseAvailability(configuration);

        return result.IsSuccessful
            ? ReturnStatus.Success
            : new ReturnStatus(result.CreateErrorMessage(configuration.LicenseServer));
    }

    /// <summary>
    ///     Try to connect to Windows with the provided user name and password.
    /// </summary>
    /// <param name="credentials">The user name/password to use for connecting.</param>
    /// <returns>A value indicating if the logon was successful.</returns>
    public ReturnStatus TestUserLogon(UserCredentials credentials)
    {
        if (!credentials.IsPossiblyValid)
        {
            return new ReturnStatus("User or password not sat correctly");
        }

        var domain = credentials.UserName.Contains('\\')
            ? credentials.UserName.Substring(0, credentials.UserName.IndexOf('\\'))
            : Environment.UserDomainName;

        // IndexOf returns -1 when there is no backslash, so +1 gives 0 and the whole name is used.
        // For example, "DOM\bob" gives "bob".
        var user = credentials.UserName.Substring(credentials.UserName.IndexOf('\\') + 1);

        if (!WindowsImpersonation.AuthenticateUser(domain, user, credentials.Password,
                new NativeFunctionsWrapper()))
        {
            return new ReturnStatus("User or password not valid.");
        }

        return ReturnStatus.Success;
    }

    /// <summary>
    ///     Try to connect to the database with the provided connection string.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="clientVersion">The client this is connecting for.</param>
    /// <param name="credentials">The user name/password to use for connecting.</param>
    /// <returns>
    ///     True if the connection is successful.
    /// </returns>
    public ReturnStatus TestDatabaseConnectionImpersonated(string connectionString, UserCredentials credentials,
        ClientVersion clientVersion)
    {
        // The database check runs under the given Windows user, so integrated security sees that
        // user's identity.
        return WindowsImpersonation.RunImpersonated(() => TestDatabaseConnection(connectionString, clientVersion),
            credentials,
            new NativeFunctionsWrapper());
    }

    public static ReturnStatus TestDatabaseConnection(string connectionString,
        ClientVersion clientVersion)
    {
        // This validator never writes the ClientsAllowed tables, so testing a connection leaves
        // the database unchanged.
        var databaseValidator = new ImpersonatedNoUpdateDatabaseValidator();

        try
        {
            databaseValidator.ValidateAndGetDatabaseVersion(
                new System.Configuration.ConnectionStringSettings("Alias", connectionString),
                clientVersion);
            return ReturnStatus.Success;
        }
        catch (Exception ex)
        {
            // Only the message is kept; the exception type and stack trace are dropped.
            return new ReturnStatus(ex.Message);
        }
    }

    /// <summary>
    ///     Get the roles for a connection string using the provided credentials to gain access to the server.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="credentials">The user name/password to use for connecting.</param>
    /// <returns>
    /// Roles for the user in the same session the server was connected.
    /// </returns>
    public IEnumerable<string> GetRolesImpersonated(string connectionString, UserCredentials credentials)
    {
        // Invalid credentials mean no impersonation, and roles are read as the current process
        // user.
        return credentials == UserCredentials.InvalidCredentials
            ? GetRoles(connectionString)
            : WindowsImpersonation.RunImpersonated(() => GetRoles(connectionString), credentials,
                new NativeFunctionsWrapper());
    }

    public IEnumerable<string> GetRoles(string connectionString)
    {
        return _roleProvider.GetRoles(connectionString);
    }
}
