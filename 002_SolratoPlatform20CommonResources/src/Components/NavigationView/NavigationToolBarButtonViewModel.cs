/*
 * Describes a toolbar button in the navigation view, with its header, tooltip, automation id,
 * action type, command and service-button flag. Header, command, action type and automation id are
 * fixed at construction. Tooltip, visibility and the service flag notify bindings when they
 * change. A new button is visible.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.NavigationView
{
    public class NavigationToolBarButtonViewModel : PropertyChangedNotifier
    {
        private string _tooltip;
        private bool _isVisible;
        private bool _isServiceButton;

        /// <summary>
        /// Uses the header as the automation id and marks the button as not a service button, so a
        /// null header throws ArgumentNullException here.
        /// </summary>
        public NavigationToolBarButtonViewModel(string header,
                                                string tooltip,                                                                                             
                                                Level2NavigationActionButtonType type,                                                 
                                                ICommand command)
            :this(header, tooltip, header, type, command, false)            
        {
        }

        public NavigationToolBarButtonViewModel(string header,
                                                string tooltip,
                                                string automationId,
                                                Level2NavigationActionButtonType type,
                                                ICommand command,
                                                bool isServiceButton)
        {
            Header = header;
            // Tooltip, service flag and visibility are written to their fields, so construction
            // raises no change notifications.
            _tooltip = tooltip;
            AutomationId = automationId ?? throw new ArgumentNullException(nameof(automationId));
            Command = command;
            ActionType = type;
            _isServiceButton = isServiceButton;
            _isVisible = true;
        }

        public string Header { get; }
        public string AutomationId { get; }

        public ICommand Command { get; }

        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                // Strings equal under ordinal comparison skip the update; while the stored tooltip
                // is null every assignment, null included, raises a change.
                if (_tooltip != null && _tooltip.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }
                _tooltip = value;
                RaisePropertyChanged(() => Tooltip);
            }
        }

        public Level2NavigationActionButtonType ActionType { get; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value)
                {
                    return;
                }
                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        } 

        public bool IsServiceButton
        {
            get { return _isServiceButton; }
            set
            {
                if (_isServiceButton == value)
                {
                    return;
                }
                _isServiceButton = value;
                RaisePropertyChanged(() => IsServiceButton);
            }
        }

    }
}
