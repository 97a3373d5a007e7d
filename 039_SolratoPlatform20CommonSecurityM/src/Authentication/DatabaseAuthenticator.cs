/*
 * Checks that a database can be reached with the given credentials, then builds a security handler
 * from the user's membership claims. For SQL authentication, the credentials first pass through
 * the injected ICredentialsMap, so the login sent to the server can differ from the one supplied.
 * For Windows authentication they are used unchanged, and the connection string ignores them.
 * Authenticate runs AttemptAuthentication as a connection test and throws its captured error on
 * failure. It then maps the credentials again and builds the same connection string settings to
 * query claims.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public class DatabaseAuthenticator : IDatabaseAuthenticator
    {
        private ICredentialsMap CredentialMap { get; }

        public DatabaseAuthenticator(ICredentialsMap credentialsMap)
        {
            // Rejecting a null map here lets every later GetMapping call skip its own check.
            CredentialMap = credentialsMap ?? throw new ArgumentNullException(nameof(credentialsMap));
        }

        /// <summary>
        /// Can be used to pre-test the connection, errors with user authentication need to be verified with <see cref="MembershipClaimsProvider"/>
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are caught and returned as an AuthenticationResult.")]
        public AuthenticationResult AttemptAuthentication(DatabaseConnectionSettings settings, UserCredentials credentials)
        {
            if (settings.AuthenticationType == DatabaseAuthenticationType.SqlAuthentication)
            {
                credentials = CredentialMap.GetMapping(credentials);
            }
            // Exceptions from the mapping or from building the connection string settings, such as
            // invalid settings or empty SQL credentials, happen before the try block and reach the
            // caller directly. Only failures while opening or querying become a failed result.
            var css = settings.BuildConnectionStringSettingsWithCredentials(credentials);
            try
            {
                using (var connection = new SqlConnection(css.ConnectionString))
                {
                    // Opening the connection is what exercises the login; a trivial query then
                    // confirms that the session can run commands.
                    connection.Open();
                    var command = new SqlCommand("SELECT GETDATE()", connection);
                    Console.WriteLine(command.ExecuteReader().FieldCount);
                }
            }
            catch (Exception authenticationError)
            {
                return new AuthenticationResult(authenticationError);
            }

            return AuthenticationResult.Success;
        }

        /// <summary>
        /// Creates a <see cref="ISecurityHandler"/>, containing any error information. Throws an exception if it failed to authenticate.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public ISecurityHandler Authenticate(DatabaseConnectionSettings settings, UserCredentials credentials)
        {
            var preTestResult = AttemptAuthentication(settings, credentials);
            if (!preTestResult.IsSuccess)
            {
                // The caller gets the exception object caught during the test, with its original
                // type, for example a SqlException from the failed open.
                throw preTestResult.Error;
            }

            // The mapping must be repeated because AttemptAuthentication mapped only its own copy
            // of the struct parameter; credentials here are still the caller's values.
            if (settings.AuthenticationType == DatabaseAuthenticationType.SqlAuthentication)
            {
                credentials = CredentialMap.GetMapping(credentials);
            }
            var provider = new MembershipClaimsProvider();
            var connectionStringSettings = settings.BuildConnectionStringSettingsWithCredentials(credentials);
            // Claims are requested for the mapped user name. ToList materializes them before the
            // handler is created.
            var list = provider.GetMembershipClaims(connectionStringSettings, credentials.UserName).ToList();
            var securityHandler = SecurityHandler.CreateSecurityHandler(connectionStringSettings, list);
            return securityHandler;
        }
    }
}
