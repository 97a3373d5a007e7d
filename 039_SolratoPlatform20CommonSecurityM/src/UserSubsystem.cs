/*
 * Starts a user session for a client type and role list, turning any exception thrown while the
 * session is built into an error result instead of letting it propagate. The three collaborators
 * passed at construction are handed unchanged to every new SolratoUserSession.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement;

/// <summary>
///     Implements user process.
/// </summary>
public sealed class UserSubsystem : IUserSubsystem
{
    public UserSubsystem(
        IActionHistoryUserEventLogger actionHistoryUserEventLogger,
        IWindowsPrincipalWrapper principalWrapper,
        IUserHandler handler)
    {
        this.ActionHistoryUserEventLogger = actionHistoryUserEventLogger;
        PrincipalWrapper = principalWrapper ?? throw new ArgumentNullException(nameof(principalWrapper));
        Handler = handler ?? throw new ArgumentNullException(nameof(handler));
    }

    public IActionHistoryUserEventLogger ActionHistoryUserEventLogger { get; }

    private IWindowsPrincipalWrapper PrincipalWrapper { get; }

    private IUserHandler Handler { get; }

    public ErrorsAndResult<IUserSession> TryStartUserSession(ClientType clientType,
        IEnumerable<string> roles)
    {
        try
        {
            // On success the session converts implicitly to an ErrorsAndResult with no errors.
            return new SolratoUserSession(this.ActionHistoryUserEventLogger, PrincipalWrapper, Handler, clientType,
                roles);
        }
        catch (Exception ex)
        {
            // Failure yields a single error built from the exception and a null result, so callers
            // must check errors before using the session.
            return new ErrorBuilder()
                .AddError(ex)
                .Build<IUserSession>(null);
        }
    }
}
