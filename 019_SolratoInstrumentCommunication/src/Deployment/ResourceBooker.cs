using System;
using System.Linq;
using System.Threading;
using Solrato.InstrumentCommunication.Communication;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// utility clas for reserving instrument shared resources, automatically cleans up on dispose
    /// </summary>
    internal class ResourceBooker : IDisposable
    {
        /// <summary>
        /// Command id that, paired with exit value 10, identifies the busy reply of BookAndRun.
        /// </summary>
        private const int CID_BookAndRun = 1050;
        /// <summary>
        /// The instrument echoes "Go" once the booking is held; the output handler watches for that
        /// word.
        /// </summary>
        private const string BookAndRunCommandLine = "BookAndRun -k -p -mGo Echo Go";

        private InstrumentLink _bookLink = new InstrumentLink();
        private static ExitCode BookAndRun_BusyExitCode = new ExitCode(CID_BookAndRun, 10);
        private DeployerState _state;

        private readonly ManualResetEvent _resourcesBooked = new ManualResetEvent(false);

        /// <summary>
        /// creat a new resource booker
        /// </summary>
        /// <param name="address"></param>
        private ResourceBooker(InstrumentAddress address)
        {
            _bookLink.Connect(address);
        }

        /// <summary>
        /// The finalizer releases the link and clears the granted flag if Dispose was never called.
        /// </summary>
        ~ResourceBooker()
        {
            Dispose();
        }

        /// <summary>
        /// try to stop the target instrument from interacting with users
        /// </summary>
        /// <param name="address">address of target instrument</param>
        /// <param name="log">log for debug messages</param>
        /// <returns>true if exclusive access was claimed</returns>
        internal static bool TryClaimExclusiveSystemAccess(DeployerState state, InstrumentAddress address, Log log, out ResourceBooker returnedBooker)
        {
            // On failure the booker is disposed here, so the caller gets null and owns nothing.
            returnedBooker = new ResourceBooker(address);
            if (!returnedBooker.TryBookResources(state, log, BookAndRunCommandLine))
            {
                returnedBooker.Dispose();
                returnedBooker = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// try to stop the target instrument from interacting with users
        /// </summary>
        /// <param name="address">address of target instrument</param>
        /// <param name="log">log for debug messages</param>
        /// <returns>a booker that releases the access when disposed</returns>
        internal static ResourceBooker ClaimExclusiveSystemAccess(DeployerState state, InstrumentAddress address, Log log)
        {

            var booker = new ResourceBooker(address);
            // When access is already granted the booker is returned without booking; _state stays
            // null, so disposing it never clears the flag set by the first booker.
            if (state.IsExcusiveSystemAccessGranted)
                return booker;

            if (!booker.TryBookResources(state, log, BookAndRunCommandLine))
            {
                booker.Dispose();
                throw new DeploymentException("A required firmware or configuration update is cannot be performed because the system is busy.", InstrumentCommunicationExitCodes.SystemBusyFirmwareOrConfigUpdatePending);
            }

            return booker;
        }

        /// <summary>
        /// try to stop the target instrument from interacting with users
        /// </summary>
        /// <param name="address">address of target instrument</param>
        /// <param name="log">log for debug messages</param>
        /// <returns>a booker that releases the access when disposed</returns>
        internal static ResourceBooker ClaimExclusiveDeployerAccess(DeployerState state, InstrumentAddress address, Log log)
        {

            var booker = new ResourceBooker(address);
            if (state.IsExcusiveSystemAccessGranted)
                return booker;

            // Same booking, but under the Deploy name and with -w60; a busy or timed-out result
            // throws instead of returning false.
            if (!booker.TryBookResources(state, log, "BookAndRun -bDeploy -k -p -mGo -w60 Echo Go"))
            {
                booker.Dispose();
                throw new DeploymentException("Timeout claiming deploy access, cannot initiate connection.", InstrumentCommunicationExitCodes.TimeoutClaimingSystemDeploymentAccess);
            }

            return booker;
        }

        private bool TryBookResources(DeployerState state, Log log, string commandLine)
        {
            //hook-up the event (it will only get handled while waiting for it
            _bookLink.Output += _bookLink_Output;

            //send the sequence of commands to book the resources
            _bookLink.StartCommand(commandLine);

            // Index 0 means the command ended before printing "Go"; index 1 means "Go" was seen
            // and the command is still holding the resources; WaitTimeout after five minutes.
            var exitResult = WaitHandle.WaitAny(new WaitHandle[] { _bookLink.ReadyWaitHandle, _resourcesBooked}, TimeSpan.FromMinutes(5));

            //unhook the event
            _bookLink.Output -= _bookLink_Output;

            //if done because link is ready, the command has returned
            if (exitResult == 0)
            {
                // Only checked when the command returned, because a "Go" result leaves no exit
                // code yet.
                var exitCode = _bookLink.LastExitCode;

                //if the bookAndRun command gave Busy error, then fail
                if (exitCode.Equals(BookAndRun_BusyExitCode))
                {
                    //fail BookResources, system is busy
                    log.WriteLine(@"**TryBookResources failed, system is busy");
                    return false;
                }

                // Instruments without BookAndRun are treated as granted, so deployment still
                // proceeds on them.
                if (exitCode == ExitCode.CommandNotFoundError)
                {
                    // the BookAndRun command is not available on the instrument
                    state.IsExcusiveSystemAccessGranted = true;
                    _state = state;

                    //succeeded in BooResources in lieu of BookAndRun
                    log.WriteLine(@"**TryBookResources failed, BookAndRun command not available - skipping resource booking");
                    return true;
                }

                if (exitCode.IsConnectionLost)
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);

                // A non-error exit code falls through to the success path below.
                if (exitCode.IsError)
                    throw new DeploymentException("Book resources before deployment failure.", exitCode);
            }

            //timed out waiting for BookAndRun, fail BooResources
            if (exitResult == WaitHandle.WaitTimeout)
            {
                log.WriteLine(@"**TryBookResources failed, timeout waiting for resource");
                return false;
            }

            //succeeded in BooResources
            log.WriteLine(@"Exclusive system access claimed.");
            // Storing the state makes Dispose responsible for clearing the granted flag.
            _state = state;
            state.IsExcusiveSystemAccessGranted = true;
            return true;
        }

        /// <summary>
        /// Runs on the link's output thread; only hooked while TryBookResources waits.
        /// </summary>
        private void _bookLink_Output(object sender, OutputEventArgs e)
        {
            if (e.Text.Equals(@"Go", StringComparison.InvariantCultureIgnoreCase))
                _resourcesBooked.Set();
        }

        public void Dispose()
        {
            // Dispose may run from both the finalizer and user code; the lock and null checks make
            // a second call do nothing.
            lock (this)
            {
                if (_bookLink != null)
                {
                    _bookLink.Dispose();
                    _bookLink = null;
                }

                if (_state != null)
                {
                    _state.IsExcusiveSystemAccessGranted = false;
                    _state = null;
                }
                GC.SuppressFinalize(this);
            }
        }
    }
}
