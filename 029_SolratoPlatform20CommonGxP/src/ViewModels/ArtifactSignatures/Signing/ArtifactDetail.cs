/*
 * Holds one read-only name/content row for the artifact signing screen. The row can also carry a
 * command, its label, an enabled flag and a tooltip, and the shorter constructors chain into the
 * full one.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Windows.Input;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class ArtifactDetail : PropertyChangedNotifier
    {
        public string Name { get; }

        public string Content { get; }

        public ICommand OpenAction { get;  }

        public string ActionText { get;  }

        public bool IsEnabled { get; }

        public string Tooltip { get; }

        /// <summary>
        /// A plain row has no command and empty action text, and through the next constructor it is
        /// enabled with a null tooltip.
        /// </summary>
        public ArtifactDetail(string name, string content)
            : this(name, content, null, "")
        { }

        public ArtifactDetail(string name, string content, ICommand openAction, string actionText)
            : this(name, content, openAction, actionText, true, null)
        { }

        public ArtifactDetail(string name, string content, ICommand openAction, string actionText, bool isEnabled, string tooltip)
        {
            Name = name;
            Content = content;
            OpenAction = openAction;
            ActionText = actionText;
            IsEnabled = isEnabled;
            Tooltip = tooltip;
        }
    }
}
