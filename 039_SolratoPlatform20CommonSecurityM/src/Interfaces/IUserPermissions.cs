/*
 * Three read-only flags for creating, moving or renaming, and deleting items.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Interfaces
{
    public interface IUserPermissions
    {
        bool CanCreateItems { get; }

        bool CanMoveAndRenameItems { get; }

        bool CanDeleteItems { get; }
    }
}
