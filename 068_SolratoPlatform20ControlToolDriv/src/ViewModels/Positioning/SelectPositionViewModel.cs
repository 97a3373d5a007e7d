/*
 * Backs the position-selection popup of a table row. IsOpen shows or hides it, and Trays holds the
 * list given by the row, not a copy.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    public class SelectPositionViewModel : PropertyChangedNotifier
    {
        private bool _isOpen = false;

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // Raises the change on every set, even when the value is unchanged.
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public List<TrayViewModel> Trays { get; set; }

        public SelectPositionViewModel(List<TrayViewModel> trays)
        {
            Trays = trays;
        }
    }
}
