namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides access to Windows API
    /// </summary>
    internal class NativeMethods
    {	
        /// <summary>
        /// Controls thread execution and allows to disable power managements such as hibernation and screen saver
        /// </summary>
        /// <param name="esFlags">combination of flags indicates which state should the current thread support and hence not be interrupted by Windows system</param>
        /// <returns>the previous system settings</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        public static extern ThreadExecutionState SetThreadExecutionState(ThreadExecutionState esFlags);

        /// <summary>
        /// Thread execution state enumeration. Defines the configuration in which a thread in Windows system should be running.
        /// </summary>
        [FlagsAttribute]
        public enum ThreadExecutionState : uint
        {
            /// <summary>
            /// requires away mode
            /// </summary>
            EsAwaymodeRequired = 0x00000040,
            /// <summary>
            /// the other states to persist until the next call with EsContinues flag
            /// </summary>
            EsContinuous = 0x80000000,
            /// <summary>
            /// System needs to be running
            /// </summary>
            EsSystemRequired = 0x00000001
        }
    }
}
