/*
 * Runs and supervises a simulator process, Instrument.exe, on a background thread that the
 * constructor starts. Main loops through these steps: it empties the Modules directory, copies Bin
 * into it, and uses a retry counter file to decide whether a safe boot is needed. It then starts
 * the executable from Modules or SafeBin and reads its exit code to restart, quit or stop
 * watching. Close, reached directly or through Dispose or the finalizer, asks the simulator to
 * exit and sets Cancel, which makes the thread's checks throw ExitSimulatorBootStrapException. It
 * then kills the process or aborts the thread if they outlast their timeouts, and rethrows any
 * exception the thread stored. _process, Cancel and PendingException are shared between the
 * threads.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using System.Text;
using Solrato.InstrumentCommunication.Deployment;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace Solrato.InstrumentCommunication.Simulator
{
    class SimulatorBootstrap : IDisposable
    {
        #region Fields

        /// <summary>
        /// Exit codes that MonitorRunningSimulator matches: restart, restart but stop watching, and
        /// quit. Any other non-zero code ends watching of that run without a restart.
        /// </summary>
        const int RestartExitCode = 123456789;
        const int RestartAndQuitMonitoringExitCode = 13757726;
        const int QuitExitCode = 3358;

        /// <summary>
        /// SafeBoot.cnt under the simulator root holds one 32-bit retry count written with
        /// BinaryWriter. CheckIfSafeBootIsNeeded reads and decrements it, and SetSafeBootCount
        /// overwrites it.
        /// </summary>
        string _safeBootFile;
        readonly Log _log;
        Thread _thread;
        string _simulatorRoot;
        int _networkPort;
        /// <summary>
        /// The Instrument.exe currently started. StartInstrumentExe sets it, and both Main and
        /// Close close and clear it, each from its own thread.
        /// </summary>
        Process _process;
        readonly SimulatorParameters _sharedParameters;
        /// <summary>
        /// Set by Close. StartInstrumentExe and MonitorRunningSimulator check it and throw
        /// ExitSimulatorBootStrapException, so Main returns without storing an error.
        /// </summary>
        public bool Cancel = false;

        /// <summary>
        /// Callback passed to the constructor, invoked from a task after Main ends.
        /// </summary>
        EventHandler Exited;
        private Task _fireExitedEventTask;

        public bool Visible { get; set; }

        /// <summary>
        /// The exception that ended Main, kept for the owning thread until CheckForPendingException
        /// takes it.
        /// </summary>
        Exception _pendingException;

        #endregion

        /// <summary>
        /// Report if the simulator is currently running
        /// </summary>
        public bool IsSimulatorRunning => _thread != null && _thread.IsAlive;

        /// <summary>
        /// Report any exception that may have happened during startup or after quit
        /// </summary>
        public Exception PendingException
        {
            get
            {
                lock (this)
                {
                    return _pendingException;
                }
            }
            set
            {
                lock (this)
                {
                    _pendingException = value;
                }
            }
        }

        /// <summary>
        /// Creates Log under the simulator root if needed and deletes any old Boot.log, so each
        /// bootstrap starts a fresh log. The safe-boot counter path is derived from the same root.
        /// </summary>
        public SimulatorBootstrap(string simulatorRoot, bool visible, int networkPort, SimulatorParameters sharedParameters, EventHandler exitedCallback)
        {
            _simulatorRoot = simulatorRoot;
            _sharedParameters = sharedParameters;
            string log = Path.Combine(simulatorRoot, "Log");
            if (!Directory.Exists(log))
            {
                Directory.CreateDirectory(log);
            }
            log = Path.Combine(log, "Boot.log");
            if (File.Exists(log))
            {
                File.Delete(log);
            }
            _safeBootFile = Path.Combine(simulatorRoot, "SafeBoot.cnt");
            _networkPort = networkPort;
            _log = new Log(log, null, Encoding.Unicode);
            Visible = visible;

            // Background thread, so it does not keep the host process alive on its own.
            _thread = new Thread(Main);
            _thread.Name = "Instrument-Simulator";
            _thread.IsBackground = true;
            // Assigned before Start, so the task queued in Main's finally block always sees the
            // callback.
            Exited = exitedCallback;
            _thread.Start();
        }

        /// <summary>
        /// The finalizer calls Close, which can join and abort threads; a pending exception it
        /// throws is dropped, as nothing could catch it on the finalizer thread.
        /// </summary>
        ~SimulatorBootstrap()
        {
            try
            {
                Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes and clears the stored exception under the lock, so it is thrown at most once. An
        /// exception whose exact type is InstrumentCommunicationException is rethrown as is. Any
        /// other type, subclasses included, is wrapped with the ExceptionInSimulatorBootstrap exit
        /// code.
        /// </summary>
        public void CheckForPendingException()
        {
            Exception pendingException = null;
            lock (this)
            {
                if (_pendingException == null)
                {
                    return;
                }
                pendingException = _pendingException;
                _pendingException = null;
            }

            if (pendingException.GetType() == typeof(InstrumentCommunicationException))
            {
                throw pendingException;
            }
            else
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ExceptionInSimulatorBootstrap, pendingException);
            }
        }


        /// <summary>
        /// Copies only the top-level files of sourceDirectory, overwriting existing ones and
        /// creating the target if needed. Any failure is logged and returned as false, which makes
        /// Main skip the normal boot.
        /// </summary>
        internal bool CopyAllFiles(string sourceDirectory, string targetDirectory)
        {
            try
            {
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }

                foreach (string fileName in Directory.GetFiles(sourceDirectory, "*.*"))
                {
                    string destinationFilename = Path.Combine(targetDirectory, Path.GetFileName(fileName));
                    File.Copy(fileName, destinationFilename, true);
                }

                return true;
            }
            catch (Exception exp)
            {
                _log.WriteLine("Failed to copy files from \"{0}\" to \"{1}\", Exception: {2}", sourceDirectory, targetDirectory, exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Command line: -s for safe boot, -b with the Bin directory, -p with this assembly's path,
        /// -a with a simulator address when the port is not 1986, and -q when hidden. For example,
        /// a visible normal boot on port 1986 passes only -b and -p. The working directory is the
        /// simulator root wherever the executable lives. Returns the process, also stored in
        /// _process, or null when Start reports false.
        /// </summary>
        private Process StartInstrumentExe(string runFromDirectory, string binarySourceDirectory, bool isSafeBoot)
        {
            if (Cancel)
            {
                throw new ExitSimulatorBootStrapException();
            }

            StringBuilder parameters = new StringBuilder();
            if (isSafeBoot)
            {
                parameters.Append(" -s");
            }
            parameters.AppendFormat(" \"-b{0}\"", binarySourceDirectory);
            parameters.AppendFormat(" \"-p{0}\"", Assembly.GetExecutingAssembly().Location);
            if (_networkPort != 1986)
            {
                parameters.AppendFormat(" -a{0}", InstrumentAddress.SimulatorOnPort(_networkPort).ToString());
            }
            if (!Visible)
            {
                parameters.Append(" -q");
            }

            string instrumentExecutable = Path.Combine(runFromDirectory, "Instrument.exe");
            _log.WriteLine("Starting: \"{0}\" {1}", instrumentExecutable, parameters);
            Process p = new Process();
            p.StartInfo.FileName = instrumentExecutable;
            p.StartInfo.Arguments = parameters.ToString();
            p.StartInfo.WorkingDirectory = _simulatorRoot;
            p.StartInfo.UseShellExecute = true;
            // Redirecting the standard streams and CreateNoWindow both need UseShellExecute set to
            // false.
            if (!Visible)
            {
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;

                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
            }

            // Checked again just before Start, so a Close issued while the arguments were built
            // does not launch a new process.
            if (Cancel)
            {
                throw new ExitSimulatorBootStrapException();
            }

            if (p.Start())
            {
                _process = p;

                // Hidden output is read asynchronously and thrown away; draining the redirected
                // pipes keeps the child from stalling when their buffers fill.
                if (!Visible)
                {
                    p.BeginOutputReadLine();
                    p.OutputDataReceived += DropReceivedData;
                    p.BeginErrorReadLine();
                    p.ErrorDataReceived += DropReceivedData;
                }
                return p;
            }

            return null;
        }

        private void DropReceivedData(object sender, DataReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Returns true only when the process is still running at the timeout, telling Main to keep
        /// it. Returns false when there is no process, on exit code 0 or an unknown code, and on
        /// the two restart codes. Those codes also set restart, plus quitMonitoring for the second,
        /// after a 2 s pause. The quit code and Cancel throw instead. A timeout of -1, used by
        /// Main, waits until exit.
        /// </summary>
        private bool MonitorRunningSimulator(Process process, int timeout, out bool restart, out bool quitMonitoring)
        {
            restart = false;
            quitMonitoring = false;

            if (process == null)
            {
                return false;
            }

            if (Cancel)
            {
                throw new ExitSimulatorBootStrapException();
            }

            if (process.WaitForExit(timeout))
            {
                if (Cancel)
                {
                    throw new ExitSimulatorBootStrapException();
                }

                if (!process.HasExited)
                {
                    _log.WriteLine("**Instrument.exe is unexpectedly still alive");
                    return false;
                }

                _log.WriteLine("**Instrument.exe terminated with exit code: {0} (0x{0:x})", process.ExitCode);

                // A zero code counts as an unexpected end; in the first 30 s window this sends
                // Main to a safe boot.
                if (process.ExitCode == 0)
                {
                    // Not a good exitcode, possible error
                    _log.WriteLine("**Instrument.exe terminated unexpectedly without an exitcode");
                    return false;
                }

                if (process.ExitCode == RestartExitCode)
                {
                    restart = true;
                    Thread.Sleep(2000);
                    _log.WriteLine("**Instrument.exe: Restart");
                    return false;
                }

                if (process.ExitCode == RestartAndQuitMonitoringExitCode)
                {
                    restart = true;
                    quitMonitoring = true;
                    Thread.Sleep(2000);
                    _log.WriteLine("**Instrument.exe: Restart - but quit monitoring from bootstrap");
                    return false;
                }

                if (process.ExitCode == QuitExitCode)
                {
                    _log.WriteLine("**Instrument.exe: Exit request");
                    throw new ExitSimulatorBootStrapException();
                }
            }
            else
            {
                // Waiting for exit returned, but false, because timeout, so we are continuing monitoring
                return true;
            }
            return false;
        }

        /// <summary>
        /// ForceSafeBoot always gives true and a disabled EnableAutomaticSafeboot always gives
        /// false, and neither touches the file. Otherwise the count starts at 3 when the file is
        /// missing. The stored value is decremented and written back before the boot, and a value
        /// of 0 or less selects safe boot. Example: no file reads as 3 and writes 2; the next boots
        /// read 2, 1, then 0, and that fourth boot is safe and writes -1. File errors are logged
        /// and give false.
        /// </summary>
        private bool CheckIfSafeBootIsNeeded()
        {
            int retryCount = 3;
            bool isSafeBootNeeded = false;

            if (_sharedParameters.ForceSafeBoot)
            {
                return true;
            }

            if (!_sharedParameters.EnableAutomaticSafeboot)
            {
                // No automatic safeboot
                return false;
            }

            try
            {
                if (File.Exists(_safeBootFile))
                {
                    using (FileStream fileStream = File.Open(_safeBootFile, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(fileStream))
                        {
                            retryCount = reader.ReadInt32();
                            _log.WriteLine("Boot failure, retry count before doing safe boot: {0}", retryCount);
                        }
                    }
                }

                if (retryCount <= 0)
                {
                    // Previous boot failures are too many, boot in safemode
                    isSafeBootNeeded = true;
                    _log.WriteLine("Too many boot failures, starting safe boot");
                }

                // Subtract the attempt, if the creation succeeds, the boot was successful and we should roll it back to initial value
                retryCount--;

                using (FileStream fileStream = File.Open(_safeBootFile, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(retryCount);
                    }
                }
            }
            catch (Exception e)
            {
                _log.WriteLine("CheckIfSafeBootIsNeeded Exception: {0}", e.ToString());
            }

            return isSafeBootNeeded;
        }

        /// <summary>
        /// Overwrites the counter with retryCount; errors are only logged.
        /// </summary>
        private void SetSafeBootCount(int retryCount)
        {
            try
            {
                using (FileStream fileStream = File.Open(_safeBootFile, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(retryCount);
                    }
                }
            }
            catch (Exception e)
            {
                _log.WriteLine("SetSafeBootCount Exception: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Closes the bootstrap, performing termination of the application
        /// </summary>
        public void Close()
        {
            // A live simulator is first asked to exit through the per-port interprocess events,
            // and only then is Cancel set. _process is read again afterwards because Main may have
            // closed or replaced it meanwhile. The process gets 5 s before Kill, and the thread 2
            // s before Abort.
            var p = _process;
            if (p != null && !p.HasExited)
            {
                SimulatorUtilities.ExitSimulatorOnPort(_networkPort);
            }
            Cancel = true;

            p = _process;
            if (p != null)
            {
                p.WaitForExit(5000);
                if (!p.HasExited)
                {
                    p.Kill();
                }
                p.Close();
                _process = null;
            }

            if (_thread != null)
            {
                // In case the simulator didn't exit on the timeout we'll have to kill it
                _thread.Join(2000);
                if (_thread.IsAlive)
                {
                    _thread.Abort();
                }
                _thread.Join(2000);
                _thread = null;
            }

            // A faulted or cancelled exit-callback task only has its exception logged.
            if (_fireExitedEventTask != null && (_fireExitedEventTask.IsFaulted || _fireExitedEventTask.IsCanceled))
            {
                if (_log != null)
                {
                    _log.WriteLine("Task Exception: {0}", _fireExitedEventTask.Exception.ToString());
                }
            }

            // Runs last, so an exception stored by Main reaches the caller of Close or Dispose;
            // when Close runs from the finalizer, it is dropped.
            CheckForPendingException();
        }


        /// <summary>
        /// Each pass tries a normal boot from Modules and watches it for 30 s. If that boot is
        /// skipped, fails to start or ends without a restart request, the counter is set to 1 and
        /// Instrument.exe starts in safe mode from SafeBin. The remaining process is then watched
        /// with no timeout. The loop repeats only when that process asked for a restart.
        /// </summary>
        public void Main()
        {
            _log.WriteLine("\r\n\r\n");
            _log.WriteLine("->Bootstrap:    {0}", Assembly.GetExecutingAssembly().Location);
            _log.WriteLine(Log.Timestamp);
            Process toWatch;
            bool quitMonitoring = false;
            _process = null;

            bool runPackages = true;
            try
            {
                while (true)
                {
                    bool restart = false;

                    string modulesDirectory = Path.Combine(_simulatorRoot, "Modules");
                    string binDirectory = Path.Combine(_simulatorRoot, "Bin");
                    string safeBinDirectory = Path.Combine(_simulatorRoot, "SafeBin");

                    // If files are locked, CleanDirectory asks all simulators to exit and retries
                    // once. A second failure throws InstrumentCommunicationException, which the
                    // catch below stores.
                    SimulatorUtilities.CleanDirectory(modulesDirectory);
                    runPackages = CopyAllFiles(binDirectory, modulesDirectory);

                    // Called on every pass, even when copying failed, so each pass decrements the
                    // counter file.
                    if (CheckIfSafeBootIsNeeded())
                    {
                        runPackages = false;
                    }

                    if (runPackages && StartInstrumentExe(modulesDirectory, binDirectory, false) != null)
                    {
                        // Once an earlier pass set quitMonitoring, the new process is started but
                        // not watched, and the return below leaves it running.
                        if (!quitMonitoring && !MonitorRunningSimulator(_process, 30000, out restart, out quitMonitoring))
                        {
                            _process.Close();
                            _process = null;
                            if (restart)
                            {
                                continue;
                            }
                        }
                    }


                    // Reached with no process when packages were skipped, Start failed, or the
                    // watched boot ended without a restart. A counter of 1 makes the next check
                    // read 1 and boot normally.
                    if (_process == null)
                    {
                        SetSafeBootCount(1);
                        StartInstrumentExe(safeBinDirectory, binDirectory, true);
                    }

                    if (quitMonitoring)
                    {
                        _log.WriteLine("Quit Bootstrap was requested");
                        return;
                    }

                    // With no process this returns false at once, and the loop ends.
                    MonitorRunningSimulator(_process, -1, out restart, out quitMonitoring);
                    toWatch = _process;
                    if (toWatch != null)
                    {
                        toWatch.Close();
                        _process = null;
                    }

                    if (!restart)
                    {
                        break;
                    }
                }
            }
            catch (Exception exp1)
            {
                // Cancel or quit, a lost connection and a thread abort end quietly. Any other
                // exception is logged and stored in PendingException for CheckForPendingException.
                bool quitApplication = false;
                if (exp1 is ExitSimulatorBootStrapException)
                {
                    _log.WriteLine("Exit boot strap");
                    return;
                }

                if (exp1 is InstrumentCommunicationException)
                {
                    InstrumentCommunicationException wilaException = exp1 as InstrumentCommunicationException;
                    if (wilaException.IsConnectionLost)
                    {
                        quitApplication = true;
                    }
                    else
                    {
                        _log.WriteLine("ExitCode: {0} Exception: {1}", wilaException.ToExitCode().ToString(), exp1.ToString());
                        PendingException = wilaException;
                    }
                }
                else if (exp1 is ThreadAbortException)
                {
                    quitApplication = true;
                }
                else
                {
                    _log.WriteLine("Exception: {0}", exp1.ToString());
                    PendingException = exp1;
                }

                if (quitApplication)
                {
                    return;
                }
            }
            finally
            {
                // Runs on the returns above as well, so the exit callback is queued whenever Main
                // ends.
                _log.WriteLine("Exit!");
                // The callback runs on a task after 100 ms, so this thread can finish without
                // waiting for it; exceptions from the callback are swallowed.
                _fireExitedEventTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        EventHandler exited = Exited;
                        Thread.Sleep(100);
                        if (exited != null)
                        {
                            exited(this, new System.EventArgs());
                        }
                    }
                    catch { }
                });
            }
        }

        #region IDispose Members

        /// <summary>
        /// Identical to Close, so a stored exception can surface here. A later finalizer call finds
        /// _process and _thread already null and only repeats the final checks.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
