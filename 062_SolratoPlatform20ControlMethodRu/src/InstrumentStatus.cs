#region File description
// ------------------------------------------------------------------------
// <summary>
// All instrument status values are recorded in a dictionary. Values in this dictionary can be retrieved with specific getter methods,
// which take care of any conversion of the underlying string value to the desired type.
// </summary>
#endregion

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.EventArgs;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// An interface for exposing the currently known instrument status values for clients.
    /// </summary>
    public interface IInstrumentStatus
    {
        /// <summary>
        /// Fired whenever the value of a status is changed.
        /// </summary>
        event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Gets the current optics temperature, given in degrees celcius.
        /// </summary>
        float TempOptics { get; }

        /// <summary>
        /// Gets the current optics target temperature, given in degrees celcius.
        /// </summary>
        float TempOpticsTarget { get; }

        /// <summary>
        /// Gets the picomotor servo flag.
        /// </summary>
        bool IsTempOpticsStable { get; }

        /// <summary>
        /// Indicates whether a buffer selector is present and thus makes it possible to not use a reference flow cell.
        /// </summary>
        bool IsBufferSelectorAvailable { get; }

        /// <summary>
        /// For instruments equipped with a buffer selector this indicates which type of buffer
        /// that the buffer select is currently positionned to A, B or None.
        /// </summary>
        string BufferPosition { get; }

        /// <summary>
        /// Gets the current optics flow, given in ul/min.
        /// </summary>
        float Flow { get; }

        /// <summary>
        /// Gets the current flow cells in the flow path.
        /// </summary>
        string FlowPath { get; }

        /// <summary>
        /// Gets the current tray temperature, given in degrees celcius.
        /// </summary>
        float TempTray { get; }

        /// <summary>
        /// Gets the current tray temp target value, given in degrees celcius.
        /// </summary>
        float TempTrayTarget { get; }

        /// <summary>
        /// Gets a value indicating whether tray temp is stable.
        /// </summary>
        bool IsTempTrayStable { get; }

        /// <summary>
        /// Gets the current ambient temperature, given in degrees celcius.
        /// </summary>
        float TempAmbient { get; }

        /// <summary>
        /// Gets or sets the Hotel Shelf Count value.
        /// </summary>
        int HotelShelfCount { get; set; }
    }

    /// <summary>
    /// Takes care of keeping track of the current instrument status values as reported in the instrument log.
    /// </summary>
    internal class InstrumentStatusManager : IInstrumentStatus, IDisposable
    {
        #region private members

        private readonly ILogger _logger;

        /// <summary>
        /// The number of "Go" messages received since the last ResetInitialValues.
        /// </summary>
        private int _goCount;

        /// <summary>
        /// The collection of status items.
        /// </summary>
        private readonly Dictionary<string, InstrumentStatusItem> _statusTable = new Dictionary<string, InstrumentStatusItem>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// This synchronization event is set when we know that we've got valid instrument statuses after a ResetInitialValues.
        /// </summary>
        private readonly ManualResetEvent _gotInitialUpdateEvent = new ManualResetEvent(false);

        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentStatusManager()
        {
            _logger = LogManager.GetLogger<InstrumentStatusManager>(this);
        }

        #region internal constants

        /// <summary>
        /// The instrument status item name for reporting optics temperature.
        /// </summary>
        internal const string StatusItemTempOptics = "TempOptics";

        /// <summary>
        /// The instrument status item name for reporting picomotor servo state.
        /// </summary>
        internal const string StatusItemTempOpticsStable = "TempOpticsStable";

        /// <summary>
        /// The instrument status item name for reporting picomotor servo target temperature.
        /// </summary>
        internal const string StatusItemTempOpticsTarget = "TempOpticsTarget";

        /// <summary>
        /// The instrument status item name for reporting tray temperature
        /// </summary>
        internal const string StatusItemTempTray = "TempTray";

        /// <summary>
        /// The instrument status item name for reporting tray target temperature.
        /// </summary>
        internal const string StatusItemTempTrayTarget = "TempTrayTarget";

        /// <summary>
        /// The instrument status item name for reporting whether tray temperature is stable.
        /// </summary>
        internal const string StatusItemTempTrayStable = "TempTrayStable";

        /// <summary>
        /// The instrument status item name for reporting ambient temperature.
        /// </summary>
        internal const string StatusItemTempAmbient = "TempAmbient";

        /// <summary>
        /// The instrument status item name for reporting optics flow.
        /// </summary>
        /// <remarks>
        /// Used only if StatusItemFlow is not available.
        /// </remarks>
        internal const string StatusItemFlow1 = "Flow1";

        /// <summary>
        /// The instrument status item name for reporting optics flow.
        /// </summary>
        internal const string StatusItemFlow = "Flow";

        /// <summary>
        /// The instrument status item name for reporting flow path status (flow cells).
        /// </summary>
        internal const string StatusItemIfcFlowCells = "IFCFlowCells";

        /// <summary>
        /// The instrument status item name for reporting whether a buffer selector is available.
        /// </summary>
        internal const string StatusItemBufferSelectorOptions = "BufferSelectorOptions";

        /// <summary>
        /// The instrument status item name for the position of the optional buffer selector.
        /// </summary>
        internal const string StatusItemBufferPosition = "BufferPosition";

        /// <summary>
        /// The instrument status item name for the hotel shelf count.
        /// </summary>
        internal const string StatusItemHotelShelfCount = "HotelShelfCount";

        #endregion

        #region IInstrumentStatus implementation

        /// <summary>
        /// An event that is fired whenever a given instrument status item is being updated.
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Gets the optics temperature.
        /// </summary>
        public float TempOptics
        {
            get
            {
                // Throws when the status has not been reported yet or does not parse as a float,
                // unlike the tray and ambient getters, which fall back to a default.
                return GetFloat(StatusItemTempOptics);
            }
        }

        /// <summary>
        /// Gets the current target temp value, given in degrees celcius.
        /// </summary>
        public float TempOpticsTarget
        {
            get
            {
                return GetFloat(StatusItemTempOpticsTarget);
            }
        }

        /// <summary>
        /// Gets a value indicating whether optics temp is stable.
        /// </summary>
        public bool IsTempOpticsStable
        {
            get
            {
                // Throws unless a "true" or "false" value has been reported, so callers must read
                // this only after the instrument has sent the optics stable status.
                return GetBool(StatusItemTempOpticsStable);
            }
        }

        /// <summary>
        /// Indicates whether a buffer selector is present and thus makes it possible to not use a reference flow cell.
        /// </summary>
        public bool IsBufferSelectorAvailable
        {
            get
            {
                // A missing, non-integer or zero value all read as "no buffer selector"; any
                // positive count means one is present.
                return GetIntOrDefault(StatusItemBufferSelectorOptions, 0) > 0;
            }
        }

        /// <summary>
        /// For instruments equipped with a buffer selector this indicates which type of buffer
        /// that the buffer select is currently positionned to. 
        /// One of the following literals exist A, B or None.
        /// </summary>
        public string BufferPosition
        {
            get
            {
                // An unreported position gives an empty string. The value is upper-cased so
                // callers can compare it against upper-case literals whatever case the instrument
                // sent.
                return GetStringOrDefault(StatusItemBufferPosition, "").ToUpperInvariant();
            }
        }

        /// <summary>
        /// Gets the current optics flow.
        /// </summary>
        public float Flow
        {
            get
            {
                float value;
                // "Flow" takes precedence; "Flow1" is read only when "Flow" is absent or does not
                // parse as a float.
                if (TryGetFloat(StatusItemFlow, out value))
                {
                    return value;
                }
                if (TryGetFloat(StatusItemFlow1, out value))
                {
                    return value;
                }
                // Neither flow status is usable, so zero flow is reported instead of throwing.
                return 0.0f;
            }
        }

        /// <summary>
        /// Gets the flow path.
        /// </summary>
        public string FlowPath
        {
            get
            {
                return GetStringOrDefault(StatusItemIfcFlowCells, "");
            }
        }

        /// <summary>
        /// Gets the current tray temperature.
        /// </summary>
        public float TempTray
        {
            get
            {
                // -1 marks "not reported"; callers cannot tell it apart from a real reading of -1
                // degrees.
                return GetFloatOrDefault(StatusItemTempTray, -1.0f);
            }
        }

        /// <summary>
        /// Gets the current tray target temp, given in degrees celcius.
        /// </summary>
        public float TempTrayTarget
        {
            get
            {
                return GetFloatOrDefault(StatusItemTempTrayTarget, -1.0f);
            }
        }

        /// <summary>
        /// Gets a value indicating whether tray temp is stable.
        /// </summary>
        public bool IsTempTrayStable
        {
            get
            {
                // An instrument that never reports tray stability is treated as stable, so nothing
                // waits on a flag that will never arrive.
                return GetBoolOrDefault(StatusItemTempTrayStable, true);
            }
        }

        /// <summary>
        /// Gets the current ambient temperature.
        /// </summary>
        public float TempAmbient
        {
            get
            {
                // -100 marks "not reported", a value far below any real ambient reading.
                return GetFloatOrDefault(StatusItemTempAmbient, -100.0f);
            }
        }

        /// <summary>
        /// Gets or sets the Hotel Shelf Count value.
        /// </summary>
        public int HotelShelfCount { get; set; }

        /// <summary>
        /// Reset all internal instrument status value.
        /// </summary>
        public void ResetInitialValues()
        {
            // The counter and the event are reset together, so WaitForInitialValues blocks again
            // until three more "Go" messages arrive.
            _goCount = 0;
            _gotInitialUpdateEvent.Reset();
        }

        /// <summary>
        /// This waits until we've recieved valid status updates since the last ResetInitialValues.
        /// </summary>
        /// <param name="timeout">timeout in ms</param>
        /// <returns>true if ok, false if timeout</returns>
        public bool WaitForInitialValues(int timeout)
        {
            // Returns false on timeout. A timeout of -1 (Timeout.Infinite) waits forever.
            return _gotInitialUpdateEvent.WaitOne(timeout);
        }

        /// <summary>
        /// Update the value of the given status item to a new value.
        /// </summary>
        /// <param name="name">The name of the status item.</param>
        /// <param name="value">The new value.</param>
        public void UpdateValue(string name, string value)
        {
            // don't fire an event if the value equals the current value
            bool valueChanged = true;
            // The lock guards only the table; the event is raised after the lock is released, so
            // handlers can read status values without deadlocking.
            lock (this)
            {
                InstrumentStatusItem item;
                if (_statusTable.TryGetValue(name, out item))
                {
                    // Values are compared as exact strings, so "1.0" replacing "1" counts as a
                    // change and fires StatusChanged.
                    if (value != item.Value)
                    {
                        item.Value = value;
                    }
                    else
                    {
                        valueChanged = false;
                    }
                }
                else
                {
                    // The first report of a name always counts as a change and fires the event.
                    // Names are case-insensitive, so "tempoptics" updates the "TempOptics" entry.
                    _statusTable.Add(name, new InstrumentStatusItem(name, value));
                }
            }
            if (valueChanged)
            {
                // Handlers run on the caller's thread, which is whichever thread delivered the
                // status update.
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(name, value));
            }
        }

        /// <summary>
        /// Update the value of the given status item to a new value.
        /// </summary>
        /// <param name="name">The name of the status item.</param>
        /// <param name="value">The new value.</param>
        public void UpdateValue(string name, bool value)
        {
            // Lower-case literals match what TryGetBool accepts, so a value stored here reads back
            // through GetBool.
            string s = value ? "true" : "false";
            UpdateValue(name, s);
        }

        /// <summary>
        /// Try getting the status value for the given status item.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="value">The status value.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool TryGetString(string name, out string value)
        {
            lock (this)
            {
                InstrumentStatusItem item;
                if (_statusTable.TryGetValue(name, out item))
                {
                    value = item.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Gets the status value for the given status item.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <returns>The status value.</returns>
        public string GetString(string name)
        {
            lock (this)
            {
                InstrumentStatusItem item;
                if (_statusTable.TryGetValue(name, out item))
                {
                    return item.Value;
                }
            }
            // Thrown only when the item is absent. A present item with a null value is returned as
            // null.
            throw new RuntimeException("Instrument status item \"" + name + "\" is missing, the information shall be collected from AprgPrep.seq or MethStatus.seq");
        }

        /// <summary>
        /// Gets the status value for the given status item.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="defaultValue">The value to be returned in case the status value is not present.</param>
        /// <returns>The status value.</returns>
        public string GetStringOrDefault(string name, string defaultValue)
        {
            string s;
            if (!TryGetString(name, out s))
            {
                return defaultValue;
            }
            return s;
        }

        /// <summary>
        /// Gets the status value for the given status item converted to a float value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <returns>The status value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "AprgPrep")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MethStatus")]
        public float GetFloat(string name)
        {
            string s = GetString(name);
            float result;
            // The invariant culture is used so a decimal point parses the same on every machine
            // locale; "23.5" reads as 23.5 even where the comma is the decimal separator.
            if (float.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))
            {
                return result;
            }
            throw new RuntimeException("Instrument status item \"" + name + "\" value \"" + s + "\" cannot be converted to a float, the information shall be collected from AprgPrep.seq or MethStatus.seq");
        }

        /// <summary>
        /// Try getting the status value for the given status item converted to a float value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="value">The status value.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool TryGetFloat(string name, out float value)
        {
            string s;
            if (TryGetString(name, out s))
            {
                // A present but unparsable value returns false, so the OrDefault variants treat it
                // the same as a missing one.
                return float.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
            }
            value = 0.0f;
            return false;
        }

        /// <summary>
        /// Gets the status value for the given status item converted to a float value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="defaultValue">The value to be returned in case the status value is not present.</param>
        /// <returns>The status value.</returns>
        public float GetFloatOrDefault(string name, float defaultValue)
        {
            float result;
            if (!TryGetFloat(name, out result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Try getting the status value for the given status item converted to an integer value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="value">The status value.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool TryGetInt(string name, out int value)
        {
            string s;
            if (TryGetString(name, out s))
            {
                // NumberStyles.Integer rejects decimals, so "2.0" fails and the OrDefault caller
                // gets its default.
                return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value);
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Gets the status value for the given status item converted to an integer value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <returns>The status value.</returns>
        public int GetInt(string name)
        {
            int value;
            if (TryGetInt(name, out value))
            {
                return value;
            }
            throw new RuntimeException("Instrument status item \"" + name + "\" does not exist or is not an integer, the information shall be collected from APrgPrep.seq or MethStatus.seq");
        }

        /// <summary>
        /// Gets the status value for the given status item converted to an integer value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="defaultValue">The value to be returned in case the status value is not present.</param>
        /// <returns>The status value.</returns>
        public int GetIntOrDefault(string name, int defaultValue)
        {
            int value;
            if (!TryGetInt(name, out value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Try getting the status value for the given status item converted to a bool value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="value">The status value.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool TryGetBool(string name, out bool value)
        {
            string s;
            if (TryGetString(name, out s))
            {
                // Only "true" and "false" in any case are accepted; "1", "0" and "yes" make the
                // Try method return false.
                if (s.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    value = true;
                    return true;
                }
                value = false;
                return s.Equals("false", StringComparison.OrdinalIgnoreCase);
            }
            value = false;
            return false;
        }

        /// <summary>
        /// Gets the status value for the given status item converted to a bool value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <returns>The status value.</returns>
        public bool GetBool(string name)
        {
            bool result;
            if (TryGetBool(name, out result))
            {
                return result;
            }
            throw new RuntimeException("Instrument status item \"" + name + "\" cannot be converted to a boolean");
        }

        /// <summary>
        /// Gets the status value for the given status item converted to a bool value.
        /// </summary>
        /// <param name="name">The name of the status item to retrieve.</param>
        /// <param name="defaultValue">The value to be returned in case the status value is not present.</param>
        /// <returns>The status value.</returns>
        public bool GetBoolOrDefault(string name, bool defaultValue)
        {
            bool result;
            if (!TryGetBool(name, out result))
            {
                return defaultValue;
            }
            return result;
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Call this method whenever the status from SysGo is changed.
        /// </summary>
        /// <param name="status">The updated status.</param>
        public void OnStatusUpdate(string status)
        {
            // The split is limited to two parts, so everything after the first '=' belongs to the
            // value; "A=b=c" sets A to "b=c".
            string[] args = status.Split(Common.EqualCharacterArray, 2);
            // A message without '=' is treated as a control word. "Go" is the only one recognised;
            // anything else is logged as an error.
            if (args.Length == 2)
            {
                UpdateValue(args[0], args[1]);
            }
            else if (status.Equals("Go", StringComparison.OrdinalIgnoreCase))
            {
                ++_goCount;
                // Initial values count as valid only after three "Go" messages since the last
                // reset. Further Go messages leave the event set.
                if (_goCount >= 3)
                {
                    _gotInitialUpdateEvent.Set();
                }
            }
            else
            {
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Bad status message received: {0}", status));
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Specific dispose method (Called by GC).
        /// </summary>
        /// <param name="disposing">A value True indicates that Dispose was called explicitly, False indicates a GC call.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed resources are released, so the finalizer path does nothing here.
            if (disposing)
            {
                _gotInitialUpdateEvent.Dispose();
            }
        }

        /// <summary>
        /// Dispose method to clean up and release external resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
