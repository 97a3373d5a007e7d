/*
 * Describes an editable comment on a command: its text, editing and enable toggles, lock state and
 * maximum text length.
 */
namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public interface ICommandCommentViewModel
    {
        string Comment { get; set; }
        bool IsEditingComment { get; set; }
        bool IsEditCommentEnabled { get; set; }
        bool IsLocked { get; }
        bool IsLockable { get; }
        int MaxTextFieldLength { get; }
    }
}
