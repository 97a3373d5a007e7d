/*
 * Keeps one check-all flag over a shared list of channel view models. Setting the flag pushes the
 * same value into every channel's IsUsed, and the flag starts as true.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class CheckAllChannelViewModel : PropertyChangedNotifier
    {
        private List<UsedChannelViewModel> _channelUses;
        private bool _isChecked;
        
        public bool IsAllChecked
        {
            get => _isChecked;
            set {
                // Assigning the value it already holds returns early, so the channels are not
                // touched even if some of them were changed one by one.
                if (_isChecked == value) { return; }

                _isChecked = value;

                foreach (var channelViewModel in _channelUses)
                {
                    channelViewModel.IsUsed = value;
                }
            }
        }
        
        public CheckAllChannelViewModel(List<UsedChannelViewModel> channelUses)
        {
            _channelUses = channelUses;
            _isChecked = true;
        }
    }
}
