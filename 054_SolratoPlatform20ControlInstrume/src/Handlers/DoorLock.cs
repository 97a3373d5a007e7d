/*
 * Locks the door by starting a lock command on a background runner and blocking until the
 * instrument prints the locked confirmation or the command exits. Unlocking is done by killing
 * that command. Dispose kills and releases the runner, after which TryLockDoor and UnlockDoor
 * throw ObjectDisposedException.
 */
using System;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Instrument;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    public class DoorLock : IDoorLock
    {
        private Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun _runner;
        private const string _COMMAND_DOORLOCK = @"Hotel L -k -la";
        /// <summary>
        /// Written by the exit callback on the runner's side and read after the wait. TryLockDoor
        /// resets it to NoError each time, so an earlier failure cannot carry over.
        /// </summary>
        private ExitCode _doorLockExitCode;
        /// <summary>
        /// Milliseconds, passed straight to ManualResetEventSlim.Wait.
        /// </summary>
        private readonly int _lockTimeout;
        /// <summary>
        /// An exit with this code counts as a lock refusal: TryLockDoor returns false instead of
        /// throwing.
        /// </summary>
        private readonly ExitCode _lockFailExitCode = new ExitCode(232, 20);
        private const string _LOCKED_CONFIRMATION = "Locked";

        #region Logging

        private readonly ILogger _logger;

        #endregion
    
        public bool IsLocked { get; private set; }

        #region Constructors

        public DoorLock(Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun runner, int lockTimeout)
        {
            _logger = LogManager.GetLogger<DoorLock>(this);
            _lockTimeout = lockTimeout;
            _runner = runner;
        }

        #endregion

        private void CheckIfDisposed()
        {
            if (_runner == null)
            {
                throw new ObjectDisposedException("DoorLock");
            }    
        }

        /// <summary>
        /// Lower Hotel door.
        /// </summary>
        /// <exception cref="InstrumentErrorException">Instrument exit code caused by instrument error.</exception>
        /// <exception cref="TimeoutException">Command took to long, most probably instrument hang or lost network connection.</exception>
        public bool TryLockDoor()
        {
            CheckIfDisposed();
            if (_logger.IsDebugEnabled) { _logger.Debug("->TryLockDoor"); }   
            // Whichever callback comes first sets this: the confirmation line or the command exit.
            var ready = new ManualResetEventSlim(false);
            _doorLockExitCode = ExitCode.NoError;
            _runner.Start(_COMMAND_DOORLOCK,
                          o =>
                              {
                                  // Only an exact match, ignoring case, counts as confirmation;
                                  // all other output lines are ignored.
                                  if (o.Equals(_LOCKED_CONFIRMATION, StringComparison.OrdinalIgnoreCase))
                                  {
                                      IsLocked = true;
                                      ready.Set();
                                  }
                              },
                          e =>
                              {
                                  if (e.IsError)
                                  {
                                      IsLocked = false;                                        
                                  }
                                  _doorLockExitCode = e;
                                  ready.Set();
                              });
            // On timeout the method throws, and IsLocked keeps whatever a callback may already
            // have set.
            if (!ready.Wait(_lockTimeout))
            {
                _logger.Error(FormattableString.Invariant($"**{nameof(TryLockDoor)}, Timeout locking door"));
                throw new TimeoutException("Timeout locking hotel door");
            }
            // When the confirmation arrived first, the exit code is still NoError, so the result
            // is true while the command keeps running. An abort or the lock-fail code returns
            // false; any other error throws.
            if (_doorLockExitCode.IsError)
            {
                IsLocked = false;
                if (!_doorLockExitCode.IsAborted && !_doorLockExitCode.Equals(_lockFailExitCode))
                {
                    throw InstrumentExitCodeException.Create(_doorLockExitCode);
                }
            }
            else
            {
                IsLocked = true;
            }
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"<-{nameof(TryLockDoor)}, IsLocked={IsLocked}, exitCode={_doorLockExitCode}"));   
            }
            return IsLocked;
        }

        public void UnlockDoor()
        {
            if (_logger.IsDebugEnabled) { _logger.Debug("UnlockDoor"); }
            CheckIfDisposed();
            // IsLocked is not changed here. Only the exit callback of the killed command can clear
            // it, and only when that exit code is an error.
            _runner.Kill();
        }

        #region Dispose methods

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"{nameof(DoorLock)}.{nameof(Dispose)}")); }
                // The null check makes a second Dispose return at once. Setting _runner to null
                // afterwards makes CheckIfDisposed throw on later lock calls.
                var runner = _runner;
                if (runner == null)
                {
                    return;
                }
                runner.Kill();
                runner.Dispose();
                _runner = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
