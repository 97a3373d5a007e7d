/*
 * Sends each trace line, with a newline added, to the debugger output through the kernel32
 * OutputDebugString call. Any failure of that call is swallowed, so it never reaches the tracer.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrato.InstrumentCommunication.Trace
{
    // logs to debug-out window, usually in VS
    public class LogDebugWriter : LogWriterBase
    {
        [DllImport("kernel32.dll")]
        private static extern void OutputDebugString(string lpOutputString);
     
        protected override void WriteLine(string message)
        {
            try
            {
                OutputDebugString(message + Environment.NewLine);
            }
            catch
            {
                // ignored
            }
        }
    }
}
