/*
 * Describes one entry of a command-type list: either a display name with its command, or a
 * separator built by CreateSeparator. Every instance starts enabled. Changing IsEnabled notifies
 * both IsEnabled and Tooltip, and Tooltip shows the disabled text only while the entry is
 * disabled.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public class CommandTypeViewModel : PropertyChangedNotifier
    {
        private readonly string _disabledTooltip;

        private bool _isEnabled;

        public string DisplayName { get; }

        public ICommand Command { get; }

        public bool IsSeparator { get; }
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
                // Tooltip is computed from IsEnabled, so it must be announced too or bound views
                // keep the old text.
                RaisePropertyChanged(() => Tooltip);
            }
        }

        public string Tooltip
        {
            get
            {
                return IsEnabled ? null : _disabledTooltip;
            }
        }

        public static CommandTypeViewModel CreateSeparator()
        {
            // A separator has an empty name and a null command, but it is still marked enabled.
            return new CommandTypeViewModel(string.Empty, true, null, true, null);
        }

        public CommandTypeViewModel(string displayName, ICommand command) : this(displayName, false, command, true, null)
        {
        }

        public CommandTypeViewModel(string displayName, ICommand command, string disabledTooltip) : this(displayName, false, command, true, disabledTooltip)
        {
        }

        private CommandTypeViewModel(string displayName, bool isSeparator, ICommand command, bool isEnabled, string disabledTooltip)
        {
            DisplayName = displayName;
            IsSeparator = isSeparator;
            Command = command;
            // This goes through the property. Because the field starts false and every caller
            // passes true, IsEnabled and Tooltip notifications fire here, before _disabledTooltip
            // is assigned.
            IsEnabled = isEnabled;
            _disabledTooltip = disabledTooltip;
        }
    }
}
