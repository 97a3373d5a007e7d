/*
 * Shows one hotel tray as exactly two plates, for rack slots 0 and 1, each placed at a
 * RackPosition made from this tray's index and that slot. PositionsUpdated compares each slot's
 * rack file name with its plate's type. A changed file rebuilds that plate and replaces the Plates
 * list, while an unchanged one is redrawn in place. Plate-name refreshes pass straight to both
 * plates.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

    public class TrayViewModel : PropertyChangedNotifier
    {
        private readonly int _trayIndex;
        private readonly PositioningTray _tray;
        private readonly IPositionSelector _selector;
        private readonly MultiNeedle _needles;
        private readonly PositioningSettings _positioningSettings;

        public List<PlateViewModel> Plates { get; private set; }

        public int TrayIndex => _trayIndex;

        /// <summary>
        /// True only when neither rack holds a booked vial.
        /// </summary>
        public bool IsEmpty => !(_tray[0].ContainsAnyBookedVials() || _tray[1].ContainsAnyBookedVials());

        public TrayViewModel(int trayIndex, 
            PositioningTray tray, 
            IPositionSelector selector,
            MultiNeedle needles,
            PositioningSettings positioningSettings)
        {
            _trayIndex = trayIndex;
            _tray = tray;
            _selector = selector;
            _needles = needles ?? throw new ArgumentNullException(nameof(needles));
            _positioningSettings = positioningSettings ?? throw new ArgumentNullException(nameof(positioningSettings));

            Plates = new List<PlateViewModel>
            {
                new PlateViewModel(_tray[0], new RackPosition(_trayIndex, 0),_selector, needles, _positioningSettings),
                new PlateViewModel(_tray[1], new RackPosition(_trayIndex, 1),_selector, needles, _positioningSettings)
            };
        }

        public void PositionsUpdated()
        {
            // A changed file name means the slot now holds a different rack file, so the plate is
            // rebuilt rather than updated.
            if (_tray[0].FileNameWithoutExtension != Plates[0].PlateType)
            {
                // A new list is assigned before notifying, instead of swapping one element in
                // place; the other slot's plate object is carried over unchanged.
                Plates = new List<PlateViewModel>
                {
                    new PlateViewModel(_tray[0], new RackPosition(_trayIndex, 0), _selector, _needles, _positioningSettings),
                    Plates[1]
                };
                RaisePropertyChanged(() => Plates);
            }
            else
            {
                Plates[0].Update();
            }

            // Runs after slot 0 may already have replaced Plates, so Plates[0] here is the current
            // plate for slot 0.
            if (_tray[1].FileNameWithoutExtension != Plates[1].PlateType)
            {
                Plates = new List<PlateViewModel>
                {
                    Plates[0],
                    new PlateViewModel(_tray[1], new RackPosition(_trayIndex, 1), _selector, _needles, _positioningSettings)
                };
                RaisePropertyChanged(() => Plates);
            }
            else
            {
                Plates[1].Update();
            }
        }

        public void PlateNamesUpdated()
        {
            foreach (var plate in Plates)
            {
                plate.PlateNamesUpdated();
            }
        }
    }
}
