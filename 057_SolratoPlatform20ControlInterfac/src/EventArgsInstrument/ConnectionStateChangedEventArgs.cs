using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces.Defines;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for changing the instrument connection states.
    /// </summary>
    public class ConnectionStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// This list is created by every constructor, so it is never null. It is filled only by the
        /// constructor that takes initialization errors.
        /// </summary>
        private readonly List<IInitializationError> _initializationErrors;

        /// <summary>
        /// New State
        /// </summary>
        public ConnectionState State { get; }

        /// <summary>
        /// Address of the Instrument
        /// </summary>
        public InstrumentAddress InstrumentAddress { get; }

        /// <summary>
        /// Address of the Instrument as text (empty if no address is set)
        /// </summary>
        public string Address
        {
            get
            {
                // With no address set this yields an empty string, never null, so callers can show
                // it directly.
                return InstrumentAddress is null ? "" : InstrumentAddress.ToString();
            }
        }

        /// <summary>
        /// If reason, provided through protocol parser, is Blocked
        /// Can be use to indicate, if system is already connected to instrument.
        /// </summary>
        public bool IsConnectionBlocked { get; }

        /// <summary>
        /// Show, if instrument is in simulator mode.
        /// </summary>
        public bool IsSimulator { get; }

        /// <summary>
        /// ID of the Instrument
        /// </summary>
        public uint InstrumentId { get; }

        /// <summary>
        /// Type of the Instrument
        /// </summary>
        public string InstrumentType { get; }

        /// <summary>
        /// Flag to indicate whether the instrument has runtime errors or not.
        /// </summary>
        public bool HasInstrumentBootErrors { get; private set; }

        /// <summary>
        /// List of the instrument initialization errors.
        /// </summary>
        public ReadOnlyCollection<IInitializationError> InitializationErrors
        {
            get
            {
                // Each read wraps the internal list in a new read-only view, so subscribers cannot
                // add or remove errors. Cache the result if it is read in a loop.
                return new ReadOnlyCollection<IInitializationError>(_initializationErrors);
            }
        }

        /// <summary>
        /// Event argument for a connection change with instrument information
        /// </summary>
        /// <param name="connectionState">New connection State</param>
        /// <param name="isSimulator">Is instrument in simulator mode.</param>
        /// <param name="address">Address of the Instrument</param>
        /// <param name="instrumentId">The ID of the instrument connected.</param>
        /// <param name="instrumentType">Type of the instrument connected</param>
        /// <param name="hasBootErrors">Flag to indicate whether the instrument has runtime errors or not. </param>
        public ConnectionStateChangedEventArgs(ConnectionState connectionState, bool isSimulator, InstrumentAddress address, uint instrumentId, string instrumentType, bool hasBootErrors)
        {
            // This overload leaves IsConnectionBlocked false and the error list empty.
            State = connectionState;
            InstrumentId = instrumentId;
            InstrumentType = instrumentType;
            InstrumentAddress = address;
            IsSimulator = isSimulator;
            HasInstrumentBootErrors = hasBootErrors;
            _initializationErrors = new List<IInitializationError>();
        }

        /// <summary>
        /// Event argument for a connection change
        /// </summary>
        /// <param name="connectionState">New connection State</param>
        /// <param name="address">Address of the Instrument</param>
        /// <param name="isConnectionBlocked">indicate, if instrument is already connected to a client or user</param>
        public ConnectionStateChangedEventArgs(ConnectionState connectionState, InstrumentAddress address, bool isConnectionBlocked)
        {
            // With no instrument details, the ID is 0 and the type is an empty string; boot errors
            // stay false.
            State = connectionState;
            InstrumentId = 0;
            InstrumentType = "";
            InstrumentAddress = address;
            IsConnectionBlocked = isConnectionBlocked;
            IsSimulator = false;
            _initializationErrors = new List<IInitializationError>();
        }

        /// <summary>
        /// Event argument for a connection change with provide loading reports (to show or not to show)
        /// </summary>
        /// <param name="connectionState">New connection State</param>
        /// <param name="address">Address of the Instrument</param>
        /// <param name="hasBootErrors">Flag to indicate whether the instrument has runtime errors or not.</param>
        /// <param name="initializationErrors">List of initialization errors.</param>
        public ConnectionStateChangedEventArgs(ConnectionState connectionState, InstrumentAddress address, bool hasBootErrors, IEnumerable<IInitializationError> initializationErrors)
        {
            // Here IsConnectionBlocked stays false and the ID is 0.
            State = connectionState;
            InstrumentId = 0;
            InstrumentType = "";
            InstrumentAddress = address;
            IsSimulator = false;
            HasInstrumentBootErrors = hasBootErrors;
            _initializationErrors = new List<IInitializationError>();
            // A null error sequence leaves the list empty. Otherwise the errors are copied, so
            // later changes to the caller's sequence do not affect this event.
            if (initializationErrors != null)
                foreach (var error in initializationErrors)
                {
                    _initializationErrors.Add(error);
                }
        }
    }
}
