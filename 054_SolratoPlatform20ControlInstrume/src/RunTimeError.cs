namespace Solrato.Platform20.Control.InstrumentManagement
{
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.InstrumentManagement.Handlers;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

    /// <summary>Helper providing error reporting from instrument management</summary>
    /// <remarks>Create in every instrument management method</remarks>
    internal class RunTimeError
    {
        /// <summary>The error reporter used throughout an instance of the instrument management</summary>
        private static IErrorReporter _errorReporter;

        /// <summary>Set the error handler to use</summary>
        /// <param name="errorReporter"></param>
        public static void SetErrorReporter(IErrorReporter errorReporter)
        {
            // Static, so one reporter serves every instance; it must be set before the overloads
            // that do not check for null.
            _errorReporter = errorReporter;
        }

        /// <summary>
        /// This is a translation and forwarding helper to translate a specific execution error into an activity internal and report it to the error reporter
        /// </summary>
        /// <param name="contextMessage"></param>
        /// <param name="exitCode"></param>
        public static void ReportError(string contextMessage, Solrato.InstrumentCommunication.ExitCode exitCode)
        {
            // If it was an abort or offline, no error should appear
            if (exitCode.IsAborted || exitCode.IsOffline)
            {
                return;
            }

            InstrumentActivityError activityError = new InstrumentActivityError(exitCode);

            // if for some reaons no reporter is set at this time, do just nothing
            if (null != _errorReporter)
            {
                _errorReporter.ReportError(contextMessage, activityError.CreateErrorMessage());
            }
        }

        /// <summary>
        /// Reports an instrument management error unless it is OK
        /// </summary>
        /// <param name="contextMessage"></param>
        /// <param name="errorCode"></param>
        public static void ReportError(string contextMessage, InstrumentManagerExitCode errorCode)
        {
            // OK is not an error, so nothing is reported.
            if (InstrumentManagerExitCode.None == errorCode)
            {
                return;
            }

            InstrumentActivityError activityError = new InstrumentActivityError(CreateExitCode(errorCode));
            _errorReporter.ReportError(contextMessage, activityError.CreateErrorMessage());
        }

        /// <summary>
        /// Reports the error of a failed activity, if any
        /// </summary>
        /// <param name="failedActivity"></param>
        public static void ReportError(IInstrumentActivityInternals failedActivity)
        {
            // An activity without an error is skipped, so callers may pass any finished activity.
            if (null == failedActivity.Error)
            {
                return;
            }

            _errorReporter.ReportError(failedActivity.Information, failedActivity.Error.CreateErrorMessage());
        }

        /// <summary>
        /// This is a translation and forwarding helper to translate a specific execution error into an activity internal and report it to the error reporter
        /// </summary>
        /// <param name="contextMessage"></param>
        /// <param name="exitCode"></param>
        public static AbortRetry ReportErrorAndWaitForAbortOrRetry(string contextMessage, Solrato.InstrumentCommunication.ExitCode exitCode)
        {
            InstrumentActivityError activityError = new InstrumentActivityError(exitCode);

            // Blocks until the reporter returns the abort or retry decision.
            return _errorReporter.ReportErrorAndWaitForAbortOrRetry(contextMessage, activityError.CreateErrorMessage());
        }

        /// <summary>
        /// Forwards an error message to the error reporter and waits for the abort or retry decision
        /// </summary>
        /// <param name="contextMessage"></param>
        /// <param name="errorMessage"></param>
        public static AbortRetry ReportErrorAndWaitForAbortOrRetry(string contextMessage, string errorMessage)
        {
            return _errorReporter.ReportErrorAndWaitForAbortOrRetry(contextMessage, errorMessage);
        }

        /// <summary>
        /// Creates an exit code from this implementation error source
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static Solrato.InstrumentCommunication.ExitCode CreateExitCode(InstrumentManagerExitCode errorCode)
        {
            // Every instrument management code uses this fixed source number, with the enum value
            // as the code.
            return new Solrato.InstrumentCommunication.ExitCode(65100, (uint)errorCode);
        }

        /// <summary>
        /// Creates an activity error from this implementation error source
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static InstrumentActivityError CreateActivityError(InstrumentManagerExitCode errorCode)
        {
            return new InstrumentActivityError(CreateExitCode(errorCode));
        }

        /// <summary>
        /// Create an exit code for an abort situation from this implementation error source
        /// </summary>
        /// <returns></returns>
        public static Solrato.InstrumentCommunication.ExitCode CreateAbortedExitCode()
        {
            // The abort exit code uses the same source number as CreateExitCode.
            return new Solrato.InstrumentCommunication.ExitCode(
                65100,
                2,
                2u);
        } 
    }
}
