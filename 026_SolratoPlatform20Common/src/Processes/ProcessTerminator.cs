using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Solrato.Platform20.Common.Processes
{
    public class ProcessTerminator
    {
        private delegate bool ConsoleCtrlDelegate(uint ctrlType);
        internal const int CtrlCEvent = 0;

        [DllImport("kernel32.dll")]
        internal static extern bool GenerateConsoleCtrlEvent(uint dwCtrlEvent, uint dwProcessGroupId);

        // When detaching / attaching the first error was: "Access is denied."
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        internal static extern bool FreeConsole();

        [DllImport("kernel32.dll")]
        private static extern bool SetConsoleCtrlHandler(ConsoleCtrlDelegate handlerRoutine, bool add);

        /// <summary>
        /// The caller leaves its own console first, because AttachConsole fails while a console is
        /// already attached.
        /// </summary>
        public static void SendCtrlCToProcessFromDedicatedConsoleProcess(int processId)
        {
            var process = ProcessUtils.GetRunningProcessById(processId);
            if (process != null)
            {
                FreeConsole();
                SendCtrlCToProcess(process);
            }
        }

        public static void SendCtrlCToProcess(Process p)
        {
            // The event only reaches processes on the same console, so the caller attaches to the
            // target's console first.
            if (AttachConsole((uint)p.Id))
            {
                // Passing null with true makes this process ignore Ctrl-C, so the event sent to
                // the shared console does not stop the caller.
                SetConsoleCtrlHandler(null, true);
                try
                {
                    // The GenerateConsoleCtrlEvent function has two limitations. 
                    // - as documented in the msdn, the function cannot selectively choose between Control-C and Control-Break - you can only send the same thing to all consumers of the console session. 
                    // - As documented in the MSDN the process receiving the event must be in the same console as the calling process.
                    if (!GenerateConsoleCtrlEvent(CtrlCEvent, 0))
                    {
                        return;
                    }
                    // Blocks with no timeout until the target exits.
                    p.WaitForExit();
                }
                finally
                {
                    FreeConsole();
                    // The handler is restored only after the console is released; with the reverse
                    // order, the caller could still be hit by the event.
                    SetConsoleCtrlHandler(null, false);
                }
            }
            else
            {
                var error = (uint)Marshal.GetLastWin32Error();
                throw new InvalidOperationException(
                    $"AttachConsole failed with error code {error}. Failed to send Ctrl-C to process '{p.ProcessName}' with ID '{p.Id}'.");
            }
        }
    }
}
