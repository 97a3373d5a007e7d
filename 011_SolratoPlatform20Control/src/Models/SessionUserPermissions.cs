using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;

namespace Solrato.Platform20.Control.Models
{
    /// <summary>
    /// Folder item permissions of the signed-in session user, by the same role rules as
    /// SecurityHandlerUserPermissions: each higher role includes the rights below it.
    /// </summary>
    internal sealed class SessionUserPermissions : IUserPermissions
    {
        public SessionUserPermissions(SessionUser user)
        {
            CanDeleteItems = user.HasRole("SolratoUsersCreateMoveRenameDelete");
            CanMoveAndRenameItems = CanDeleteItems || user.HasRole("SolratoUsersCreateMoveRename");
            CanCreateItems = CanMoveAndRenameItems || user.HasRole("SolratoUsersCreate");
        }

        public bool CanCreateItems { get; }

        public bool CanMoveAndRenameItems { get; }

        public bool CanDeleteItems { get; }
    }
}
