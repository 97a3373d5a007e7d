/*
 * Holds the display state of one flow-path marker for a command. The well color is fixed, the
 * opacity is derived from that color, and the selected flag raises PropertyChanged only when its
 * value actually changes.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public class CommandFlowPathIndicatorViewModel : PropertyChangedNotifier
    {
        private bool _isFlowPathSelected;

        public WellColor CommandColor { get; }

        public double Opacity
        {
            get
            {
                // Capture color gives 0.8 and every other color gives 0.65. The color is
                // immutable, so this value never changes and needs no notification.
                return this.CommandColor == WellColor.CaptureWellColor ? 0.8 : 0.65;
            }
        }

        public bool IsFlowPathSelected
        {
            get
            {
                return _isFlowPathSelected;
            }

            set
            {
                if (_isFlowPathSelected == value)
                {
                    return;
                }

                _isFlowPathSelected = value;
                RaisePropertyChanged(() => IsFlowPathSelected);
            }
        }

        public CommandFlowPathIndicatorViewModel(WellColor commandColor, bool isFlowPathSelected)
        {
            CommandColor = commandColor;
            // Writes the field directly, so the initial value raises no PropertyChanged event.
            _isFlowPathSelected = isFlowPathSelected;
        }
    }
}
