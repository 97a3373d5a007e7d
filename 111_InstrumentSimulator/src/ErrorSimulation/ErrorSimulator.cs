/*
 * Repeatedly kills an instrument process with a given error code on a background task. Each pass
 * runs PROCS through InstrumentRun, asks the IProcessIdFinder for an id and sends a Kill shell
 * command with the code. Cancel sets a flag that the loop checks before and after each pass.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator.ErrorSimulation
{
    public class ErrorSimulator
    {
        private readonly InstrumentRun _runner;
        private bool _abort;
        private readonly IProcessIdFinder _processIdFinder;

        public Task Task { get; private set; }

        public ErrorSimulator(InstrumentAddress address, IProcessIdFinder processIdFinder)
        {
            _processIdFinder = processIdFinder;
            _runner = new InstrumentRun(address);
            _processIdFinder = processIdFinder;
        }

        /// <summary>
        /// The loop ends on Cancel, on a failed PROCS, after the eleventh failed kill, or when a
        /// process was found before and no longer is; failed kills are counted over the whole run,
        /// not in a row.
        /// </summary>
        private void DoTerminateWithErrorCode(string errorCode)
        {
            bool foundProcess = false;
            int failedKillCount = 0;
            for (; !_abort;)
            {
                string procOutput;
                ExitCode ec;
                if (!_runner.TryRunCommand("PROCS", 10000, out ec, out procOutput))
                    return; // connection restart in progress

                int processId;
                if (_processIdFinder.TryFindProcessId(procOutput, out processId))
                {
                    // Found condition: kill!
                    if (!_runner.TryRunCommand(string.Format(CultureInfo.InvariantCulture, "SHELL -x Kill {0} -f{1}", processId, errorCode), 20000, out ec))
                    {
                        failedKillCount++;
                        if (failedKillCount > 10) // 1 second
                            return;
                    }
                    foundProcess = true;
                }
                else if (foundProcess)
                {
                    return; // Change in instrument settings: TempTray used and not any more
                }

                // Checked again so that a Cancel made while a command ran skips the pause.
                if (_abort)
                    return;
                Thread.Sleep(100);
            }
        }

        public void StartTerminatingProcessWithErrorCode(string errorCode)
        {
            // Cleared so that a simulator cancelled earlier can start again; otherwise the new
            // task would end at once.
            _abort = false;
            Task = Task.Factory.StartNew(() => DoTerminateWithErrorCode(errorCode));
        }

        public void Cancel()
        {
            _abort = true;
        }
    }
}
