using System;
using System.Configuration;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     A system that test connection strings for SQL connections.
/// </summary>
public sealed class DatabaseSubsystem : IDatabaseSubsystem
{
    private ICredentialsMap CredentialMap { get; }

    private IRoleProvider RoleProvider { get; }

    private IDatabaseValidator Validator { get; }

    public DatabaseSubsystem(
        ICredentialsMap credentialsMap,
        IRoleProvider roleProvider,
        IDatabaseValidator validator)
    {
        CredentialMap = credentialsMap ?? throw new ArgumentNullException(nameof(credentialsMap));
        RoleProvider = roleProvider ?? throw new ArgumentNullException(nameof(roleProvider));
        Validator = validator ?? throw new ArgumentNullException(nameof(validator));
    }

    /// <summary>
    ///     Create a <see cref="ConnectionStringSettings" /> instance from the settings and credentials pass to this method.
    /// </summary>
    /// <param name="settings">
    ///     The settings to create from.
    /// </param>
    /// <param name="credentials">The user name/password to use for connecting.</param>
    /// <returns>
    ///     A new instance of a <see cref="ConnectionStringSettings" /> class.
    /// </returns>
    public ConnectionStringSettings GetConnectionStringSettings(DatabaseConnectionSettings settings,
        UserCredentials credentials)
    {
        // Only SQL authentication maps credentials; with any other type the given credentials are
        // used as they are.
        if (settings.AuthenticationType == DatabaseAuthenticationType.SqlAuthentication)
        {
            credentials = CredentialMap.GetMapping(credentials);
        }

        var alteredSettings = settings.BuildConnectionStringSettingsWithCredentials(credentials);

        return alteredSettings;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "All exceptions are caught and returned as an AuthenticationResult.")]
    public AuthenticationResult AttemptAuthentication(DatabaseConnectionSettings settings, UserCredentials credentials)
    {
        // Built outside the try block, so an error from the credential mapping propagates instead
        // of becoming an AuthenticationResult.
        var test = GetConnectionStringSettings(settings, credentials);

        try
        {
            // The using statement closes the connection after the probe query on both success and
            // failure.
            using var conn = new SqlConnection(test.ConnectionString);

            conn.Open();
            // Running a query confirms the login can actually execute statements, not just open a
            // connection.
            var test2 = new SqlCommand("SELECT GETDATE()", conn);
            Console.WriteLine(test2.ExecuteReader().FieldCount);
        }
        catch (Exception ex)
        {
            // Any failure, including a login rejection, is returned instead of thrown.
            return new AuthenticationResult(ex);
        }

        return AuthenticationResult.Success;
    }

    /// <summary>
    ///     Try to connect to the database settings and credentials suggest.
    /// </summary>
    /// <param name="clientVersion">
    ///     The client this is connecting for.
    /// </param>
    /// <param name="settings">The database connection settings.</param>
    /// <param name="credentials">The user name/password to use for connecting.</param>
    /// <returns>
    ///     The result with relevant session information if the connection code was successful.
    /// </returns>
    public DatabaseAuthenticationResult TryConnectToDatabase(
        ClientVersion clientVersion,
        DatabaseConnectionSettings settings,
        UserCredentials credentials)
    {
        // Everything in the try block is wrapped in the result, so callers never receive an
        // exception from here.
        try
        {
            var result = AttemptAuthentication(settings, credentials);

            if (!result.IsSuccess)
            {
                return new DatabaseAuthenticationResult(result.Error);
            }

            // The settings are built a second time, so the credential mapping runs again for SQL
            // authentication.
            var connectionStrings = GetConnectionStringSettings(settings, credentials);
            var roles = RoleProvider.GetRoles(connectionStrings.ConnectionString).ToList();
            // Throws when the client and database versions do not match; the catch blocks turn
            // that into a failed result.
            var databaseVersion = Validator.ValidateAndGetDatabaseVersion(connectionStrings, clientVersion);
            var databaseSession = new DatabaseSessionInfo(databaseVersion, connectionStrings.ConnectionString,
                settings.Alias);
            // The display name is empty because only the login name is known at this point.
            var user = new SessionUser(credentials.UserName, "", roles);

            return new DatabaseAuthenticationResult(databaseSession, user);
        }
        catch (EntityCommandExecutionException comEx)
        {
            // The inner exception holds the provider's message, which is checked for the version
            // object names below.
            var databaseEx = comEx.InnerException;

            if (databaseEx == null)
            {
                return new DatabaseAuthenticationResult(comEx);
            }

            // An error naming these objects means the login may not read version data, so a
            // permission hint is shown in place of the raw message.
            if (databaseEx.Message.Contains("ALLOWEDCLIENTVERSION") || databaseEx.Message.Contains("DBVERSION"))
            {
                var message = "User does not have permission to validate Database Version and Software Version" +
                              Environment.NewLine +
                              " Please contact your database administrator." +
                              Environment.NewLine +
                              " Check that required Solrato database roles is correctly mapped for the used login.";

                return new DatabaseAuthenticationResult(new DatabaseException(message, databaseEx));
            }

            return new DatabaseAuthenticationResult(databaseEx);
        }
        catch (Exception exception)
        {
            return new DatabaseAuthenticationResult(exception);
        }
    }
}
