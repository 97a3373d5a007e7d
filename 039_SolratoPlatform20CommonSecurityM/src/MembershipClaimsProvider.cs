/*
 * Returns a user's role names either from the database through
 * AssayManagerService.GetRoleMemberships or from the ClaimsEmulator config file. A flag fixed at
 * construction chooses the source, and the parameterless constructor selects the database. In
 * emulator mode the connection settings and user name are ignored.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.SqlClient;
    using DAL.Data.Service.AssayManagerService;

    public class MembershipClaimsProvider
    {
        private readonly bool _useClaimsEmulator;

        public MembershipClaimsProvider() :
            this(false)
        {
        }

        public MembershipClaimsProvider(bool useClaimsEmulator)
        {
            _useClaimsEmulator = useClaimsEmulator;
        }

        public IEnumerable<string> GetMembershipClaims(ConnectionStringSettings dbConnectionSettings, string userName)
        {
            if (!_useClaimsEmulator)
            {
                return GetMembershipClaimsPrivate(dbConnectionSettings, userName);
            }

            return GetMembershipClaimsFromEmulator();
        }

        private static IEnumerable<string> GetMembershipClaimsPrivate(ConnectionStringSettings dbConnectionSettings, string userName)
        {
            try
            {
                using (new AssayManagerService(dbConnectionSettings.ConnectionString))
                {
                    // A SqlException during this call is turned into an empty role list, so a
                    // failed database login gives no roles instead of an error.
                    return AssayManagerService.GetRoleMemberships(dbConnectionSettings.ConnectionString, userName);
                }
            }
            catch (SqlException) // User failed to authenticate against target database
            {
                return new List<string>();
            }
        }

        private static IEnumerable<string> GetMembershipClaimsFromEmulator()
        {
            // A new emulator is made per call, but its role cache is static, so the file is read
            // only once per process.
            var claimsEmulator = new ClaimsEmulator();
            return claimsEmulator.ConfigKeyValues;
        }
    }
}
