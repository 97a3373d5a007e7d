/*
 * Turns a CallBack command into instrument text and tracks its callback while the run proceeds.
 * Compile and PrepareInternalInstrumentCallback each take the next id from the run context counter
 * and register a CallbackProxy under it in ActiveCallBacks. Each then emits a line that sends the
 * callback to the callback link. Run waits for pending instrument data and, on error, removes this
 * command's proxy and notifies it through OnExit.
 */
using System;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Commands;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// Class that implements CallBack command.
    /// </summary>
    internal class InstrumentCallBackCommand : InstrumentCommand
    {
        #region Properties
        /// <summary>
        /// Stays -1 until Compile assigns an id from the run context counter.
        /// </summary>
        internal int InstrumentCallBackId { get; private set; }
        #endregion
        #region Methods
        internal InstrumentCallBackCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
            : base(commandName, mdlLine, definition)
        {
            InstrumentCallBackId = -1;
        }

        public override Estimates EstimateRuntimeAndBufferConsumption(EstimationContext context)
        {
            // Arguments[0] is the callback name. For WAIT4TEMP with a second argument, the value
            // is parsed with invariant culture, so "37.5" becomes 37.5, and it is added to the
            // temperature changes used for estimates.
            if (Arguments[0].Value.Equals("WAIT4TEMP", StringComparison.OrdinalIgnoreCase) && Arguments.Count > 1)
            {
                float temperature = float.Parse(Arguments[1].Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
                context.TemperatureChangesBuilder.AddTemperature(temperature);
            }
            return base.EstimateRuntimeAndBufferConsumption(context);
        }

        internal override string Compile(RunContext context)
        {
            // The counter is incremented before use, so a counter at 0 gives id 1.
            context.LatestInstrumentCallbackId++;
            InstrumentCallBackId = context.LatestInstrumentCallbackId;
            string commandName = Arguments[0].Value;
            // Variables are substituted in the name and in each remaining argument before they go
            // into the proxy.
            commandName = context.Variables.SubstituteVariables(commandName, true);
            List<string> arguments = new List<string>();
            for (int i = 1; i < Arguments.Count; i++)
            {
                string argument = Arguments[i].Value;
                argument = context.Variables.SubstituteVariables(argument, true);
                arguments.Add(argument);
            }
            CallbackProxy callbackProxy = new CallbackProxy(this.InstrumentCallBackId, commandName, arguments.ToArray(), context.CurrentCommandBlock.CommandBlockType);
            // A duplicate id is a RuntimeException whose message lists every id currently
            // registered.
            if (!context.DataProcessor.ActiveCallBacks.TryAdd(this.InstrumentCallBackId, callbackProxy))
            {
                throw new RuntimeException("Callback command id " + this.InstrumentCallBackId.ToString(NumberFormatInfo.InvariantInfo) +
                                           " already exists. Used ids: " + string.Join(", ", context.DataProcessor.ActiveCallBacks.Keys));
            }
            // With id 5, no time-control options and callback link id L, the result is "CallBack
            // -i5 -e CALLBACK -rL"; any time-control options are placed between "-e" and "
            // CALLBACK".
            StringBuilder internalCompiledCommand =
                new StringBuilder("CallBack -i" + this.InstrumentCallBackId);
            internalCompiledCommand.Append(" -e");
            AppendSignalGoAheadAndTimeControlOptionsWhenEnabled(context, internalCompiledCommand);
            internalCompiledCommand.Append(" ");
            internalCompiledCommand.Append("CALLBACK");
            internalCompiledCommand.Append(" -r");
            internalCompiledCommand.Append(context.CallbackLink.LinkId);
            AppendTimeControlReferenceCommandWhenEnabled(context, internalCompiledCommand);
            return internalCompiledCommand.ToString();
        }
        /// <summary>
        /// Takes the same id counter and duplicate check as Compile, but uses commandId as the
        /// name, passes no arguments and appends no time-control options.
        /// </summary>
        public static string PrepareInternalInstrumentCallback(RunContext context, string commandId)
        {
            context.LatestInstrumentCallbackId++;
            int instrumentCallBackId = context.LatestInstrumentCallbackId;
            CallbackProxy callbackProxy = new CallbackProxy(instrumentCallBackId, commandId, new string[]{}, context.CurrentCommandBlock.CommandBlockType);
            if (!context.DataProcessor.ActiveCallBacks.TryAdd(instrumentCallBackId, callbackProxy))
            {
                throw new RuntimeException("Callback command id " + instrumentCallBackId.ToString(NumberFormatInfo.InvariantInfo) +
                                           " already exists. Used ids: " + string.Join(", ", context.DataProcessor.ActiveCallBacks.Keys));
            }
            StringBuilder internalCommproCommand = new StringBuilder("CallBack -i");
            internalCommproCommand.Append(instrumentCallBackId);
            internalCommproCommand.Append(" -e ");
            internalCommproCommand.Append("CALLBACK");
            internalCommproCommand.Append(" -r");
            internalCommproCommand.Append(context.CallbackLink.LinkId);
            return internalCommproCommand.ToString();
        }

        internal override void Run(RunContext context)
        {
            base.Run(context);

            // The limit is 30000, reported as TimeoutWaitingForCallback.
            context.WaitForAllPendingInstrumentDataOrFail(30000, MethodRunExitCode.TimeoutWaitingForCallback);

            if (context.ExitCode.IsError || context.State == RunState.Error)
            {
                if (context.ExitCode.Equals(Common.CallbackExitMethod))
                {
                    // If there is the internal exit callback it will fail because COMMPRO in this situation does not process next callback items from local queue
                    // We need to clear the exit code because COMMPRO still processes the COMMPRO command
                    context.ClearExitCode();
                    // state can be set to active by the callback command helper so we need to clear to stop the run
                    context.State = RunState.ExitAfterNextCycle;
                }

                // Cleanup any unfinished callback commands, so that they do not get an OnCompleted.
                CleanupUnfinishedCallBack(context, context.ExitCode);
            }
        }

        /// <summary>
        /// TryRemove makes cleanup happen at most once per id; OnExit receives the given exit code.
        /// </summary>
        internal void CleanupUnfinishedCallBack(RunContext context, ExitCode exitCode)
        {
            CallbackProxy proxy;
            if (context.DataProcessor.ActiveCallBacks.TryRemove(this.InstrumentCallBackId, out proxy))
            {
                proxy.OnExit(context.RunManager, exitCode);
            }
        }
        #endregion
    }
}
