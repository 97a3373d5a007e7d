/*
 * Supplies a fixed list of role names, given directly or read from the claims emulator's
 * configured values, whatever connection string is asked about.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class ConstantRolesProvider : IRoleProvider
    {
        public ConstantRolesProvider(IEnumerable<string> roles)
        {
            // Copies the roles at construction, so later changes to the source sequence are not
            // seen; a null sequence throws.
            var roleList = roles?.ToList()
                         ?? throw new ArgumentNullException(nameof(roles));

            Roles = roleList;
        }

        private IEnumerable<string> Roles { get; }

        public IEnumerable<string> GetRoles(string connectionString)
        {
            return Roles;
        }

        public static ConstantRolesProvider FromClaimsEmulatorFile()
        {
            var emulator = new ClaimsEmulator();
            return new ConstantRolesProvider(emulator.ConfigKeyValues);
        }
    }
}
