/*
 * Declares what a command tile exposes to the flow-path views: name view model, selection and
 * layout values, error and warning state, comment and lock state, flow-path indicators, remove and
 * copy commands, and run progress.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public interface ITieCommand
    {
        IReadOnlyParameterViewModel NameViewModel {get;}
        string TypeName { get; }
        bool IsSelected { get; set; }
        int RowSpan { get; set; }
        string CornerRadius { get; set; }
        int Opacity { get; set; }
        bool HasErrors { get; }
        void TriggerHasErrorUpdate();
        bool HasWarningsOnly { get; }
        string ErrorInformation { get; }
        ICommandCommentViewModel CommandCommentViewModel { get; }
        bool IsLocked { get; }
        bool IsLockable { get; }
        /// <summary>
        /// TieCommand.IsValidDropTarget allows a drop only when both the dragged command and the
        /// target command have this set.
        /// </summary>
        bool IsMovable { get; set; }
        List<CommandFlowPathIndicatorViewModel> CommandFlowPathIndicatorViewModels { get; }
        ICommand RemoveCommand { get; }
        ICommand CopyCommand { get; }
        bool IsRemoveAvailable { get; set; }
        bool IsCopyAvailable { get; set; }
        void RefreshCommandName();
        /// <summary>
        /// FlowPathViewModel.RefreshCommands calls this on every command before it announces
        /// Commands.
        /// </summary>
        void RefreshFlowPaths();
        string State { get; set; }
        bool IsStarted { get; set; }
        double Progress { get; set; }
    }
}
