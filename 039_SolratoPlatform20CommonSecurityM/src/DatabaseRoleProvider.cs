/*
 * Reads the role memberships for a connection from the database, and turns two known failure
 * patterns of that lookup into version validation exceptions.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security.Principal;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class DatabaseRoleProvider : IRoleProvider
    {
        public IEnumerable<string> GetRoles(string connectionString)
        {
            try
            {
                return AssayManagerService.GetRoleMemberships(connectionString, "");

            }
            catch (Exception ex)
            {
                // Matching is on the message text. A message naming GET_ALL_ROLES_FOR_SID together
                // with @logon is reported as an outdated schema, and one naming it with EXECUTE as
                // missing role mappings. The @logon test runs first, so a message containing both
                // goes to the schema case.
                if (ex.Message.Contains("GET_ALL_ROLES_FOR_SID") && ex.Message.Contains("@logon"))
                {
                    throw SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException("The database schema version is probably older than expected. Make sure that the software client version is correct for the selected database. \n" + ex.Message);
                }
                else if (ex.Message.Contains("GET_ALL_ROLES_FOR_SID") && ex.Message.Contains("EXECUTE"))
                {
                    throw SecurityManagementVersionValidationException.CreateInvalidClientVersionNoUpgradeException("Check that required Solrato database roles is correctly mapped for the used login. \n" + ex.Message);
                }
                // Any other failure is rethrown unchanged, keeping its original stack trace.
                throw;
            }
        }
    }
}
