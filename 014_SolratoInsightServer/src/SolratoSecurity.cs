/*
 * Checks a user's database roles and tests the license server and database for the Insight API. It
 * uses a connection string, a license server address and a client version that are fixed at
 * construction. GetRoles looks up roles while impersonating the given username and password,
 * converting the password to a secure string. TestConnection runs a fresh license test and a fresh
 * database test on each call.
 */
using System.Collections.Generic;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using System;
using Solrato.Platform20.Common.Extensions;

namespace Solrato.Insight.Server
{
    public sealed class SolratoSecurity : ISolratoSecurity
    {
        /// <summary>
        /// A null connection string or license address throws ArgumentNullException; the client
        /// version is stored as given.
        /// </summary>
        public SolratoSecurity(string connectionString, string licenseServerAddress, ClientVersion clientVersionModel)
        {
            ConnectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
            LicenseServerAddress = licenseServerAddress ?? throw new ArgumentNullException(nameof(licenseServerAddress));
            ClientVersionModel = clientVersionModel;
        }

        private string ConnectionString { get; }

        private string LicenseServerAddress { get; }

        private ClientVersion ClientVersionModel { get; }

        /// <summary>
        /// Get all the roles of the specified user for the given database
        /// </summary>
        public IEnumerable<string> GetRoles(string username, string password)
        {
            return new SolratoSystemTester().GetRolesImpersonated(ConnectionString, new UserCredentials(username, password.AsSecureString()));
        }

        /// <summary>
        /// Tests connection and verifies that the license server and database are compatible with this instance
        /// </summary>
        /// <returns>Returns true if the connection was tested successfully, false otherwise</returns>
        public Boolean TestConnection(ILogger logger)
        {
            // Both tests run even when the first fails, so one call logs license and database
            // problems together; the method returns true only when both results succeed.
            var licenseResult = new SolratoSystemTester().TestLicenseServerConnection(new LicenseConfiguration(LicenseServerAddress, new SolratoLicense[] { SolratoLicense.DataIntegration }));
            if (!licenseResult)
            {
                logger.Log("License Server Issue - " + licenseResult.ErrorMessage, LogLevel.Fatal);
            }

            var dbResult = SolratoSystemTester.TestDatabaseConnection(ConnectionString, ClientVersionModel);
            if (!dbResult)
            {
                logger.Log("Database Issue - " + dbResult.ErrorMessage, LogLevel.Fatal);
            }

            return licenseResult && dbResult;
        }
    }
}
