/*
 * Calls a ProgBase block from a method line. At prerun, TryPassParameterValues reads one token for
 * each non-internal variable of the called block, checks it and stores its text. At run time, Run
 * passes those stored values to the called block, copies this call's tray index to it and runs it.
 * The estimator passes the same values before asking the called block for its estimates.
 * TryPassParameterValues and Run make this call the context's current command block and restore
 * the previous one in finally, so nested blocks see the right caller.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Globalization;
    using Solrato.Platform20.Control.MethodRun.Utils;
    using Solrato.Platform20.Control.MethodRun.Commands;

    internal class ProgCallBase : CommandBlock
    {
        /// <summary>
        /// Called block; it is shared by every call to it, so each call pushes its own values
        /// before running or estimating.
        /// </summary>
        protected ProgBase myProg;
        /// <summary>
        /// Raw parameter tokens in the order of the called block's non-internal variables; Run and
        /// the estimator pass them on as they are.
        /// </summary>
        protected List<string> myParameterValues = new List<string>();

        public ProgCallBase(ProgBase callProg, string commandName, string mdlLine)
            : base(commandName, mdlLine)
        {
            this.myProg = callProg;
            // Takes the tray index the called block holds when this call is built; Run copies it
            // back before running.
            CurrentTrayIndex = this.myProg.CurrentTrayIndex;
            TriggersMethodPreparation = true;
        }

        public bool TryPassParameterValues(StringParser parser, PrerunContext context, ref MdlErrorMessage errorMessage)
        {
            string token;
            string theErrorMessage = null;
            // Saved so that the finally block can restore the caller's current block on every
            // return path.
            CommandBlock savedCurrentCommandBlock = context.CurrentCommandBlock;

            try
            {
                // Set before the syntax checks so that IsSyntaxOk resolves names against this call
                // rather than the enclosing block.
                context.CurrentCommandBlock = this;
                foreach (Variable param in this.myProg.Variables)
                {
                    // Internal variables take no token. For example, with variables (A, internal
                    // B, C) and the line "x y", A gets "x" and C gets "y".
                    if (!param.IsInternalVariable)
                    {
                        if (!parser.TryGetNextToken(out token))
                        {
                            errorMessage = new MdlErrorMessage(parser, "Missing parameter");
                            return false;
                        }
                        if (!param.IsSyntaxOk(token, context, ref theErrorMessage))
                        {
                            errorMessage = new MdlErrorMessage(parser, theErrorMessage);
                            return false;
                        }
                        this.myParameterValues.Add(token);
                    }
                }

                // Every token must be used; a line with more tokens than non-internal variables
                // fails here.
                if (!parser.IsEndReached())
                {
                    errorMessage = new MdlErrorMessage(parser, "Too many parameters");
                    return false;
                }
            }
            finally
            {
                context.CurrentCommandBlock = savedCurrentCommandBlock;
            }
            return true;
        }

        internal override void Run(RunContext context)
        {
            this.TraceItem.State = MethodTraceState.Running;
            context.RunManager.MainMethodTraceItems.FireItemUpdated(this.TraceItem);

            CommandBlock savedCurrentCommandBlock = context.CurrentCommandBlock;
            try
            {
                context.CurrentCommandBlock = this;
                // Values are pushed at run time because the shared called block may have received
                // other values from another call in the meantime.
                MethodRun.MethodRunExitCode returnCode = this.myProg.PassParameterValues(this.myParameterValues);
                if (returnCode != MethodRun.MethodRunExitCode.None)
                {
                    // A failed hand-over records the exit code, but the called block is still run
                    // below.
                    context.ExitCode = RunTimeError.Create(returnCode);
                }
                if (CurrentTrayIndex.HasValue) //handle case like: PROG "%PROG_DIR%PROG.SP" %TRAYCONFIG%
                {
                    this.myProg.CurrentTrayIndex = CurrentTrayIndex;
                }
                this.myProg.Run(context);
            }
            finally
            {
                context.CurrentCommandBlock = savedCurrentCommandBlock;
            }

            this.TraceItem.State = MethodTraceState.Completed;
            context.RunManager.MainMethodTraceItems.FireItemUpdated(this.TraceItem);
        }

        /// <summary>
        /// Estimates the run time and buffer consumption of the PROG call, including all children.
        /// </summary>
        /// <param name="context">Context to be used in estimation of runtime and buffer consumption.</param>
        /// <returns>Estimates for runtime and buffer consumption of the command.</returns>
        public override RuntimeAndBuffer.Estimates EstimateRuntimeAndBufferConsumption(RuntimeAndBuffer.EstimationContext context)
        {
            try
            {
                if (context.Logger.IsDebugEnabled)
                {
                    string commandLine = this.TraceItem.Line.Trim();
                    context.Logger.Debug(new string('-', 80));
                    context.Logger.Debug(commandLine);
                }

                // Cost of the call line itself; the called block's estimate is added to it below.
                this.RuntimeAndBufferConsumptionEstimates = RuntimeAndBufferConsumptionFormulas.Calculate(context, this.Arguments, null);

                // The estimate of the called block is evaluated against its own variables, filled
                // from this call's values, and is cleared again in finally.
                context.Variables = this.myProg.Variables;
                this.myProg.PassParameterValues(myParameterValues);

                RuntimeAndBufferConsumptionEstimates.Add(this.myProg.EstimateRuntimeAndBufferConsumption(context));

                return this.RuntimeAndBufferConsumptionEstimates;
            }
            finally
            {                
                context.Variables = null;

                if (context.Logger.IsDebugEnabled)
                {
                    context.Logger.Debug("END".PadRight(80, '-'));
                    context.Logger.Debug(string.Format(CultureInfo.InvariantCulture, "  {0}", this.RuntimeAndBufferConsumptionEstimates));
                    context.Logger.Debug(new string('-', 80));
                }
            }
        }
    }
}
