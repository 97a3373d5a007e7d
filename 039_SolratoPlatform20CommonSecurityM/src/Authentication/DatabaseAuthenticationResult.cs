using System;
using System.Runtime.ExceptionServices;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     Wrapper class for returning a database result giving either a success and details about this (e.g. session and user)
///     or the relevant exception was.
/// </summary>
public sealed class DatabaseAuthenticationResult
{
    /// <summary>
    /// Capturing keeps the original stack trace so a caller can rethrow the exception later.
    /// </summary>
    public DatabaseAuthenticationResult(Exception exception)
    {
        Exception = ExceptionDispatchInfo.Capture(exception);
    }

    /// <summary>
    /// DatabaseSession and User are set only on success; after a failure both are null.
    /// </summary>
    public DatabaseAuthenticationResult(DatabaseSessionInfo databaseSession, SessionUser user)
    {
        DatabaseSession = databaseSession ?? throw new ArgumentNullException(nameof(databaseSession));
        User = user ?? throw new ArgumentNullException(nameof(user));
    }

    public DatabaseSessionInfo DatabaseSession { get; }

    public SessionUser User { get; }

    public ExceptionDispatchInfo? Exception { get; }

    public bool IsSuccess => Exception == null;
}
