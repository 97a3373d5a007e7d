using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces.Defines;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Contains information about the most recent communication status change of the instrument
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        ConnectionState _connectionState;
        InstrumentAddress _instrumentAddress = null;
        bool _isSimulator;
        uint _instrumentId;
        string _instrumentType;
        List<Exception> _initializationErrors;
        /// <summary>
        /// Full constructor for a connection that identified the instrument; the error list starts
        /// empty.
        /// </summary>
        internal ConnectionStateChangedEventArgs(ConnectionState connectionState, bool isSimulator, InstrumentAddress address, uint instrumentId, 
            string instrumentType)
        {
            _connectionState = connectionState;
            _instrumentId = instrumentId;
            _instrumentType = instrumentType;
            _instrumentAddress = address;
            _isSimulator = isSimulator;
            _initializationErrors = new List<Exception>();
        }

        /// <summary>
        /// Used when instrument id and type are unknown: id 0, empty type, not a simulator.
        /// </summary>
        internal ConnectionStateChangedEventArgs(ConnectionState connectionState, InstrumentAddress address)
        {
            _connectionState = connectionState;
            _instrumentId = 0;
            _instrumentType = "";
            _instrumentAddress = address;
            _isSimulator = false;
            _initializationErrors = new List<Exception>();
        }

        /// <summary>
        /// Used by ILM when connection is established successfully
        /// </summary>
        /// <param name="connectionState"></param>
        /// <param name="address"></param>
        /// <param name="initializationErrors"></param>
        internal ConnectionStateChangedEventArgs(ConnectionState connectionState, InstrumentAddress address,  ConcurrentBag<Exception> initializationErrors)
        {
            _connectionState = connectionState;
            _instrumentId = 0;
            _instrumentType = "";
            _instrumentAddress = address;
            _isSimulator = false;
            _initializationErrors = new List<Exception>();
            // Copies the bag's current contents, so later additions to the bag do not appear here;
            // the bag's enumeration order is not guaranteed.
            foreach(Exception ex in initializationErrors)
            {
                _initializationErrors.Add(ex);
            }
            
        }

        /// <summary>
        /// The resulting connection state
        /// </summary>
        public ConnectionState State
        {
            get { return _connectionState; }
            internal set { _connectionState = value; }
        }

        /// <summary>
        /// The address used when attempting to connect. 
        /// </summary>
        public InstrumentAddress InstrumentAddress
        {
            get { return _instrumentAddress; }
        }
        /// <summary>
        /// The URI used when attempting to connect.
        /// </summary>
        public string Address
        {
            // Returns an empty string instead of null when no address was given.
            get { return _instrumentAddress == null ? "" : _instrumentAddress.PortNameOrIPAddress; }
        }

        /// <summary>
        /// True if simulator
        /// </summary>
        public bool IsSimulator
        {
            get { return _isSimulator; }
        }
        /// <summary>
        /// The instrument Id
        /// </summary>
        public uint InstrumentId
        {
            get { return _instrumentId; }
        }
        /// <summary>
        /// The Instrument type
        /// </summary>
        public string InstrumentType
        {
            get { return _instrumentType; }
        }

        /// <summary>
        /// A list of exceptions that occurred during initialization.
        /// </summary>
        public ReadOnlyCollection<Exception> InitializationErrors 
        {
            // Each read wraps the private list in a new read-only view; callers cannot change the
            // stored errors.
            get { return new ReadOnlyCollection<Exception>(_initializationErrors); }
        }
    }
}
