using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Appends lines to a log file, optionally echoing them to a TraceSource. All file access is
    /// serialized through one lock shared by every instance.
    /// </summary>
    public class Log
    {
        private string _fileName;
        private TraceSource _echoToTrace;
        private static object _globalSync = new object();

        public static string Timestamp { get { return DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"); } }
        public Exception Failure { get; set; }
        public Encoding Encoding { get; private set; }

        /// <summary>
        /// Gets the full path name of the log file, will be null if the log is disabled
        /// </summary>
        public string FileName { get { return _fileName; } }

        /// <summary>
        /// True if the Log is enabled, i.e. if the log file name is not null or white space
        /// </summary>
        public bool IsEnabled { get { return !string.IsNullOrWhiteSpace(_fileName); } }

        /// <summary>
        /// This constructor starts no file, so IsEnabled is false and WriteLine writes nothing to
        /// disk.
        /// </summary>
        public Log()
        {
            Encoding = Encoding.GetEncoding(1252);
        }
        public Log(string useFileName = null, TraceSource echoToTrace = null, Encoding useEncoding = null)
        {
            var useDefaultLocation = true;
            if (useEncoding == null)
                useEncoding = Encoding.GetEncoding(1252);
            Encoding = useEncoding;

            if (!string.IsNullOrWhiteSpace(useFileName))
            {
                // If the requested file cannot be opened for appending, the log falls back to the
                // default location under %LOCALAPPDATA%; if that fails too, logging to file is
                // disabled.
                useDefaultLocation = !TryStartLog(useFileName);
            }
            if (useDefaultLocation)
            {
                TryStartLog(@"%LOCALAPPDATA%\Solrato\FirmwareDeployment.log");
            }
            // The trace source is set after the start attempts, so the "Log started" line never
            // goes to trace.
            _echoToTrace = echoToTrace;
        }

        bool TryStartLog(string useFileName)
        {
            lock (_globalSync)
            {
                useFileName = Environment.ExpandEnvironmentVariables(useFileName);
                try
                {
                    using (var sw = new StreamWriter(useFileName, append: true, encoding: Encoding))
                    {
                        sw.WriteLine("\r\nLog started: {0:r}", DateTime.Now);
                    }
                    _fileName = useFileName;
                    return true;
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Deletes the log file
        /// </summary>
        public void Clear()
        {
            lock (_globalSync)
            {
                try
                {
                    File.Delete(_fileName);
                }
                catch { }
            }
        }

        /// <summary>
        /// Once the log is larger than maxLogSize bytes it becomes a single ".bak" file, replacing
        /// any older backup. Failures are ignored, so an existing log is simply appended to.
        /// </summary>
        public void StartNewLog(int maxLogSize)
        {
            lock (_globalSync)
            {
                try
                {
                    var logInfo = new FileInfo(_fileName);

                    if (logInfo.Length > maxLogSize)
                    {
                        var backupName = _fileName + ".bak";
                        try
                        {
                            if (File.Exists(backupName))
                                File.Delete(backupName);
                        }
                        catch { }
                        try
                        {
                            File.Move(_fileName, backupName);
                        }
                        catch { }
                    }
                    WriteLine("\r\n<----  Timestamp: {0} ---->\r\n", Timestamp);
                }
                catch { }
            }
        }

        /// <summary>
        /// Write a line in the log.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arguments"></param>
        public void WriteLine(string format, params object[] arguments)
        {
            lock (_globalSync)
            {
                if (_echoToTrace != null)
                {
                    _echoToTrace.TraceInformation(format, arguments);
                }

                if (string.IsNullOrWhiteSpace(_fileName))
                    return;

                //--- as we do not want to hold the file locked, the best option is to open/write/close on every operation. 
                //--- if there is no file it is created along the way by the stream writer.
                try
                {
                    using (var sw = new StreamWriter(_fileName, append: true, encoding: Encoding))
                    {
                        sw.WriteLine(format, arguments);
                    }
                }
                catch (Exception ex)
                {
                    // Only the first write failure is kept, so later errors do not replace the
                    // root cause.
                    if (Failure == null)
                        Failure = ex;
                }
            }
        }
    }
}
