using Solrato.Platform20.Control.Interfaces.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the sample hotel, tray positions, tray present and door state changed event.
    /// </summary>
    public class SampleHotelStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current Tray, that has been loaded from hotel and is on the Xyz.
        /// </summary>
        public HotelShelves TrayOnShelf { get; }

        /// <summary>
        /// Current door locked state.
        /// </summary>
        public bool DoorLocked { get; private set; }

        /// <summary>
        /// Current door open states.
        /// </summary>
        public bool DoorOpen { get; private set; }

        /// <summary>
        /// Current sample compartment light state
        /// </summary>
        public bool IsSampleCompartmentLightOn { get; private set; }

        /// <summary>
        /// Current hotel light state
        /// </summary>
        public bool IsHotelLightOn { get; private set; }

        /// <summary>
        /// Description of the loaded tray (bottom barcode, position of column 12 on the tray, buffer tray type)
        /// </summary>
        public LoadedAutosamplerTray LoadedAutosamplerTray { get; private set; }

        /// <summary>
        /// Current hotel shelf states connected with current Protocol (Run) and/or Prime
        /// </summary>
        public IReadOnlyList<HotelShelfRunState> RunShelfStates { get; }

        /// <summary>
        /// Event argument for a sample hotel, tray positions, tray present and door state change
        /// </summary>
        /// <param name="trayOnShelves">Current Tray, that has been loaded from hotel and is on the Xyz</param>
        /// <param name="doorLocked">Current door locked state</param>
        /// <param name="doorOpen">Current door opened state</param>
        /// <param name="isSampleCompartmentLightOn">Current sample compartment light state</param>
        /// <param name="isHotelLightOn">Current hotel light state</param>
        /// <param name="loadedAutosamplerTray">Description of the loaded tray</param>
        /// <param name="runShelfStates">Current hotel shelf states connected with current Protocol (Run) and/or Prime</param>
        public SampleHotelStateChangedEventArgs(HotelShelves trayOnShelves, bool doorLocked, bool doorOpen, bool isSampleCompartmentLightOn, bool isHotelLightOn, LoadedAutosamplerTray loadedAutosamplerTray, IEnumerable<HotelShelfRunState> runShelfStates)
        {
            // The shelves are cloned so that later changes made by the publisher do not alter what
            // subscribers see. A null argument throws here.
            TrayOnShelf = (HotelShelves)trayOnShelves.Clone();
            DoorLocked = doorLocked;
            DoorOpen = doorOpen;
            IsSampleCompartmentLightOn = isSampleCompartmentLightOn;
            IsHotelLightOn = isHotelLightOn;
            LoadedAutosamplerTray = loadedAutosamplerTray;
            // Each shelf state is copied into a new object. A null input gives a null list, not an
            // empty one, so handlers must check for null.
            RunShelfStates = runShelfStates?.Select(s => new HotelShelfRunState(s.ShelfNumber, s.Status)).ToList();
        }
    }
}
