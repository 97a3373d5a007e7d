/*
 * Defines a read-only name/content row for the version history view and the optional action it can
 * carry. A DetailAction wraps a plain delegate in a command together with its text and tooltip,
 * and DetailItem copies those three into its own properties.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Windows.Input;

namespace Solrato.Platform20.Common.GxP.ViewModels.VersionHistory
{
    public class DetailItem : PropertyChangedNotifier
    {
        public string Name { get; }

        public string Content { get; }

        public string OpenText { get; }

        public ICommand OpenCommand { get; }

        public string OpenTooltip { get; }

        /// <summary>
        /// The view can use this to hide the open control. It is false whenever no action was
        /// given, because all three action properties then stay null.
        /// </summary>
        public bool HaveOpenCommand => OpenCommand != null;

        public DetailItem(string name, string content) : this(name, content, null)
        {
        }

        public DetailItem(string name, string content, DetailAction openAction)
        {
            Name = name;
            Content = content;
            if (openAction != null)
            {
                OpenCommand = openAction.Command;
                OpenText = openAction.Text;
                OpenTooltip = openAction.Tooltip;
            }
        }
    }

    public class DetailAction
    {
        public ICommand Command { get; }

        public string Text { get; }

        public string Tooltip { get; }

        public DetailAction(System.Action action, string text, string tooltip)
        {
            Command = new DelegateCommand(action);
            Text = text;
            Tooltip = tooltip;
        }
    }
}
