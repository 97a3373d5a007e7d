/*
 * Keeps the first error exit code reported from background work and can end the run when that
 * error arrives.
 */
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class BackgroundExitCodeManager
    {
        public bool TerminateRunOnErrors { get; set; }
        public void Clear()
        {
            this._exitCode.Clear();
            this.TerminateRunOnErrors = false;
        }
        public BackgroundExitCodeManager(MethodRunManager runManager)
        {
            this._runManager = runManager;
        }
        public ExitCode ExitCode
        {
            get { return this._exitCode; }
            // Non-error codes are ignored, and a stored error is never replaced until Clear, so
            // the first error wins; only at that point, if TerminateRunOnErrors is set, is the run
            // ended with it.
            set 
            {
                if (!value.IsError)
                {
                    return;
                }
                if (this._exitCode.IsError)
                {
                    return;
                }
                this._exitCode = value;

                if (this.TerminateRunOnErrors)
                {
                    this._runManager.TerminateWithError(value);
                }
            }
        }
        private MethodRunManager _runManager;
        private ExitCode _exitCode;
    }
}
