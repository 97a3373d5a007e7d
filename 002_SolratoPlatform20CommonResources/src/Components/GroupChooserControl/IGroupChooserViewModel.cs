/*
 * Exposes a source and a target item collection, each with a settable selection, plus display and
 * lock flags and add, delete and move-up/down commands.
 */
using System.Collections;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Components.GroupChooserControl
{
    public interface IGroupChooserViewModel
    {
        IEnumerable SourceRoots { get; }
        object SourceSelected { get; set; }

        IEnumerable TargetRoots { get; }
        object TargetSelected { get; set; }
        bool TargetAsList { get; }
        bool CanReorderTargets { get; }
        bool IsLocked { get; }
        bool IsLockable { get; }

        /// <summary>
        /// The commands are get-only, so each implementation decides when a command may run through
        /// its CanExecute.
        /// </summary>
        ICommand AddItemCommand { get; }
        ICommand DelItemCommand { get; }
        ICommand MoveItemUpCommand { get; }
        ICommand MoveItemDownCommand { get; }
    }
}
