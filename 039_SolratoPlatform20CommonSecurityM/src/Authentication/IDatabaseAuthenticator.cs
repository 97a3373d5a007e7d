/*
 * Two ways to sign credentials in to a database: AttemptAuthentication returns a result,
 * Authenticate returns a security handler.
 */
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public interface IDatabaseAuthenticator
    {
        AuthenticationResult AttemptAuthentication(DatabaseConnectionSettings settings, UserCredentials credentials);

        ISecurityHandler Authenticate(DatabaseConnectionSettings settings, UserCredentials credentials);
    }
}
