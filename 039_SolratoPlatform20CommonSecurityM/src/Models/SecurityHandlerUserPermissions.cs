/*
 * Derives three item permissions from role membership in a nested hierarchy. The delete role
 * implies move and rename, and move and rename implies create.
 */
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class SecurityHandlerUserPermissions : IUserPermissions
    {
        public bool CanCreateItems { get; }

        public bool CanMoveAndRenameItems { get; }

        public bool CanDeleteItems { get; }

        public SecurityHandlerUserPermissions(ISecurityHandler securityHandler)
        {
            // Each flag is computed from the stronger one first. The || short-circuits, so once a
            // stronger role matches, the weaker roles are not queried.
            CanDeleteItems = securityHandler.IsUserInRole("SolratoUsersCreateMoveRenameDelete");

            CanMoveAndRenameItems = CanDeleteItems || securityHandler.IsUserInRole("SolratoUsersCreateMoveRename");

            CanCreateItems = CanMoveAndRenameItems || securityHandler.IsUserInRole("SolratoUsersCreate");
        }
    }
}
