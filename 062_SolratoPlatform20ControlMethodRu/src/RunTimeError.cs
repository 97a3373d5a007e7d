/*
 * Builds method-run exit codes with first value 65001 and keeps one process-wide low-priority
 * error. The run engine clears that error when a run starts and uses it at the end only when the
 * run has no other error. CatchAndReport turns any exception from an action into a client event
 * plus a sticky exit code on the context. RunTimeErrorState reads and writes a context's exit code
 * through a small wrapper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun
{
    internal static class RunTimeError
    {
        /// <summary>
        /// Static, so it is shared by every run in the process; the first queued error stays until
        /// ClearLowPriorityError.
        /// </summary>
        public static ExitCode PendingLowPriorityExitCode;

        public static void QueueLowPriorityError(MethodRunExitCode errorCode)
        {
            // Do not overwrite existing
            if (!PendingLowPriorityExitCode.IsError)
            {
                PendingLowPriorityExitCode = Create(errorCode);
            }
        }

        public static void ClearLowPriorityError()
        {
            PendingLowPriorityExitCode = ExitCode.NoError;
        }

        public static ExitCode Create(MethodRunExitCode errorCode)
        {
            return new ExitCode(65001, (uint)errorCode);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void CatchAndReport(Action methodToGuard, RunContext context, MethodRunExitCode useExitCodeOnError)
        {
            try
            {
                methodToGuard();
            }
            catch (Exception theException)
            {
                context.ClientEventDispatcher.FireUnhandledException(theException);
                context.ExitCode = Create(useExitCodeOnError);
            }
        }
    }

    /// <summary>
    /// Forwards reads and writes to the context, so writes follow its rule of keeping the first
    /// error and moving Running to Error.
    /// </summary>
    internal class RunTimeErrorState
    {
        private readonly RunContext _context;

        public RunTimeErrorState(RunContext context)
        {
            _context = context;
        }

        public ExitCode ExitCode
        {
            get
            {
                return _context.ExitCode;
            }
            set
            {
                _context.ExitCode = value;
            }
        }
    }
}
