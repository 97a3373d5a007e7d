/*
 * Describes one menu entry in the action history: a title, a command that runs the given action,
 * and an enabled flag.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class ActionHistoryActionMenuItem
    {
        readonly string _disabledTooltip;
        public string Title { get; }
        public ICommand Command { get; }
        public bool IsEnabled { get; }

        /// <summary>
        /// Null while enabled, so the disabled tooltip only appears when the entry is disabled.
        /// </summary>
        public string ToolTip => IsEnabled ? null : _disabledTooltip;

        public ActionHistoryActionMenuItem(string title, Action action, bool isEnabled, string disabledTooltip)
        {
            _disabledTooltip = disabledTooltip;
            IsEnabled = isEnabled;
            Title = title;
            Command = new DelegateCommand(action);
        }
    }
}
