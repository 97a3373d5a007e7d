/*
 * Provides a selectable version/status row for the history list. Turning it on calls the owner's
 * action, so the owner can switch the displayed version.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;

namespace Solrato.Platform20.Common.GxP.ViewModels.VersionHistory
{
    public class HistoryVersionSelectionViewModel : PropertyChangedNotifier
    {
        private readonly Action _selectAction;

        public string VersionText { get; }

        public string StatusText { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The flag is stored and announced before the action runs. Only a true value
                // triggers the action, and clearing the flag just notifies.
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);

                if (IsSelected)
                    _selectAction();
            }
        }

        private bool _isSelected;


        public HistoryVersionSelectionViewModel(string versionText, string statusText, Action selectAction)
        {
            _selectAction = selectAction;
            VersionText = versionText;
            StatusText = statusText;
        }
    }
}
