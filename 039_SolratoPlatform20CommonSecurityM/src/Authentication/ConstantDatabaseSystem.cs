/*
 * Answers database subsystem calls with two fixed results supplied at construction, whatever
 * settings, credentials or client version are passed in. Only connection-string building does real
 * work, and it delegates to the settings object.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     Implements a system always returning the same answers.
/// </summary>
public sealed class ConstantDatabaseSystem : IDatabaseSubsystem
{
    public ConstantDatabaseSystem(AuthenticationResult testResult, DatabaseAuthenticationResult result)
    {
        // Both results are required up front, so neither authentication method below can return
        // null.
        TestResult = testResult ?? throw new ArgumentNullException(nameof(testResult));
        Result = result ?? throw new ArgumentNullException(nameof(result));
    }

    private AuthenticationResult TestResult { get; }

    private DatabaseAuthenticationResult Result { get; }

    /// <summary>
    /// Ignores both arguments; every call returns the same instance given to the constructor.
    /// </summary>
    public AuthenticationResult AttemptAuthentication(DatabaseConnectionSettings settings,
        UserCredentials credentials)
    {
        return TestResult;
    }

    /// <inheritdoc />
    public DatabaseAuthenticationResult TryConnectToDatabase(ClientVersion clientVersion,
        DatabaseConnectionSettings settings, UserCredentials credentials)
    {
        return Result;
    }

    /// <inheritdoc />
    public System.Configuration.ConnectionStringSettings GetConnectionStringSettings(
        DatabaseConnectionSettings settings, UserCredentials credentials)
    {
        // Unlike DatabaseSubsystem, credentials go through without mapping, whatever the
        // authentication type.
        return settings.BuildConnectionStringSettingsWithCredentials(credentials);
    }
}
