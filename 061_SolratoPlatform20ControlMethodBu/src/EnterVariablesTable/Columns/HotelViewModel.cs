/*
 * Builds the hotel picker. HotelViewModel wraps each hotel tray in a TrayViewModel numbered by its
 * place in the list, and hands itself to each tray as the position selector. A click on any plate
 * therefore comes back here and is forwarded to SelectorDelegate. Position and plate-name
 * refreshes fan out from the hotel to every tray. SelectPositionViewModel holds the tray currently
 * shown and whether its popup is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

    public class SelectPositionViewModel : PropertyChangedNotifier
    {
        private TrayViewModel _tray;
        private bool _isOpen;

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // Setting IsOpen directly refreshes the tray's plate names but raises no change
                // notification; only the Tray setter notifies.
                _isOpen = value;
                _tray?.PlateNamesUpdated();
            }
        }

        public TrayViewModel Tray
        {
            get => _tray;
            set
            {
                _tray = value;
                _tray?.PlateNamesUpdated();

                // Assigning a tray opens the selector, and assigning null closes it.
                _isOpen = _tray != null;

                RaisePropertyChanged(() => Tray);
                RaisePropertyChanged(() => IsOpen);
            }
        }
    }

    public class HotelViewModel : PropertyChangedNotifier, IPositionSelector
    {
        private readonly Hotel _hotel;
        
        public List<TrayViewModel> Trays { get; }

        public IPositionSelector SelectorDelegate { get; set; }

        public HotelViewModel(Hotel hotel, MultiNeedle needles, PositioningSettings positioningSettings)
        {
            _hotel = hotel ?? throw new ArgumentNullException(nameof(hotel));
            Trays = hotel.Trays.Select((t, i) => new TrayViewModel(i, t, this, needles, positioningSettings)).ToList();
        }

        public string PlateName(InjectPosition solutionPosition) => _hotel.PlateName(solutionPosition);

        public void PositionsUpdated()
        {
            foreach (var tray in Trays)
            {
                tray.PositionsUpdated();
            }
        }

        public void PlateNamesUpdated()
        {
            foreach (var tray in Trays)
            {
                tray.PlateNamesUpdated();
            }
        }

        public void SelectPosition(InjectPosition position)
        {
            // With no delegate set, the selection is dropped.
            SelectorDelegate?.SelectPosition(position);
        }
    }
}
