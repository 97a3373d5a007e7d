using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.MethodRun.DynamicCommands;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Instrument callback instance interface
    /// </summary>
    public class InstrumentCallback : IInstrumentCallback
    {
        /// <summary>
        /// The name and argument list are held as passed in. Arguments exposes the same array, so
        /// changes made by the caller after construction show through.
        /// </summary>
        private readonly CallbackProxy _proxy;
        private readonly AddCommandManager _addCommandManager;
        private readonly AppendMainMdlManager _appendMainMdlManager;
        private readonly string[] _arguments;
        #region Public and Internal Interface

        /// <summary>Gets or sets a value indicating whether [allow cross thread events].</summary>
        /// <value>
        /// 	<c>true</c> if [allow cross thread events]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCrossThreadEvents { get; set; }

        /// <summary>
        /// Sent when the instrument will terminate the callback process due to an unexpected situation such as an instrument error. After this event,
        /// there will be no more notification from the instrument that the callback process is terminating. However, the callback binary will most probably receive an
        /// ungraceful termination command soon after.<br/>
        /// Callback only
        /// </summary>
        public event EventHandler<CallbackUnexpectedExitEventArgs> UnexpectedExit;

        /// <summary>
        /// Used by CallbackProxy to be able to send UnexpectedExit from a different thread, without CallbackProxy
        /// having to be involved in thread dispatching.
        /// </summary>
        internal EventHandler<CallbackUnexpectedExitEventArgs> UnexpectedExitEventHandler => UnexpectedExit;

        /// <summary>
        /// Sent when the mdlCommands requested in a StartMdlCommands are actually executed
        /// and thus ready to run.
        /// </summary>
        public event EventHandler<ReadyEventArgs> MdlCommandsReady;

        /// <summary>Gets name of the callback.</summary>
        public string Name { get; protected set; }

        /// <summary>Gets the callbac arguments. The instance's internal copy is returned, so do no modify.</summary>
        public IReadOnlyList<string> Arguments => _arguments;

        /// <summary>Gets the callback command line.</summary>
        public string CommandLine
        {
            get
            {
                // Builds the name followed by each argument with a single space before it. For
                // name "cb" and arguments ["a","b"] this gives "cb a b". With no arguments it
                // gives just the name.
                var retval = new StringBuilder(Name);
                foreach (var argument in Arguments)
                {
                    retval.Append(" ");
                    retval.Append(argument);
                }

                return retval.ToString();
            }
        }

        /// <summary>Gets a value indicating whether finishing callback is allowed. Always true unless instrument does not allow <c>ExitCycle</c>.</summary>
        public bool IsExitCycleAllowed => _proxy.AllowExitCycle;

        /// <summary>Gets a value indicating whether cycle data is valid. Only in instrument simulator mode, cycle data may be simulated.</summary>
        public bool IsCycleDataValid => _proxy.IsCycleDataValid;

        /// <summary>Gets a value indicating whether callback should continue execution. Always true unless instrument tries to terminate callback.</summary>
        public bool IsAlive => _proxy.IsAlive;

        /// <summary>Gets a value indicating whether instrument is trying to terminate the callback.</summary>
        public bool IsTerminating => _proxy.IsTerminating;

        /// <summary>
        /// Gets an unique Id assigned to the callback by the instrument. THIS ONLY VALID FOR <c>INSTRUMENT</c> TYPE OF INSTRUMENT CALLBACKS, WHERE THE INSTRUMENT SENDS
        /// <c>IDENTIFY 1</c> BEFORE THE CALLBACK IMMEDIATELY EXITS THE CALLBACK. NOT USED FOR CALLBACKS RUN BY THE INSTRUMENT COMPUTER, WHERE FROM THE RUN MANAGEMENT POINT OF VIEW
        /// THE CALLBACK IS RUNNING LOCALLY, AND NOT ON THE TIMELINE OF THE INSTRUMENT.
        /// </summary>
        /// <value>The instrument call back id.</value>
        internal int InstrumentCallBackId => _proxy.InstrumentCallBackId;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentCallback"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="addCommandManager">The add command manager.</param>
        /// <param name="appendMainMdlManager">The append main MDL manager.</param>
        internal InstrumentCallback(string name,
                                    string[] arguments,
                                    CallbackProxy proxy,
                                    AddCommandManager addCommandManager,
                                    AppendMainMdlManager appendMainMdlManager)
        {
            Name = name;
            _arguments = arguments;
            _proxy = proxy;
            _addCommandManager = addCommandManager;
            _appendMainMdlManager = appendMainMdlManager;
            // Registration with the add-command manager happens last, once every field is
            // assigned, so the manager only ever sees a fully built callback.
            addCommandManager.OnCallBackStart(this);
        }

        /// <summary>
        /// Finishes the callback process with a specified reason that will be detailed by the method run error code.<br/>
        /// Callback only
        /// </summary>
        /// <param name="how">How to exit</param>
        public void ExitCommand(HowToExit how)
        {
            _proxy.Exit(how);
            // This is recorded only after the proxy call returns. If Exit throws, ToString keeps
            // showing the previous exit text.
            _debugExitedWith = how.ToString();
        }

        /// <summary>
        /// Finishes the callback process. Same as <c>ExitCommand(HowToExit.ExitCommand)</c>.<br/>
        /// When a ExitCommand command is performed, the callback binary should exit.<br/>
        /// Callback only<br/>
        /// </summary>
        public void ExitCommand()
        {
            this.ExitCommand(HowToExit.ExitCommand);
        }

        /// <summary>Finishes the callback process with an error with a specified error code. The exit code with the HowToExit.ExitError reason will correspond to the specified multi-part error code (eg. 100:2).<br/>
        /// Callback only</summary>
        /// <param name="errorCodePrefix">The error code prefix.</param>
        /// <param name="errorCode">The error code.</param>
        public void ExitCommand(int errorCodePrefix, uint errorCode)
        {
            _proxy.Exit(errorCodePrefix, errorCode);
            // The invariant culture keeps the prefix:code text stable across locales. For example,
            // 65001 and 91 become "65001:91".
            this._debugExitedWith = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", errorCodePrefix, errorCode);
        }

        /// <summary>
        /// Inserts commands into the main sequence (instead of just calling a sequence using the Sequence instrument command).<br/>
        /// This method returns immediately, and you should eventually call the method 
        /// ExitCommand after StartMdlCommands, because otherwise the instrument might stay in a busy state.<br/>
        /// The commands you send this way will be inserted in the current position in the main method, so if the callback is running
        /// at the beginning of a cycle, then the commands will be executed at the beginning. In a similar manner if commands
        /// are inserted by a callback during a surface preparation procedure, then the commands will be inserted within the surface
        /// preparation as opposed to after the procedure finishes.<br/>
        /// Callback only
        /// </summary>
        /// <param name="mdlCommands">The mdl commands.</param>
        public void StartMdlCommands(string mdlCommands)
        {
            // The dispatcher of the calling thread is captured here and comes back as the argument
            // of OnMdlCommandsReady. MdlCommandsReady can then be raised on the thread that
            // started the commands.
            _addCommandManager.StartMdlCommands(mdlCommands, OnMdlCommandsReady, Dispatcher.CurrentDispatcher);
        }

        /// <summary>
        /// Starts the mdl commands as an async task.<br/>
        /// Callback only
        /// </summary>
        /// <param name="mdlCommands">The MDL commands.</param>
        /// <returns>Task</returns>
        /// <exception cref="MethodRunException">Command returned erro code indicating failure, exception includes the instrument error code.</exception>
        public Task StartMdlCommandsAsync(string mdlCommands)
        {
            // Only one awaitable request may be pending at a time. The source is cleared in
            // OnMdlCommandsReady before the task completes.
            if (_taskCompletionSource != null)
            {
                throw new MethodRunException(MethodRunExitCode.CallbackMdlCommandsAsyncAlreadyRunning);
            }

            // The source must be set before StartMdlCommands runs. Otherwise the ready handler
            // could find it null and raise the event instead of completing the task.
            _taskCompletionSource = new TaskCompletionSource<ExitCode>();
            this.StartMdlCommands(mdlCommands);
            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// Estimates the runtime and buffer consumption by running a sequence on the instrument.<br/>
        /// Callback only
        /// </summary>
        /// <param name="mdlCommands">The MDL commands to estimateor null for no-commands (mostly for testing).</param>
        /// <returns>Estimates.</returns>
        public Estimates EstimateRuntimeAndBufferConsumption(string mdlCommands)
        {
            return _addCommandManager.EstimateRuntimeAndBufferConsumption(mdlCommands);
        }

        /// <summary>
        /// Handles MdlCommandsReady event of the _addCommandManager control.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <param name="exitCode">Command exit code</param>
        private void OnMdlCommandsReady(object argument, ExitCode exitCode)
        {
            // Any failed command set also ends the callback with the fixed code 65001:91. This
            // happens before the task or event is notified, whichever path follows.
            if (exitCode.IsError)
            {
                ExitCommand(65001, 91u);
            }

            if (_taskCompletionSource != null)
            {
                // The field is cleared before the task completes, so a continuation that runs
                // inline can call StartMdlCommandsAsync again without hitting the already-running
                // check.
                var tcs = _taskCompletionSource;
                _taskCompletionSource = null;
                if (exitCode.IsError)
                {
                    // On failure the awaiting caller sees a MethodRunException carrying the
                    // instrument exit code, not a faulted result value.
                    tcs.SetException(new MethodRunException(exitCode));
                }
                else
                {
                    tcs.SetResult(exitCode);
                }
            }
            else
            {
                // The event is raised only when no awaitable request is pending. A single
                // completion never produces both a task result and an event.
                var eh = MdlCommandsReady;
                if (eh != null)
                {
                    // The argument is always the dispatcher captured in StartMdlCommands. Passing
                    // anything else here would make this cast fail.
                    var dispatcher = (Dispatcher)argument;
                    // The handler runs synchronously when already on the starting thread, or when
                    // cross-thread events are explicitly allowed. Otherwise it is queued to the
                    // starting dispatcher and runs later.
                    if (dispatcher.CheckAccess() || this.AllowCrossThreadEvents)
                    {
                        eh(this, new ReadyEventArgs(exitCode));
                    }
                    else
                    {
                        dispatcher.BeginInvoke(DispatcherPriority.Normal, eh, this, new ReadyEventArgs(exitCode));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts commands at the end of the current cycle, just before closing lids, etc.<br/>
        /// The effect of this command is similar to what was previoulsy provided by the CloseInstrument command, You should in case call the 
        /// method ExitCommand after ExitAndAppendMainMdlCommands , because otherwise the instrument might stay in a busy state.<br/>
        /// Callback only
        /// </summary>
        /// <param name="mdlCommands">The mdl commands.</param>
        public void ExitAndAppendMainMdlCommands(string mdlCommands)
        {
            // The commands are handed to the append manager first, and only then does the callback
            // exit. The exit always uses HowToExit.ExitCommand.
            _appendMainMdlManager.AppendMainMdlCommands(mdlCommands);
            ExitCommand(HowToExit.ExitCommand);
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var result = new StringBuilder(this.CommandLine);
            // The invariant culture keeps the boolean text independent of locale. The exit line is
            // empty until one of the ExitCommand overloads has run.
            result.AppendFormat(CultureInfo.InvariantCulture, "\r\nIsExitCycleAllowed={0}", IsExitCycleAllowed);
            result.Append("\r\nExit: ");
            result.AppendLine(_debugExitedWith);
            return result.ToString();
        }

        /// <summary>Task completion source for StartMdlCommandsAsync.</summary>
        private TaskCompletionSource<ExitCode> _taskCompletionSource;

        /// <summary>Self debugging, not important.</summary>
        private string _debugExitedWith = "";
    }
}
