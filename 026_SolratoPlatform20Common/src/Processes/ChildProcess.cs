/*
 * Starts one external process from ProcessStartData, optionally relaunches it when it exits, stops
 * it, and kills leftover processes that share its start name. Start copies the restart flag and
 * calls TryStartProcess, which wires the Exited and output handlers before launching and stores
 * the Process in _startedProcess. When the process exits, Process_Exited calls RestartProcess as
 * long as the restart flag is set and a process is still stored. Stop clears both, so an exit
 * caused by its own kill does not lead to a relaunch. Output, errors and failures all go to the
 * IProcessLogger given at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Solrato.Platform20.Common.Extensions;

namespace Solrato.Platform20.Common.Processes
{
    public sealed class ChildProcess
    {
        private readonly IProcessLogger _logger;
        /// <summary>
        /// Notified when an exit happens after the retry limit is used up; may be null, in which
        /// case that case is only logged.
        /// </summary>
        private readonly IRestartAtExitErrorCallback? _restartAtExitErrorCallback;
        /// <summary>
        /// When set, Stop calls this instead of killing the process by its ID.
        /// </summary>
        private readonly Action? _stopAction;

        private Process? _startedProcess;
        /// <summary>
        /// Decides whether an exit triggers a restart; Start sets it from the start data, Stop
        /// clears it, and RestartProcess checks it again after sleeping.
        /// </summary>
        private bool _isRestartAtExit;
        /// <summary>
        /// Counts restarts over the life of this instance; Start does not reset it, so the limit in
        /// RestartAtExitParameters covers all exits since construction.
        /// </summary>
        private int _restartAtExitCount;

        public ChildProcess(ProcessStartData processStartData, IProcessLogger logger) : this(processStartData, logger, null, null) { }

        public ChildProcess(ProcessStartData processStartData, IProcessLogger logger, IRestartAtExitErrorCallback? restartAtExitErrorCallback, Action? stopAction)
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
                try
                {
                    // Reading Process.Id can throw, for example when no process is associated; any
                    // exception here turns into null instead of reaching the caller.
                    return _startedProcess?.Id;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public bool IsStarted => _startedProcess is not null;

        private void SetStartedProcess(Process startedProcess) => _startedProcess = startedProcess;

        private void ClearStartedProcess() => _startedProcess = null;

        public Process? StartedProcess()
        {
            return _startedProcess;
        }

        public void SendInputCommand(string command)
        {
            // Precondition: a process must be stored, or the null-forgiving access throws.
            // Standard input is always redirected, so this works whether or not output logging is
            // on.
            _startedProcess!.StandardInput.WriteLine(command);
            // Flush StandardInput to submit the command
            _startedProcess.StandardInput.Flush();
        }

        public StartProcessResult Start()
        {
            // Read again on every Start, so a Start after Stop turns restarting back on.
            _isRestartAtExit = ProcessStartData.IsRestartAtExit;

            return TryStartProcess();
        }

        private StartProcessResult TryStartProcess()
        {
            try
            {
                // UseShellExecute must be false for the stream redirection and the user
                // credentials to take effect; EnableRaisingEvents is what makes the Exited event
                // fire at all.
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = ProcessStartData.ExecutableFileFullPath,
                        Arguments = ProcessStartData.Arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        LoadUserProfile = ProcessStartData.LoadProfile,
                        RedirectStandardOutput = ProcessStartData.IsProcessOutputLogEnabled,
                        RedirectStandardError = ProcessStartData.IsProcessOutputLogEnabled,
                        RedirectStandardInput = true, // Always redirect std input so that tests can designate a shutdown command
                        Domain = ProcessStartData.Domain,
                        UserName = ProcessStartData.UserName,
                        Password = ProcessStartData.Password.AsSecureString()
                    },
                    EnableRaisingEvents = true
                };

                // Handlers are attached before Start so that no exit or output line can be missed.
                process.Exited += Process_Exited;
                if (ProcessStartData.IsProcessOutputLogEnabled)
                {
                    process.OutputDataReceived += Process_OutputDataReceived;
                    process.ErrorDataReceived += Process_ErrorDataReceived;
                }

                // Start the process
                process.Start();

                // Save started process
                SetStartedProcess(process);

                // Start to log output and errors
                if (ProcessStartData.IsProcessOutputLogEnabled)
                {
                    // Asynchronous line reading can only begin after the process has started; each
                    // line then arrives through the DataReceived handlers below.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                }

                return CreateStartProcessResult(true);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing executable or bad credentials, is logged and
                // returned as an unsuccessful result instead of thrown; _startedProcess is only
                // set after Start succeeds, so it keeps its earlier value.
                _logger.LogError(ex);

                return CreateStartProcessResult(false);
            }
        }

        private StartProcessResult CreateStartProcessResult(bool isStartSuccessful)
        {
            // A success message carries the process ID; a failure message names only the start
            // name.
            string logMessage = isStartSuccessful
                ? $"Process '{StartProcessName}' with ID {string.Join(" and ", StartedProcessId)} started."
                : $"Failed to start process '{StartProcessName}'.";

            return new StartProcessResult(isStartSuccessful, logMessage);
        }

        public void Stop()
        {
            // Prevent the process from being restarted when it exits
            _isRestartAtExit = false;

            // Clearing the restart flag above comes first because killing the process raises
            // Exited, which would otherwise relaunch it.
            if (IsStarted)
            {
                if (_stopAction is not null)
                {
                    _stopAction();
                }
                else
                {
                    KillProcessById();
                }
            }

            // Runs even when nothing was started, so IsStarted is false after any Stop.
            ClearStartedProcess();
        }

        private void KillProcessById()
        {
            if (StartedProcessId.HasValue)
            {
                // Looks the process up again by ID through ProcessUtils and kills that instance;
                // if no running process has the ID, nothing happens.
                var process = ProcessUtils.GetRunningProcessById(StartedProcessId.Value);
                if (process is not null)
                {
                    KillProcess(process);
                }
            }
        }

        public void StopOrphanWithChildProcesses()
        {
            // Surveying Orphan Child Processes
            StopOrphanWithChildProcesses(this);
        }

        private void StopOrphanWithChildProcesses(ChildProcess processWrapper)
        {
            // ProcessUtils decides which running processes with this start name count as orphans;
            // the list is materialised once so the checks below see the same set.
            var orphanProcesses = ProcessUtils.GetRunningOrphansWithChildProcesses(processWrapper.StartProcessName).ToList();

            // If there are no orphan processes, there is nothing to kill
            if (!orphanProcesses.Any())
            {
                _logger.LogInfo("No orphan process to kill for " + processWrapper.DescriptiveName);
                return;
            }

            // If there's only one orphan process, we can kill it right away
            if (orphanProcesses.Count == 1)
            {
                var orphan = orphanProcesses.First();
                _logger.LogInfo("Killing orphan process for " + processWrapper.DescriptiveName);
                KillProcess(orphan);
            }
            else
            {
                // When other daemons(such as secure agent) start Trainee.exe by CreateProcess()
                // The created child process (Trainee.exe) become orphan process whose parent no longer exists.
                // We need to figure out the parent-child relationships between processes and determine which one is orphan process
                var orphanParents = orphanProcesses.Where(p => p.IsOrphan()).ToList();
                // IsOrphan splits the list into two groups: the first is killed at once, the
                // second only after the one-second pause below.
                var orphanChildren = orphanProcesses.Where(p => !p.IsOrphan()).ToList();

                // Determine orphan parent and kill it
                foreach (var orphan in orphanParents)
                {
                    _logger.LogInfo("Killing orphan parent process for " + processWrapper.DescriptiveName);
                    KillProcess(orphan);
                }

                // Wait for child processes to automatically exit
                Thread.Sleep(1000);

                // Kill remaining orphan child processes
                foreach (var orphan in orphanChildren)
                {
                    _logger.LogInfo("Killing orphan child process for " + processWrapper.DescriptiveName);
                    try
                    {
                        // Only InvalidOperationException is caught here; any other exception
                        // leaves the loop and skips the remaining children.
                        KillProcess(orphan);
                    }
                    catch (InvalidOperationException)
                    {
                        // The child process has already exited on its own.
                        orphan.Dispose();
                    }
                }
            }
        }

        private void KillProcess(Process process)
        {
            // Id and ProcessName are read before Kill because they can no longer be read once the
            // process has exited and its handle is disposed.
            var processId = process.Id;
            var processName = process.ProcessName;

            process.Kill();
            // Blocks until the process has really ended, so the code after KillProcess can count
            // on it being gone.
            process.WaitForExit();
            process.Dispose();

            _logger.LogInfo($"Process '{processName}' with PID {processId} killed.");
        }

        /// <summary>
        /// Raised by Process on a thread other than the caller's, so it can run at the same time as
        /// Stop.
        /// </summary>
        private void Process_Exited(object? sender, EventArgs e)
        {
            // Check if process is required to restart at exit
            if (!_isRestartAtExit)
            {
                return;
            }

            // If process entry is removed, do nothing.
            if (IsStarted)
            {
                RestartProcess();
            }
        }

        private void RestartProcess()
        {
            // Trace with MaxNumberOfRetries 3: the first three exits find the count at 0, 1 and 2,
            // each increments it and relaunches after SleepTimeBeforeRestart; the fourth exit
            // finds 3 and calls MaxNumberOfRetriesExceeded instead.
            int maxNumberOfRetries = ProcessStartData.RestartAtExitParameters.MaxNumberOfRetries;

            _logger.LogError($"Process with name '{StartProcessName}' exited. Trying ({_restartAtExitCount + 1} of {maxNumberOfRetries}) to restart the process...");

            // Cleared before sleeping, so a Stop during the wait finds nothing to kill, and a
            // failed relaunch leaves IsStarted false.
            ClearStartedProcess();

            // Restart process
            if (_restartAtExitCount < maxNumberOfRetries)
            {
                _restartAtExitCount++;

                // Wait before restart
                Thread.Sleep(ProcessStartData.RestartAtExitParameters.SleepTimeBeforeRestart);

                // Stop may have been called during the wait
                if (!_isRestartAtExit)
                {
                    return;
                }

                // A failed relaunch is only logged; no process starts, so no further Exited
                // arrives and no further attempts follow.
                var result = TryStartProcess();
                if (result.IsSuccess)
                {
                    _logger.LogInfo(result.LogMessage);
                }
                else
                {
                    _logger.LogError(result.LogMessage);
                }
            }
            else
            {
                _logger.LogError($"Failed to restart process '{StartProcessName}' since the maximum number of retries ({maxNumberOfRetries}) has been exceeded.");

                _restartAtExitErrorCallback?.MaxNumberOfRetriesExceeded();
            }
        }

        /// <summary>
        /// Returns an empty list when no ID is known or no running process has it. Otherwise the
        /// list holds the started process first, then the running processes with the same start
        /// name whose parent ID equals it; children with other names are not included.
        /// </summary>
        public IEnumerable<Process> GetProcessByIdWithChildren()
        {
            var processes = new List<Process>();

            if (!StartedProcessId.HasValue)
            {
                return processes;
            }

            var process = ProcessUtils.GetRunningProcessById(StartedProcessId.Value);
            if (process is null)
            {
                return processes;
            }
            processes.Add(process);

            var childProcesses = ProcessUtils.GetRunningProcessesWithValidName(StartProcessName).Where(p => p.ParentId() == StartedProcessId).ToList();
            processes.AddRange(childProcesses);

            return processes;
        }

        private void Process_OutputDataReceived(object? sender, DataReceivedEventArgs e)
        {
            _logger.LogProcessOutput(StartProcessName, DescriptiveName, e.Data!);
        }

        private void Process_ErrorDataReceived(object? sender, DataReceivedEventArgs e)
        {
            // Null and empty lines are dropped, including the null that DataReceived delivers when
            // the stream ends.
            if (!string.IsNullOrEmpty(e.Data))
            {
                string errorData = e.Data;
                _logger.LogProcessErrorDataReceived(StartProcessName, DescriptiveName, errorData);
            }
        }
    }
}
