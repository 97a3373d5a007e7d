/*
 * Reports the end of a method run. It holds the method, the MDL recorded for replay, the final
 * exit code and any exception. The constructor adjusts the exit code so that any exception or
 * abort always counts as an error. ErrorMessage then prefers the exit code text over the exception
 * text.
 */
using System;
using System.Text;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Method run stopped event args.
    /// </summary>
    public class RunReadyEventArgs : MethodBaseEventArgs
    {
        /// <summary>
        /// These two constants identify the one exit code that ErrorMessage does not turn into
        /// text.
        /// </summary>
        private const ushort RunTimeErrorFacility = 65001;
        private const int MethodCommandInterceptorAbortedCode = 13;

        private readonly Exception _runException;
        private ExitCode _exitCode;

        #region Edit Properties

        public MdlMethod Method { get; }

        public string RecordedMdl { get; }

        public ExitCode ExitCode => _exitCode;

        public Exception RunException => _runException;

        public bool Aborted { get; }

        /// <summary>
        /// Returns true if the run could not continue
        /// </summary>
        /// <remarks>Error may occur for many different MethodRun.ExitCodes, including MethodRun.Exitcodes.UserStopped</remarks>
        public bool IsError => ExitCode.IsError || _runException != null;

        /// <summary>
        /// For an error exit code other than that one, this returns the code's text. Otherwise it
        /// returns the exception text, or null when there is no exception.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (ExitCode.IsError)
                {
                    if (!ExitCode.Equals(RunTimeErrorFacility, MethodCommandInterceptorAbortedCode)) // Do not translate MethodCommandInterceptorAborded, since a error dialog would exist if pointer with user defined message.
                    {
                        return ExitCode.ToString();
                    }
                }
                return _runException?.ToString();
            }
        }

        #endregion Edit Properties

        #region Helpers
        
        /// <summary>
        /// Joins the replay-block MDL and then the append-main MDL, each followed by a line break.
        /// A null or blank part is skipped, so the result is "" when both are empty.
        /// </summary>
        private string GetRecordedMdl(MdlMethod theMethod)
        {
            var replayBlockMdl = theMethod.ReplayBlockManager.GetRecordedMdl() ?? "";
            var AppendMainMdl = theMethod.AppendMainMdlManager.GetRecordedMdl() ?? "";

            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(replayBlockMdl))
            {
                sb.AppendLine(replayBlockMdl);
            }

            if (!string.IsNullOrWhiteSpace(AppendMainMdl)) 
            {
                sb.AppendLine(AppendMainMdl);
            }

            return sb.ToString();
        }

        #endregion Helpers

        public RunReadyEventArgs(MdlMethod theMethod, object theClientMethodData, ExitCode theExitCode, Exception theException, bool aborted) : base()
        {
            Method = theMethod;
            RecordedMdl = GetRecordedMdl(theMethod);

            ClientMethodData = theClientMethodData;
            _exitCode = theExitCode;
            Aborted = aborted;

            // Just in case the exception is thrown by a callback method, before BOX had expierence to do that
            if (theException != null && !theExitCode.IsError) 
            {
                // An exception with a non-error exit code gets the runtime-exception code. Because
                // this check runs first, an aborted run that also threw gets this code too.
                _exitCode = RunTimeError.Create(MethodRunExitCode.RuntimeException);
            }
            // An aborted run whose exit code is still not an error gets the fixed facility code
            // below, so IsError becomes true.
            if (aborted && !_exitCode.IsError)
            {
                _exitCode = new ExitCode(RunTimeErrorFacility, 2, 2u);

            }

            // The exception is kept even when the exit code was already an error.
            _runException = theException;
        }

        #region Create New - Debug only

        public override string ToString()
        {
            var sb = new StringBuilder("ExitCode=");
            sb.Append(_exitCode);
            sb.Append(", Aborted=");
            sb.Append(Aborted);
            sb.Append(", RunException=");
            if (_runException == null)
            {
                sb.Append("null");
            }
            else
            {
                sb.Append(_runException);
            }

            return sb.ToString();
        }

        #endregion Create New - Debug only
    }
}
