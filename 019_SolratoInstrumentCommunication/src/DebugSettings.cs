using System.Runtime.Serialization;
using System.Globalization;
using System.Text;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Holds debug output settings.
    /// </summary>
    [DataContract]
    public class DebugSettings
    {
        private bool _applied;

        private bool _logInput;
        private bool _logOutput;
        private bool _logPacketInfo;
        private bool _logErrors;
        private bool _logStatus;
        private bool _logReplyThread;
        private bool _logDeployment;

        private bool _includeTimestamps;
        private bool _includeLinkIds;


        private DebugOutputSettings _outputSettings = new DebugOutputSettings();

        /// <summary>
        /// true, if our trace objects have our debug settings _or_ have a special Forced setting set. style.
        /// </summary>
        public bool IsActive()
        {
            // Nothing is pushed to the trace items until Apply has run once; property setters
            // before that only store values.
            if (!_applied)
            {
                return false;
            }
            // Another instance registered as forced settings takes priority, so this instance then
            // changes nothing globally.
            if (MyTrace.ForcedSettings != null && MyTrace.ForcedSettings != this)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns newValue, so the backing field keeps the setting even when the global
        /// trace item is left untouched.
        /// </summary>
        private bool SetAndUpdate(bool newValue, MyTraceItem traceItem)
        {
            if (!IsActive())
            {
                return newValue;
            }
            traceItem.IsEnabled = newValue;
            return newValue;
        }

        /// <summary>
        /// When enabled logs all input data (to instrument)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogInput
        {
            get => _logInput;
            set => _logInput = SetAndUpdate(value, MyTrace.Input);
        }

        /// <summary>
        /// When enabled logs all output data (from instrument)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogOutput
        {
            get => _logOutput;
            set => _logOutput = SetAndUpdate(value, MyTrace.Output);
        }

        /// <summary>
        /// When enabled logs all binary packet data (to/from instrument)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogPacketInfo
        {
            get => _logPacketInfo;
            set => _logPacketInfo = SetAndUpdate(value, MyTrace.PacketInfo);
        }

        /// <summary>
        /// When enabled logs errors
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogErrors
        {
            get => _logErrors;
            set => _logErrors = SetAndUpdate(value, MyTrace.Error);
        }

        /// <summary>
        /// When enabled logs status information
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogStatus
        {
            get => _logStatus;
            set => _logStatus = SetAndUpdate(value, MyTrace.Status);
        }

        /// <summary>
        /// When enabled logs the active Reply thread
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogReplyThread
        {
            get => _logReplyThread;
            set => _logReplyThread = SetAndUpdate(value, MyTrace.ReplyThread);
        }

        /// <summary>
        /// When enabled logs the deployment information (used format)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LogDeployment
        {
            get => _logDeployment;
            set => _logDeployment = SetAndUpdate(value, MyTrace.Deployment);
        }

        /// <summary>
        /// Includes stopwatch timestamps
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IncludeTimestamps
        {
            get => _includeTimestamps;
            set
            {
                _includeTimestamps = value;
                if (IsActive())
                {
                    MyTrace.Format.IncludeStopwatch = value;
                }
            }
        }

        /// <summary>
        /// Includes link ids. Should only be used for debugging
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IncludeLinkIds
        {
            get => _includeLinkIds;
            set
            {
                _includeLinkIds = value;
                if (IsActive())
                {
                    MyTrace.Format.IncludeId = value;
                }
            }
        }

        /// <summary>
        /// OutputSettings.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DebugOutputSettings Output
        {
            get => _outputSettings;
            // May be set to null, including by deserialization; Apply replaces null with default
            // settings, but ToString throws NullReferenceException on null.
            set => _outputSettings = value;
        }

        /// <summary>
        /// Apply changed settings.
        /// </summary>
        public void Apply()
        {
            if (Output == null)
            {
                Output = new DebugOutputSettings();
            }
            // Marked applied before the global update so the setters update trace items from now
            // on.
            _applied = true;

            // Output targets are updated even when another instance holds forced settings; only
            // the log flags below are skipped then.
            MyTrace.UpdateTraceSettings(_outputSettings.ToConsole, _outputSettings.ToFileName, _outputSettings.MaxFileSize, this);

            if (MyTrace.ForcedSettings == null || MyTrace.ForcedSettings == this)
            {
                MyTrace.Input.IsEnabled = _logInput;
                MyTrace.Output.IsEnabled = _logOutput;
                MyTrace.PacketInfo.IsEnabled = _logPacketInfo;
                MyTrace.Status.IsEnabled = _logStatus;
                MyTrace.Error.IsEnabled = _logErrors;
                MyTrace.Deployment.IsEnabled = _logDeployment;
                MyTrace.ReplyThread.IsEnabled = _logReplyThread;
                MyTrace.Format.IncludeId = _includeLinkIds;
                MyTrace.Format.IncludeStopwatch = _includeTimestamps;
            }

            // Checks the global flag, which may come from forced settings rather than this
            // instance.
            if (MyTrace.Status.IsEnabled)
            {
                MyTrace.Status.WriteLine("Communication Settings:\n{0}", Settings.Default.Communication);
                MyTrace.Status.WriteLine("Debug Settings:\n{0}", ToString());
            }
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>The string representation of the current value.</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat(CultureInfo.InvariantCulture, "LogInput={0}\r\n", LogInput);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogOutput={0}\r\n", LogOutput);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogPacketInfo={0}\r\n", LogPacketInfo);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogErrors={0}\r\n", LogErrors);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogStatus={0}\r\n", LogStatus);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogDeployment={0}\r\n", LogDeployment);
            result.AppendFormat(CultureInfo.InvariantCulture, "LogReplyThread={0}\r\n", LogReplyThread);
            result.AppendFormat(CultureInfo.InvariantCulture, "IncludeTimestamps={0}\r\n", IncludeTimestamps);
            result.AppendFormat(CultureInfo.InvariantCulture, "IncludeLinkIds={0}\r\n", IncludeLinkIds);

            result.AppendFormat(CultureInfo.InvariantCulture, "Output.IsEnabled={0}\r\n", Output.IsEnabled);
            result.AppendFormat(CultureInfo.InvariantCulture, "Output.ToConsole={0}\r\n", Output.ToConsole);
            result.AppendFormat(CultureInfo.InvariantCulture, "Output.ToFileName={0}\r\n", Output.ToFileName);
            result.AppendFormat(CultureInfo.InvariantCulture, "Output.MaxFileSize={0}\r\n", Output.MaxFileSize);
            return result.ToString();
        }

        /// <summary>
        /// Initializes logging for the communication dll. Can only be called once.
        /// </summary>
        /// <param name="logToConsole">Log to console?</param>
        /// <param name="logFileName">Log to file - include path?</param>
        /// <param name="maxFileLength">Maximum file size of one log fle</param>
        /// <param name="overrideAnyConfigSettings">When true any software configuration will be overridden</param>
        public void InitializeLogging(bool logToConsole, string logFileName, int maxFileLength, bool overrideAnyConfigSettings)
        {
            if (overrideAnyConfigSettings)
            {
                // Once forced, Apply from other DebugSettings instances no longer changes the log
                // flags.
                MyTrace.ForcedSettings = this;
            }
            MyTrace.UpdateTraceSettings(logToConsole, logFileName, maxFileLength, this);
        }

        /// <summary>
        /// Enables capture trace mode. The captured trace can be received by calling the FlushCapturedTrace method.
        /// </summary>
        /// <param name="enable">When True any inforcement of any diagnostic files is overridden.</param>
        /// <param name="maxLinesToCapture">Maximum allowed lines to capture. 0 means unlimited.</param>
        public void EnableCaptureTrace(bool enable, int maxLinesToCapture)
        {
            MyTrace.EnableTraceCapture(enable, maxLinesToCapture);
        }

        /// <summary>
        /// Flushes and returns the captured trace.
        /// </summary>
        /// <param name="keepTraceEnabled">When true, the trace capture mode is continued with an empty trace</param>
        public string FlushCapturedTrace(bool keepTraceEnabled)
        {
            var trace = MyTrace.FlushCapturedTrace();
            if (!keepTraceEnabled)
            {
                // Turning capture off is done after flushing so the returned trace holds
                // everything captured up to now.
                MyTrace.EnableTraceCapture(false, 0);
            }
            return trace;
        }

        /// <summary>
        /// Clears settings. Not applied.
        /// </summary>
        public void Clear()
        {
            // Fields are set directly, not through the properties, so the trace items are changed
            // only by the Apply call below.
            _logInput = false;
            _logOutput = false;
            _logDeployment = false;
            _logErrors = false;
            _logPacketInfo = false;
            _logReplyThread = false;
            _logStatus = false;
            _includeLinkIds = false;
            _includeTimestamps = false;
            _outputSettings = new DebugOutputSettings();
            // Capture mode is ended as well; despite the summary, Apply runs right after and
            // pushes the cleared values globally.
            MyTrace.EnableTraceCapture(false, 0);
            this.Apply();
        }
    }
}
