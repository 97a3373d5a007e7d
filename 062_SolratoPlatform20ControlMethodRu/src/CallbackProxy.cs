/*
 * Tracks one instrument callback script from creation through start, exit requests and exit. An
 * exit request becomes a "CallBack -i<id> -a<code>" command queued on the instrument link, but
 * only after the script has registered through OnStart; a request made earlier is stored and sent
 * from OnStart. OnStart, OnExit and both Exit overloads lock on the proxy. The first exit request
 * wins, because later ones see IsTerminating and return.
 */
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.DynamicCommands;
using Solrato.InstrumentCommunication;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun
{
    // Extra class that controls behavior of exit-command / instrument callback.
    // Useful because we want to guard against both sides trying to exit and screwing things
    // up.
    internal class CallbackProxy
    {
        /// <summary>
        /// An exit with ExitCycle is permitted only for callbacks from AProg or SProg blocks; cycle
        /// data is valid only for AProg.
        /// </summary>
        public readonly bool AllowExitCycle;
        public readonly bool IsCycleDataValid;
        private InstrumentLink _instrumentLink;
        /// <summary>
        /// The code chosen by the first Exit call, kept so OnStart can send it when the script
        /// registers late.
        /// </summary>
        private ExitCode _pendingExitCode;

        internal int InstrumentCallBackId { get; }
        public string Name { get; }
        public string[] Arguments { get; }
        public string CommandLine { get; }
        public InstrumentCallback InstrumentCallback { get; private set; }

        /// <summary>
        /// Inidcates whether callback script was able to run callback_utility, start successfully, and registers
        /// with this proxy (which happens in OnStart())
        /// </summary>
        public bool IsAlive { get; private set; }
        public bool IsTerminating { get; private set; }

        public CallbackProxy(int theInstrumentCallBackId, string theName, string[] theArgumenets, CommandBlockTypes calledFromCommandBlockType)
        {
            this.InstrumentCallBackId = theInstrumentCallBackId;
            this.Name = theName;
            this.Arguments = theArgumenets;
            // The name and arguments joined by single spaces, so a name with arguments a and b
            // gives "name a b".
            this.CommandLine = theName + " " + string.Join(" ", theArgumenets);
            this.AllowExitCycle = calledFromCommandBlockType == CommandBlockTypes.AProg || calledFromCommandBlockType == CommandBlockTypes.SProg;
            this.IsCycleDataValid = calledFromCommandBlockType == CommandBlockTypes.AProg;
            this.InstrumentCallback = null;
            this.IsAlive = false;
            this.IsTerminating = false;
        }

        /// <summary>
        /// Once a callback object is stored, OnExit reports an unexpected script exit to the run
        /// manager instead of issuing an exit itself.
        /// </summary>
        public InstrumentCallback CreateInstrumentCallBack(AddCommandManager addCommandManager, AppendMainMdlManager appendMainMdlManager)
        {
            this.InstrumentCallback = new InstrumentCallback(this.Name, this.Arguments, this, addCommandManager, appendMainMdlManager);
            return this.InstrumentCallback;
        }

        internal void OnStart(InstrumentLink callBackLink)
        {
            lock (this)
            {
                // The link is stored first, since a pending exit is queued on it.
                this._instrumentLink = callBackLink;
                this.IsAlive = true;
                if (this.IsTerminating)
                {
                    // An exit requested before the script registered is sent now.
                    StringBuilder exitCmd = new StringBuilder("CallBack -i");
                    exitCmd.Append(this.InstrumentCallBackId);
                    exitCmd.Append(" -a");
                    exitCmd.Append(this._pendingExitCode);

                    this._instrumentLink.QueueCommand(exitCmd.ToString());
                }
            }
        }

        // Called when callback utility script exits.
        // NOTE: this happens not only when a callback is ended, but also after a call to Exit()
        //       has been made.    
        internal void OnExit(MethodRunManager runManager, ExitCode exitCode)
        {
            lock (this)
            {
                // Only a script that was running and had not been told to exit counts as exiting
                // on its own; after any Exit call this branch is skipped.
                if (this.IsAlive && !this.IsTerminating)
                {
                    if (this.InstrumentCallback == null)
                    {
                        // Without a callback object, an error exit is recorded as the run's
                        // background exit code and requests ExitMethod, while a clean exit
                        // requests ExitCommand.
                        if (exitCode.IsError)
                        {
                            runManager.BackgroundExitCode = exitCode;
                            this.Exit(HowToExit.ExitMethod);
                        }
                        else
                        {
                            this.Exit(HowToExit.ExitCommand);
                        }
                    }
                    else
                    {
                        runManager.OnCallBackUnexpectedExit(this.InstrumentCallback, exitCode);
                    }
                }
                // Cleared in every case, so later Exit calls only record their code.
                this.IsAlive = false;
            }
        }
        internal void Exit(HowToExit how)
        {
            lock (this)
            {
                if (this.IsTerminating)
                {
                    return;
                }

                ExitCode c;

                // ExitCommand maps to NoError, while ExitCycle and ExitMethod map to the callback
                // codes in Common.
                switch (how)
                {
                    case HowToExit.ExitCommand:
                        c = ExitCode.NoError;
                        break;
                    case HowToExit.ExitCycle:
                        if (!this.AllowExitCycle)
                        {
                            // A disallowed cycle exit becomes error code 93 under prefix 65001,
                            // and an unknown value becomes 94; Monitor locks are reentrant, so
                            // these nested calls inside the lock do not deadlock.
                            this.Exit(65001, 93);
                            return;
                        }
                        c = Common.CallbackExitCycle;
                        break;
                    case HowToExit.ExitMethod:
                        c = Common.CallbackExitMethod;
                        break;
                    default:
                        this.Exit(65001, 94);
                        return;
                }

                // Marked as terminating even when the script never started; OnStart then sends
                // this exit once the script registers.
                this.IsTerminating = true;
                this._pendingExitCode = c;

                if (this.IsAlive)
                {
                    StringBuilder exitCmd = new StringBuilder("CallBack -i");
                    exitCmd.Append(this.InstrumentCallBackId);
                    exitCmd.Append(" -a");
                    exitCmd.Append(c);

                    this._instrumentLink.QueueCommand(exitCmd.ToString());
                }
            }

        }
        internal void Exit(int errorCodePrefix, uint errorCode)
        {
            lock (this)
            {

                // This check runs before the IsTerminating test, and it keeps the prefix within
                // ushort range so the cast below cannot truncate; an out-of-range prefix requests
                // code 92 under 65001 instead.
                if (errorCodePrefix < Common.MinExitCodePrefixValue ||
                    errorCodePrefix > ushort.MaxValue)
                {
                    this.Exit(65001, 92);
                    return;
                }
                if (this.IsTerminating)
                {
                    return;
                }
                ExitCode c = new ExitCode((ushort)errorCodePrefix, errorCode);

                this.IsTerminating = true;
                this._pendingExitCode = c;

                if (this.IsAlive)
                {
                    StringBuilder bld = new StringBuilder("CallBack -i");
                    bld.Append(this.InstrumentCallBackId);
                    bld.Append(" -a");
                    bld.Append(c);

                    this._instrumentLink.QueueCommand(bld.ToString()); 
                }
            }
        }
    }
}
