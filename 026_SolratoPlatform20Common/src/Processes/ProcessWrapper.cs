/*
 * Starts one external process from a ProcessStartData, keeps it as the current started process,
 * and can stop it, restart it when it exits, or kill leftover processes with the same name. Start
 * records whether restart-at-exit applies and calls TryStartProcess, which hooks the Exited event.
 * When that event fires and restart is still on, RestartProcess tries again up to the configured
 * count, sleeping before each try, and calls the error callback once the count is used up. Stop
 * clears the restart flag first, so the exit it causes does not trigger a restart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Solrato.Platform20.Common.Processes
{
    public class ProcessWrapper
    {
        private readonly IProcessLogger _logger;
        private readonly IRestartAtExitErrorCallback _restartAtExitErrorCallback;
        /// <summary>
        /// When set, Stop calls this instead of killing the process itself.
        /// </summary>
        private readonly Action _stopAction;
        private Process _startedProcess;
        /// <summary>
        /// Set by Start and cleared by Stop; the Exited handler reads it from the thread that
        /// raises the event.
        /// </summary>
        private bool _isRestartAtExit;
        /// <summary>
        /// Only incremented, never reset, so the retry limit counts all restarts after
        /// construction, not per exit.
        /// </summary>
        private int _restartAtExitCount;

        public ProcessWrapper(ProcessStartData processStartData, IProcessLogger logger) : this(processStartData, logger, null, null)
        {
        }

        public ProcessWrapper(ProcessStartData processStartData, IProcessLogger logger, IRestartAtExitErrorCallback restartAtExitErrorCallback, Action stopAction)
        {
            ProcessStartData = processStartData;
            _logger = logger;
            _restartAtExitErrorCallback = restartAtExitErrorCallback;
            _stopAction = stopAction;
        }

        public ProcessStartData ProcessStartData { get; }

        public string StartProcessName => ProcessStartData.ProcessName;

        public string DescriptiveName => ProcessStartData.DescriptiveName;

        public int? StartedProcessId
        {
            get
            {
                // Any failure while reading Id is reported as null, as is a missing process.
                try
                {
                    return _startedProcess?.Id;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public bool IsStarted => _startedProcess != null;

        private void SetStartedProcess(Process startedProcess)
        {
            _startedProcess = startedProcess;
        }

        private void ClearStartedProcess()
        {
            _startedProcess = null;
        }

        public Process StartedProcess()
        {
            return _startedProcess;
        }

        public void SendInputCommand(string command)
        {
            // Standard input is redirected for every process started here, which is what lets a
            // command be written to it.
            _startedProcess.StandardInput.WriteLine(command);
            _startedProcess.StandardInput.Flush();
        }

        public StartProcessResult Start()
        {
            // Copied into a field because Stop changes the flag later, while the start data stays
            // fixed.
            _isRestartAtExit = ProcessStartData.IsRestartAtExit;

            return TryStartProcess();
        }

        private StartProcessResult TryStartProcess()
        {
            try
            {
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = ProcessStartData.ExecutableFileFullPath,
                        Arguments = ProcessStartData.Arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardOutput = ProcessStartData.IsProcessOutputLogEnabled,
                        RedirectStandardError = ProcessStartData.IsProcessOutputLogEnabled,
                        RedirectStandardInput = true
                    }
                };
                // Exited only fires with EnableRaisingEvents set, and the restart logic depends on
                // that event.
                process.EnableRaisingEvents = true;
                process.Exited += Process_Exited;
                if (ProcessStartData.IsProcessOutputLogEnabled)
                {
                    process.OutputDataReceived += Process_OutputDataReceived;
                    process.ErrorDataReceived += Process_ErrorDataReceived;
                }
                // Handlers are attached before Start so early output or an early exit is not
                // missed.
                process.Start();

                SetStartedProcess(process);

                // Asynchronous reading may begin only after Start and only on redirected streams,
                // which the same flag controls.
                if (ProcessStartData.IsProcessOutputLogEnabled)
                {
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                }

                return CreateStartProcessResult(true);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing executable, is logged and returned as an
                // unsuccessful result rather than thrown.
                _logger.LogError(ex);
                return CreateStartProcessResult(false);
            }
        }

        private StartProcessResult CreateStartProcessResult(bool isStartSuccessful)
        {
            var logMessage = isStartSuccessful
                ? "Process '" + StartProcessName + "' with ID " + string.Join(" and ", StartedProcessId) + " started."
                : "Failed to start process '" + StartProcessName + "'.";
            return new StartProcessResult(isStartSuccessful, logMessage);
        }

        public void Stop()
        {
            // Must do this in order to avoid restarting when the process is stopped by the controlling process
            _isRestartAtExit = false;

            // If nothing is started, Stop only turns off restarting.
            if (IsStarted)
            {
                if (_stopAction != null)
                {
                    _stopAction();
                }
                else
                {
                    KillProcessById();
                }

                // With the process cleared, a later Exited event finds IsStarted false as well.
                ClearStartedProcess();
            }
        }

        private void KillProcessById()
        {
            if (StartedProcessId != null)
            {
                // The id is looked up again so a process that has already exited is skipped rather
                // than killed.
                var process = ProcessUtils.GetRunningProcessById(StartedProcessId.Value);
                if (process != null)
                {
                    KillProcess(process);
                }
            }
        }

        public void StopOrphanWithChildProcesses()
        {
            StopOrphanWithChildProcesses(this);
        }

        private void StopOrphanWithChildProcesses(ProcessWrapper processWrapper)
        {
            // Candidates are every named process whose parent is gone, plus their direct children,
            // found by StartProcessName rather than by the process this wrapper started.
            var processesToKill = ProcessUtils.GetRunningOrphansWithChildProcesses(processWrapper.StartProcessName).ToList();
            if (!processesToKill.Any())
            {
                _logger.LogInfo("No orphan process to kill for " + processWrapper.DescriptiveName);
                return;
            }

            // A single process is killed directly, without the ordering and pause below.
            if (processesToKill.Count == 1)
            {
                var process = processesToKill.First();
                _logger.LogInfo("Killing orphan process for " + processWrapper.DescriptiveName);
                KillProcess(process);
                return;
            }

            // IsOrphan is queried again, so each process is classed by its state now; every call
            // reads performance counters.
            var orphanParentProcesses = processesToKill.Where(p => p.IsOrphan()).ToList();
            var orphanChildProcesses = processesToKill.Where(p => !p.IsOrphan()).ToList();

            foreach (var orphanParentProcess in orphanParentProcesses)
            {
                _logger.LogInfo("Killing orphan parent process for " + processWrapper.DescriptiveName);
                KillProcess(orphanParentProcess);
            }

            // Delay to avoid trying to killing processes that kills themselves after the parent has died.
            Thread.Sleep(1000);

            foreach (var orphanChildProcess in orphanChildProcesses)
            {
                _logger.LogInfo("Killing orphan child process for " + processWrapper.DescriptiveName);
                try
                {
                    KillProcess(orphanChildProcess);
                }
                catch (InvalidOperationException)
                {
                    // The child process has already exited on its own.
                    orphanChildProcess.Dispose();
                }
            }
        }

        private void KillProcess(Process process)
        {
            // Id and name are read before Kill and Dispose so the log line can still use them.
            var currentPid = process.Id;
            var currentProcessName = process.ProcessName;
            process.Kill();
            // Waiting makes the kill complete before the object is disposed and the kill is
            // logged.
            process.WaitForExit();
            process.Dispose();
            _logger.LogInfo($"Process '{currentProcessName}' with PID {currentPid} killed.");
        }

        private void Process_Exited(object sender, EventArgs e)
        {
            // The flag check lets Stop suppress a restart even after the process has exited.
            if (!_isRestartAtExit)
            {
                return;
            }

            if (IsStarted)
            {
                RestartProcess();
            }
        }

        private void RestartProcess()
        {

            var maxNumberOfRetries = ProcessStartData.RestartAtExitParameters.MaxNumberOfRetries;

            // Example: with MaxNumberOfRetries 3 and two earlier restarts, this logs try 3 of 3
            // and restarts once more; at the next exit it logs 4 of 3 and takes the else branch.
            _logger.LogError($"Process with name '{StartProcessName}' exited. Trying ({_restartAtExitCount + 1} of {maxNumberOfRetries}) to restart the process...");

            // Cleared before the retry so IsStarted stays false if the restart fails or is
            // abandoned.
            ClearStartedProcess();

            if (_restartAtExitCount < maxNumberOfRetries)
            {
                _restartAtExitCount++;

                // Thread.Sleep takes this value as milliseconds.
                Thread.Sleep(ProcessStartData.RestartAtExitParameters.SleepTimeBeforeRestart);

                // Stop may have been called during the wait
                if (!_isRestartAtExit)
                {
                    return;
                }

                // The new Process gets the same handlers, so its exit can lead to the next
                // restart.
                var startProcessResult = TryStartProcess();

                if (startProcessResult.IsSuccess)
                {
                    _logger.LogInfo(startProcessResult.LogMessage);
                }
                else
                {
                    _logger.LogError(startProcessResult.LogMessage);
                }
            }
            else
            {
                _logger.LogError($"Failed to restart process '{StartProcessName}' since the maximum number of retries ({maxNumberOfRetries}) has been exceeded.");
                // The callback is optional. With the two-argument constructor it is null, and only
                // the log records the failure.
                _restartAtExitErrorCallback?.MaxNumberOfRetriesExceeded();
            }
        }

        /// <summary>
        /// Returns the started process plus running processes with the same name whose parent it
        /// is. Grandchildren and children with other names are left out. The list is empty if
        /// nothing is started or the process has exited.
        /// </summary>
        public IEnumerable<Process> GetProcessByIdWithChildren()
        {
            var processes = new List<Process>();
            if (StartedProcessId == null)
            {
                return processes;
            }

            var process = ProcessUtils.GetRunningProcessById(StartedProcessId.Value);
            if (process == null)
            {
                return processes;
            }

            processes.Add(process);
            var childProcess =
                ProcessUtils.GetRunningProcessesWithValidName(StartProcessName)
                    .Where(p => p.ParentId() == StartedProcessId).ToList();
            processes.AddRange(childProcess);
            return processes;
        }

        private void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Every line is passed on, including the null that marks the end of the stream.
            _logger.LogProcessOutput(StartProcessName, DescriptiveName, e.Data);
        }

        private void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Empty lines and the final null are not logged as errors.
            if (!string.IsNullOrEmpty(e.Data))
            {
                var data = e.Data;
                _logger.LogProcessErrorDataReceived(StartProcessName, DescriptiveName, data);
            }
        }

    }
}
