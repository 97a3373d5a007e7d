/*
 * Starts a user session for the current Windows principal. It resolves the account, verifies or
 * creates the matching application user, records a login event, and keeps the resulting session
 * user until disposal records the logout. Account lookup tries the domain first and falls back to
 * the local machine when the domain server is unreachable. Login failures become logon exceptions
 * for access denied, network errors and connection failures.
 */
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Windows;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity.Core;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class SolratoUserSession : IUserSession
    {
        /// <summary>
        /// Makes sure the logout event is written and the logger disposed only on the first Dispose
        /// call.
        /// </summary>
        private AtomicFlag IsDisposed { get; } = new AtomicFlag(false);

        public SolratoUserSession(IActionHistoryUserEventLogger actionHistoryUserEventLogger,
                                  IWindowsPrincipalWrapper principalWrapper,
                                  IUserHandler userHandler,
                                  ClientType clientType,
                                  IEnumerable<string> roles)
        {
            ActionHistoryUserEventLogger = actionHistoryUserEventLogger;
            PrincipalWrapper = principalWrapper ?? throw new ArgumentNullException(nameof(principalWrapper));
            UserHandler = userHandler ?? throw new ArgumentNullException(nameof(userHandler));
            ClientType = clientType;

            // A missing principal or identity gives an empty name. A name without a domain is
            // given the environment's user domain before logon.
            var fullUsername = new WindowsUsername(principalWrapper.CurrentPrincipal?.Identity?.Name ?? "");
            var logonUser = LogOnUser(fullUsername.HasDefinedDomain ? fullUsername : fullUsername.WithDomain(Environment.UserDomainName));

            // The roles come from the caller, while the name, full name and user id come from the
            // logged-on user.
            User = new SessionUser(logonUser.Name, logonUser.FullName, roles, logonUser.UserId);
        }

        public IActionHistoryUserEventLogger ActionHistoryUserEventLogger { get; }

        private IWindowsPrincipalWrapper PrincipalWrapper { get; }

        private IUserHandler UserHandler { get; }

        private ClientType ClientType { get; }

        public SessionUser User { get; set; }

        /// <summary>
        /// Returns null without contacting any directory when the thread principal, its identity or
        /// the username is null.
        /// </summary>
        private Authentication.IUser LogOnUser(WindowsUsername fullUsername)
        {
            Authentication.IUser user = null;
            var username = fullUsername.Username;
            // Puts the wrapper's principal on the thread before the checks, so later code on this
            // thread sees the same principal.
            Thread.CurrentPrincipal = PrincipalWrapper.CurrentPrincipal;
            if (Thread.CurrentPrincipal != null
                && Thread.CurrentPrincipal.Identity != null
                && username != null)
            {
                PrincipalContext domainContext = null;

                try
                {
                    domainContext = GetOnlineOrOfflinePrincipalContext(fullUsername);

                    if (domainContext != null)
                    {
                        // Whichever context was obtained, domain or machine, the user must be
                        // verified through it; a null result counts as access not allowed.
                        user = UserHandler.VerifyUser(domainContext, fullUsername.DomainAndUsername);
                        if (user == null) { throw Exceptions.SecurityManagementDatabaseLogOnException.CreateAccessNotAllowedException(null); }
                    }
                    else
                    {
                        // Machine user
                        if (!PrincipalWrapper.WindowsIdentityCurrentUserName.Equals(fullUsername.Username == String.Empty ? "" : fullUsername.DomainAndUsername)) { throw Exceptions.SecurityManagementDatabaseLogOnException.CreateNetworkErrorException(); }
                        // A null context means neither directory could be reached. The user is
                        // then accepted only if the Windows identity name equals the
                        // domain-qualified name, or is empty when the username is empty, and is
                        // then fetched or created under that name.
                        user = UserHandler.GetOrCreateUser(fullUsername.DomainAndUsername, fullUsername.DomainAndUsername);
                    }

                    // The login event is written on both paths, once the user is known.
                    ActionHistoryUserEventLogger.AddUserLoginEvent(user.UserId, user.Name, ClientType, Environment.MachineName);
                }
                catch (CompositionException ce)
                {
                    // Composition failures are reported as access not allowed and entity failures
                    // as connection failures; other exceptions pass through unchanged.
                    throw Exceptions.SecurityManagementDatabaseLogOnException.CreateAccessNotAllowedException(ce);
                }
                catch (EntityException ee)
                {
                    throw Exceptions.SecurityManagementDatabaseLogOnException.CreateConnectionFailedException(ee);
                }
                finally
                {
                    // The context is disposed on every path, failures included.
                    domainContext?.Dispose();
                }
            }
            return user;
        }

        /// <summary>
        /// Returns a domain context, or a machine context when the domain server is down, or null
        /// when that fallback also fails with a COM error. A COM error from the domain attempt
        /// itself is not caught here.
        /// </summary>
        private PrincipalContext GetOnlineOrOfflinePrincipalContext(WindowsUsername username)
        {
            try
            {
                return PrincipalWrapper.CreatePrincipalContext(ContextType.Domain, username.Domain);
            }
            catch (PrincipalServerDownException)
            {
                try
                {
                    // User wants to access with its Machine/Local account? 
                    return PrincipalWrapper.CreatePrincipalContext(ContextType.Machine, username.Domain);
                }
                catch (COMException) //Catches the scenario that an user name in different domain is used and - as a result - the PC is not connected to a VPN
                {
                    return null;
                }
            }
        }

        public void Dispose()
        {
            if (IsDisposed.TrySet() == false)
            {
                return;
            }
            // The logout uses whatever User holds when the session is disposed, since the property
            // can be reassigned.
            ActionHistoryUserEventLogger?.AddUserLogoutEvent(User.UserId, User.Username, ClientType, Environment.MachineName);
            ActionHistoryUserEventLogger?.Dispose();
        }
    }
}
