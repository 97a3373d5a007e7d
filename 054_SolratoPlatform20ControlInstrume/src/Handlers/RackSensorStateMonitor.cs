/*
 * Decides whether the ReagA rack sensors on the hotel's two tray positions can be tracked, and
 * answers which rack-loading activity a position needs. It starts with a keeper that ignores
 * sensor reports. The first Ready after the startup query checks whether trays are removable and
 * whether the rack id sensors are missing. Only when neither holds does it swap in a real keeper
 * and start continuous shelf status. The shelf key handlers always write to whichever keeper is
 * current. After Go, every key update invokes the status callback.
 */
using System;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.MethodRun.Instrument;

using Solrato.Platform20.Common.Logging;
using IInstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentKeyValueMonitor;
 

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class RackSensorStateMonitor : IRackSensorStateMonitor
    {
        #region props
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Position 1 is the upper shelf and 2 the lower, matching the key handlers, and the
        /// activity tables are indexed by position minus one. For example, a required rack ReagB1
        /// at position 2 with DetectedReagA gives LoadTray2ReagB. A required rack reagA1, matched
        /// case-insensitively, at position 1 with NoReagA gives LoadTray1ReagA.
        /// </summary>
        public HotelTrayPendingUserActivities GetPendingChangeRackUserActivities(int trayPosition, string requiredReagentRackName)
        {
            if (!IsEnabled) return HotelTrayPendingUserActivities.None;

            // When enabled, a position other than 1 or 2 makes the keeper throw
            // ArgumentOutOfRangeException.
            var rackSensorState = _rackSensorStatesImplementation.GetReagASensorState(trayPosition);
            // With no sensor reading or no required rack name, no activity is requested.
            if(rackSensorState==ReagASensState.None || string.IsNullOrWhiteSpace(requiredReagentRackName)) return HotelTrayPendingUserActivities.None;

            if (!requiredReagentRackName.StartsWith("ReagA", StringComparison.OrdinalIgnoreCase))
            {
                // Everything but ReagA racks shall look for empty rack
                if (rackSensorState == ReagASensState.DetectedReagA)
                {
                    // A non-ReagA requirement while a ReagA rack is detected maps to the ReagB
                    // load activity for this position.
                    return _loadReagBUserActivities[trayPosition - 1];
                }
                return HotelTrayPendingUserActivities.None;
            }
            // Must be ReagA rack, look for ReagA rack (if already not in tray)
            if (requiredReagentRackName.StartsWith("ReagA", StringComparison.OrdinalIgnoreCase) && rackSensorState == ReagASensState.NoReagA)
            {
                return _loadReagAUserActivities[trayPosition - 1];
            }
            return HotelTrayPendingUserActivities.None;
        }
        #endregion

        #region private members
        
        /// <summary>
        /// Defaults to true, so monitoring stays disabled unless the instrument reports that trays
        /// are not removable.
        /// </summary>
        private bool _hasRemovableTray = true;

        private static HotelTrayPendingUserActivities[] _loadReagAUserActivities =
            new[]
                {
                    HotelTrayPendingUserActivities.LoadTray1ReagA,
                    HotelTrayPendingUserActivities.LoadTray2ReagA
                };

        private static HotelTrayPendingUserActivities[] _loadReagBUserActivities =
            new[]
                {
                    HotelTrayPendingUserActivities.LoadTray1ReagB,
                    HotelTrayPendingUserActivities.LoadTray2ReagB
                };


        #endregion
        #region constructor
        /// <summary>
        /// Takes ownership of the monitor, which Dispose disposes. The callback may be null.
        /// </summary>
        public RackSensorStateMonitor(IInstrumentKeyValueMonitor monitor, Action statusUpdatedCallback)
        {
            _logger = LogManager.GetLogger<RackSensorStateMonitor>(this);
            _instrumentMonitor = monitor;
            _statusUpdatedCallback = statusUpdatedCallback;
            // Sensor reports that arrive before monitoring is enabled are discarded by this
            // disabled keeper.
            _rackSensorStatesImplementation = new DisabledRackSensorStateKeeper();

            _instrumentMonitor.Ready += _instrumentMonitor_Ready_Initialization;

            _instrumentMonitor.AddKeyHandler("HotelHasRemovableTray",
                                             s => _hasRemovableTray = InstrumentHelper.ConvertInstrumentStringToBoolean(s));
            _instrumentMonitor.AddKeyHandler("[Pos]ReagentRackIdSensorsMissing",
                                            s => _rackIdSensorMissing = InstrumentHelper.ConvertInstrumentStringToBoolean(s));

            // If we have not any removable trays, we will enable reagent tray position monitoring
            _instrumentMonitor.AddKeyHandler("TrayReagAOnUpperShelf",
                s => _rackSensorStatesImplementation.SetReagADetected(1, InstrumentHelper.ConvertInstrumentStringToBoolean(s)));
            _instrumentMonitor.AddKeyHandler("TrayReagAOnLowerShelf",
                s => _rackSensorStatesImplementation.SetReagADetected(2, InstrumentHelper.ConvertInstrumentStringToBoolean(s)));
            

            // This startup query supplies the two values that the one-shot Ready handler inspects.
            _instrumentMonitor.StartWhenOnline("Status -i HotelHasRemovableTray\nConfig [Pos]ReagentRackIdSensorsMissing");
        }

        private void DisableMonitoring()
        {
            _rackSensorStatesImplementation = new DisabledRackSensorStateKeeper();
            IsEnabled = false;
        }

        /// <summary>
        /// Unsubscribes itself, so only the first Ready decides between disabled and enabled
        /// monitoring. Later Ready events reach _instrumentMonitor_Ready only if monitoring was set
        /// up.
        /// </summary>
        private void _instrumentMonitor_Ready_Initialization(object sender, ReadyEventArgs e)
        {
            _instrumentMonitor.Ready -= _instrumentMonitor_Ready_Initialization;
            if (_hasRemovableTray)
            {
                _logger.Info("Trays are removable, disable rack sensor state monitoring");
                DisableMonitoring(); 
                return; 
            }
            if (_rackIdSensorMissing)
            {
                _logger.Info("Reagen rack id sensors missing accoring to [Pos]ReagentRackIdSensorsMissing, disable rack sensor state monitoring");
                DisableMonitoring(); 
                return;
            }
            
            SetupMonitoring();
        }

        /// <summary>
        /// Replaces the keeper before subscribing and starting, so the shelf key handlers from the
        /// constructor now store real states. The command reads "status -d1 -i -g
        /// TrayReagAOnUpperShelf TrayReagAOnLowerShelf".
        /// </summary>
        private void SetupMonitoring()
        {
            _rackSensorStatesImplementation = new RackSensorStateKeeper();
            IsEnabled = true;
            _initialUpdateDone = false;
            _instrumentMonitor.Ready += _instrumentMonitor_Ready;
            _instrumentMonitor.GoReceived += _instrumentMonitor_GoReceived;
            _instrumentMonitor.KeyValueUpdate += _instrumentMonitor_KeyValueUpdate;
            var loadTray = "status -d1 -i -g " + string.Join(" ", new[] {"TrayReagAOnUpperShelf", "TrayReagAOnLowerShelf"});
            _instrumentMonitor.Start(loadTray);
        }

        /// <summary>
        /// Updates are ignored until Go has been received. After that, every update invokes the
        /// callback if one was given.
        /// </summary>
        private void _instrumentMonitor_KeyValueUpdate(object sender, KeyValueUpdateEventArgs e)
        {
            if (!_initialUpdateDone)
            {
                return;
            }
            if (_statusUpdatedCallback != null) _statusUpdatedCallback();
        }

        private void _instrumentMonitor_GoReceived(object sender, EventArgs e)
        {
            _initialUpdateDone = true; // We skip KeyValueUpdates before InitialReadDone actions, since these updates did not happen while connected
        }

        /// <summary>
        /// Updates stay suppressed until the next Go. Aborts and lost connections are silent, and
        /// only error exits are logged.
        /// </summary>
        private void _instrumentMonitor_Ready(object sender, ReadyEventArgs e)
        {
            _initialUpdateDone = false;   // New whole series of updates
            if (e.ExitCode.IsAborted || e.ExitCode.IsConnectionLost)
                return;
            // If monitor was stopped with errors, report that
            if (e.ExitCode.IsError)
                _logger.Error("Rack sensor monitoring failed: "+e.ExitCode);
        }
        #endregion

        #region implementation of rack sensor state

        private IRackSensorStates _rackSensorStatesImplementation;
        private readonly IInstrumentKeyValueMonitor _instrumentMonitor;
        private readonly Action _statusUpdatedCallback;
        private bool _rackIdSensorMissing;

        private bool _initialUpdateDone;

        private readonly ILogger _logger;
        #endregion
        #region implementation of IDisposable

        /// <summary>
        /// Detaches the handlers attached by SetupMonitoring, then disposes the monitor.
        /// </summary>
        public void Dispose()
        {
            if (_instrumentMonitor != null)
            {
                _instrumentMonitor.Ready -= _instrumentMonitor_Ready;
                _instrumentMonitor.GoReceived -= _instrumentMonitor_GoReceived;
                _instrumentMonitor.KeyValueUpdate -= _instrumentMonitor_KeyValueUpdate;
            }
            if (_instrumentMonitor != null) _instrumentMonitor.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Holds one state per tray position in a two-element array. Positions outside 1 and 2 throw
    /// ArgumentOutOfRangeException on both set and get.
    /// </summary>
    internal class RackSensorStateKeeper : IRackSensorStates
    {
        #region fields

        private ReagASensState[] _reagARackSensors = new ReagASensState[2];
        #endregion

        #region IRackSensorStates implementation

        public bool IsEnabled { get; set; }

        public void SetReagADetected(int trayPosition, bool reagADetected)
        {
            if (trayPosition != 1 && trayPosition != 2)
                throw new ArgumentOutOfRangeException("trayPosition", string.Format("Invalid trayPosition argument: {0}", trayPosition));
            // A true report stores DetectedReagA and a false one NoReagA, overwriting the previous
            // state.
            _reagARackSensors[trayPosition - 1] = reagADetected ? ReagASensState.DetectedReagA : ReagASensState.NoReagA;
        }

        public ReagASensState GetReagASensorState(int trayPosition)
        {
            if (trayPosition != 1 && trayPosition != 2)
                throw new ArgumentOutOfRangeException("trayPosition", string.Format("Invalid trayPosition argument: {0}", trayPosition));
            return _reagARackSensors[trayPosition - 1];
        }
        #endregion
    }

    /// <summary>
    /// Ignores every report and always answers None, which makes GetPendingChangeRackUserActivities
    /// return None.
    /// </summary>
    internal class DisabledRackSensorStateKeeper : IRackSensorStates
    {
        #region implementation of IRackSensorStates

        public bool IsEnabled { get { return false; } }

        public void SetReagADetected(int trayPosition, bool reagADetected)
        {
        }

        public ReagASensState GetReagASensorState(int trayPosition)
        {
            return ReagASensState.None;
        }

        #endregion
    }
}
