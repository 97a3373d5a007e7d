using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using Solrato.API.Griffin.Contracts;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// Waits on named events for a service mode request and reads the requested level from named
    /// shared memory under a named mutex. There are two channels: the current names and the _Legacy
    /// names.
    /// </summary>
    internal class ServiceModeStarter : IDisposable
    {
        // This class assumes that a support tool creates one shared memory buffer to give service mode requests
        // the Control software.

        internal const int DataAreaSize_Legacy = 256;

        internal const string DataAreaMutexName_Legacy = "GE.Solrato.SMAccess";
        internal const string DataAreaName_Legacy = "GE.Solrato.SMData";
        internal const string ServiceModeEventName_Legacy = "GE.Solrato.SMEnabled";

        /// <summary>
        /// After 5 s without the mutex, the read counts as no request.
        /// </summary>
        const int WaitForMutexTimeout = 5000; // ms

        private LogErrorProcedure _errorLogger;
        /// <summary>
        /// Named manual-reset events are opened or created system-wide, so another process can
        /// signal them.
        /// </summary>
        private EventWaitHandle _isServiceModeEnabledEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "Solrato.SMEnabled");
        private ManualResetEvent _abortEvent = new ManualResetEvent(false);
        private EventWaitHandle _isServiceModeEnabledEvent_Legacy = new EventWaitHandle(false, EventResetMode.ManualReset, ServiceModeEventName_Legacy);

        public ServiceModeStarter(LogErrorProcedure errorLogger)
        {
            _errorLogger = errorLogger;
        }

        ~ServiceModeStarter()
        {
            Dispose(false);
        }

        // Legacy password: Same as Legacy CIS in Java Code
        internal static string GetCurrentPassword()
        {
            // The passphrase depends on the local calendar year, so a writer and reader on
            // different sides of New Year fail the check.
            string yearString = DateTime.Now.Year.ToString(NumberFormatInfo.InvariantInfo);
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "SERVICE_MODE_PASSPHRASE < {0} >", yearString);
        }

        // Legacy support
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string ReadSharedTimestampAndMagicKey()
        {
            using (var memoryMutex = new Mutex(false, DataAreaMutexName_Legacy))
            {
                if (!memoryMutex.WaitOne(WaitForMutexTimeout))
                {
                    _errorLogger?.Invoke("SericeModeStarter: Timeout waiting for access mutex read");
                    return "";
                }
                try
                {
                    using (var memoryFile = MemoryMappedFile.OpenExisting(DataAreaName_Legacy,
                        MemoryMappedFileRights.Read, HandleInheritability.None))
                    using (var accessor = memoryFile.CreateViewAccessor(0, DataAreaSize_Legacy, MemoryMappedFileAccess.Read))
                    {
                        // Layout: a 4-byte length at offset 0, then that many payload bytes from
                        // offset 4.
                        int size = accessor.ReadInt32(0);

                        // minimum 1+1+8, due to IPRServiceMode format
                        // max 256 - 4 size.  4 here assumes 32 bit integer
                        if (size < 10 || size > (DataAreaSize_Legacy - 4))
                        {
                            return "";
                        }

                        var messageBytes = new byte[size];
                        accessor.ReadArray(4, messageBytes, 0, size);

                        return GriffinCipher.DecryptPassword(messageBytes);
                    }
                }
                catch (AbandonedMutexException)
                {
                    return "";
                }
                catch (FileNotFoundException)
                {
                    // Normal Result, no shared data - we don't care.
                    return "";
                }
                catch (Exception x)
                {
                    _errorLogger?.Invoke(x);
                    return "";
                }
                finally
                {
                    // Released in finally on every path after WaitOne succeeds, including the
                    // early size return.
                    memoryMutex.ReleaseMutex();
                }
            }
        }

        // policy: False positive is much worse than false negative, because this will raise privileges,
        // default implementation will thus deny reading OR writing on errors
        internal GriffinServiceMode ValidateAndExtractSharedServiceModeLevel()
        {
            var sharedData = ReadSharedTimestampAndMagicKey();

            // An empty string from a failed read splits into one part and so yields Off.
            var substrings = sharedData.Split('\n');

            // Format should be iso-time\nlevelAsText\npassword
            if (substrings.Length != 3)
            {
                return GriffinServiceMode.Off;
            }

            // string s: "2007-12-30T12:01:02Z"
            // invariant culture (is similar to en-GB but removes local decimal part)
            // universal specifier means that it must be 'Z'
            DateTime time;
            // The "u" pattern requires the form yyyy-MM-dd HH:mm:ssZ, for example "2007-12-30
            // 12:01:02Z".
            if (!DateTime.TryParseExact(substrings[0], @"u", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return GriffinServiceMode.Off;
            }

            // File modified time will not work, because we should not create the shared memory as read/write
            // Using timestamp means there could be a problem as this is based on the wall clock
            // Try to keep duration down as low as we reasonably can.
            double secSinceTimeStamp = DateTime.Now.Subtract(time).TotalSeconds;
            // Accepts only 0 to 10 seconds after the stamp. A stamp in the future, or one written
            // 11 s ago, gives Off.
            if (secSinceTimeStamp < 0 || secSinceTimeStamp > 10)
            {
                return GriffinServiceMode.Off;
            }

            const bool ignoreCase = true;
            // Modified Legacy Type, previously allow "True" and "False", now allow anything from this enum
            GriffinServiceMode result;
            // TryParse also accepts numeric text, so a value outside the enum can come back;
            // IsDefined below rejects it.
            if (!Enum.TryParse(substrings[1], ignoreCase, out result))
            {
                return GriffinServiceMode.Off;
            }

            // Verify that the Enum has a valid value; prevents during refactoring from breaking on user input
            if (!Enum.IsDefined(typeof(GriffinServiceMode), result))
            {
                return GriffinServiceMode.Off;
            }

            // Password is compared verbatim with what is in the shared memory (Legacy C++ behavior).
            if (substrings[2] != GetCurrentPassword())
            {
                return GriffinServiceMode.Off;
            }

            return result;
        }

        // Modified service mode starter, Access restriction mutex controls if a message is corrupt
        // Instead of the singel legacy use of string "True"/"False" Service Mode now can request several levels of
        // service mode
        public GriffinServiceMode GetRequestedServiceModeLevel()
        {
            // The current channel uses names without the legacy prefix and its own area size. Its
            // payload is plain UTF-8 level text, with no timestamp or passphrase.
            using (var memoryMutex = new Mutex(false, "Solrato.SMAccess"))
            {
                if (!memoryMutex.WaitOne(WaitForMutexTimeout))
                {
                    _errorLogger?.Invoke("SericeModeStarter: Timeout waiting for access mutex read");
                    return GriffinServiceMode.Off;
                }
                try
                {
                    using (var memoryFile = MemoryMappedFile.OpenExisting("Solrato.SMData",
                        MemoryMappedFileRights.Read, HandleInheritability.None))
                    using (var accessor = memoryFile.CreateViewAccessor(0, GriffinServiceModeApi.DataAreaSize, MemoryMappedFileAccess.Read))
                    {
                        int size = accessor.ReadInt32(0);

                        // Any length from 1 to DataAreaSize - 4 is accepted here, unlike the
                        // legacy minimum of 10.
                        if (size < 1 || size > (GriffinServiceModeApi.DataAreaSize - 4))
                        {
                            return GriffinServiceMode.Off;
                        }

                        var messageBytes = new byte[size];
                        accessor.ReadArray(4, messageBytes, 0, size);

                        GriffinServiceMode result;
                        if (Enum.TryParse(Encoding.UTF8.GetString(messageBytes), true, out result))
                        {
                            return result;
                        }
                        return GriffinServiceMode.Off;
                    }
                }
                catch (AbandonedMutexException)
                {
                    return GriffinServiceMode.Off;
                }
                catch (FileNotFoundException)
                {
                    // Normal Result, no shared data - we don't care.
                    return GriffinServiceMode.Off;
                }
                catch (Exception x)
                {
                    _errorLogger?.Invoke(x);
                    return GriffinServiceMode.Off;
                }
                finally
                {
                    memoryMutex.ReleaseMutex();
                }
            }
        }

        // Timeout in (-1) means never, in Milliseconds
        public GriffinServiceMode WaitForServiceModeStartOrAbort(int timeout = -1)
        {
            try
            {
                GriffinServiceMode level;
                // Loops until a non-Off level is read. A signal whose data fails validation is
                // ignored, and waiting resumes with the full timeout.
                do
                {
                    // Just to be safe
                    _isServiceModeEnabledEvent_Legacy.Reset();
                    // Both request events are reset before each wait so a stale signal cannot
                    // satisfy it at once.
                    _isServiceModeEnabledEvent.Reset();

                    // Wait for one of the events to be true
                    var waitResult = WaitHandle.WaitAny(new WaitHandle[] { _abortEvent, _isServiceModeEnabledEvent, _isServiceModeEnabledEvent_Legacy}, timeout);

                    // Timeout  (caller is requesting a new check to see if the abort event has been set)
                    if (waitResult == WaitHandle.WaitTimeout || waitResult == 0)
                    {
                        return GriffinServiceMode.Off;
                    }

                    // Event State was received, check for actual level requested.
                    level = GriffinServiceMode.Off;

                    // Array order sets the indices: 0 abort, 1 current, 2 legacy. WaitAny reports
                    // the lowest signalled index, so abort wins over a simultaneous request.
                    if (waitResult == 2)
                    {
                        level = ValidateAndExtractSharedServiceModeLevel();
                    }

                    if (waitResult == 1)
                    {
                        level = GetRequestedServiceModeLevel();
                    }
                }
                while (level == GriffinServiceMode.Off);

                return level;
            }
            finally
            {
                // Reset on every exit so the next wait is not ended by an abort meant for this
                // one.
                _abortEvent.Reset();
            }
        }

        /// <summary>
        /// Ends a pending WaitForServiceModeStartOrAbort with Off. If no wait is running, the next
        /// call returns Off at once.
        /// </summary>
        public void AbortWaitForServiceMode()
        {
            _abortEvent.Set();    
        }

        #region IDisposable Support
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_abortEvent")]
        protected void Dispose(bool disposing)
        {
            // Set even from the finalizer so a blocked waiter returns. Nulling _abortEvent
            // afterwards lets a repeated Dispose skip it.
            _abortEvent?.Set();
            if (disposing)
            {
                _isServiceModeEnabledEvent_Legacy.Dispose();
                _isServiceModeEnabledEvent.Dispose();
                _abortEvent?.Dispose();
                _abortEvent = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
