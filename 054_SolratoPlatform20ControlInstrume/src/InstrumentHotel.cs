using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Hotel;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Exposes the sample hotel's state from the handler. It is subscribed to the handler for its
    /// whole lifetime, and the handler event is never unhooked.
    /// </summary>
    public class InstrumentHotel : IHotel
    {
        private readonly SampleHotelHandler _hotelHandler;
        private readonly IUiEventRelay _useRelay;

        /// <summary>
        /// Raised when the sample hotel's state has changed.
        /// </summary>
        public event EventHandler<SampleHotelStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentHotel"/> class.
        /// </summary>
        /// <param name="hotelHandler"></param>
        /// <param name="useRelay"></param>
        internal InstrumentHotel(SampleHotelHandler hotelHandler, IUiEventRelay useRelay)
        {
            _hotelHandler = hotelHandler;
            _useRelay = useRelay;
            _hotelHandler.HotelStateChanged += HotelHandlerOnHotelStateChanged;
        }

        private void HotelHandlerOnHotelStateChanged(object sender, SampleHotelStateChangedEventArgs e)
        {
            // The shelf states are stored before the event is raised, so handlers see the new
            // RunShelfStates.
            RunShelfStates = e.RunShelfStates;
            // If there is no relay, the state is still updated but StateChanged is never raised.
            _useRelay?.RaiseEvent(StateChanged, e);
        }

        /// <summary>
        /// Gets a value indicating whether an [extended] 96 tray, 8K sample hotel is installed on the instrument
        /// </summary>
        /// <value></value>
        public bool LargeHotel
        {
            get
            {
                return _hotelHandler.UseLarge8KHotel;
            }
        }

        /// <summary>
        /// Gets Tray On Shelf.
        /// </summary>
        /// <value></value>
        public IHotelShelves TrayOnShelf
        {
            get
            {
                return _hotelHandler.TrayOnShelf;
            }
        }

        /// <summary>
        /// Gets Max Trays
        /// </summary>
        /// <value></value>
        public int MaxTrays
        {
            get
            {
                // Follows TrayOnShelf, so this throws if the handler has no shelves object.
                return _hotelHandler.TrayOnShelf.MaxShelf;
            }
        }

        /// <summary>
        /// Gets a model for the loaded sample tray.
        /// </summary>
        /// <value>
        /// If no tray is loaded, an empty model is returned.
        /// </value>
        public LoadedAutosamplerTray LoadedTray
        {
            get
            {
                return _hotelHandler.LoadedTray;
            }
        }

        /// <summary>
        /// Gets a value indicating whether hotel door is locked.
        /// </summary>
        /// <value></value>
        public bool DoorLocked
        {
            get
            {
                return _hotelHandler.DoorLocked;
            }
        }

        /// <summary>
        /// Gets a value indicating whether hotel door is open.
        /// </summary>
        /// <value></value>
        public bool DoorOpen
        {
            get
            {
                return _hotelHandler.DoorOpen;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the instrument sample compartment light is on.
        /// </summary>
        /// <value>
        /// <c>true</c> if the instrument sample compartment light is on; otherwise, <c>false</c>.
        /// </value>
        public bool IsSampleCompartmentLightOn
        {
            get
            {
                return _hotelHandler.IsSampleCompartmentLightOn;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an instrument hotel light is on.
        /// </summary>
        /// <value>
        /// <c>true</c> if an instrument hotel light is on; otherwise, <c>false</c>.
        /// </value>
        public bool IsHotelLightOn
        {
            get
            {
                return _hotelHandler.IsHotelLightOn;
            }
        }

        /// <summary>
        /// Gets the shelf states.
        /// </summary>
        /// <value>The run shelf states..</value>
        public IReadOnlyList<HotelShelfRunState> RunShelfStates { get; private set; }
    }        
}
