/*
 * Asks running simulators to quit by setting named global events, and empties directories they may
 * hold open. Each request sets two events, under a current and a legacy name, either plain or with
 * the port number appended. For example, port 5000 sets both names followed by 5000.
 * CleanDirectory deletes files and, if a deletion fails, asks every simulator to exit, waits 4 s
 * and tries once more.
 */
using System;
using System.IO;
using System.Threading;
using System.Security.AccessControl;

namespace Solrato.InstrumentCommunication.Simulator
{
    /// <summary>
    /// Static utilities for managing simulator instance processes
    /// </summary>
    public class SimulatorUtilities
    {
        /// <summary>
        /// Interprocess synchronization object used to control and shut down all simulators
        /// </summary>
        const string _turnOffEventName = @"Global\TurnOffSolratoSimulator";
        const string _turnOffLegacyEventName = @"Global\TurnOffGESimulator";

        /// <summary>
        /// Sets an interprocess event that is requesting a simulator instance to quit
        /// </summary>
        /// <param name="eventName">The event name should be either _turnOffEventName or turnOffEventName+portNumber</param>
        static void SetInterprocessEvent(string eventName)
        {
            // Creates or opens the manual-reset event and sets it, so it stays signalled for any
            // waiter until reset. If creating it throws, the existing event is opened with only
            // Modify and Synchronize rights, which are enough for Set. The handle is disposed
            // right after setting.
            EventWaitHandle turnOffEvent = null;
            try
            {
                bool createNew;
                turnOffEvent = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out createNew);
            }
            catch
            {
                turnOffEvent = EventWaitHandle.OpenExisting(eventName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize);
            }
            turnOffEvent.Set();
            turnOffEvent.Dispose();
        }

        public static void ExitAllRunningSimulators()
        {
            SetInterprocessEvent(_turnOffEventName);
            SetInterprocessEvent(_turnOffLegacyEventName);
        }

        public static void ExitSimulatorOnPort(int portNumber)
        {
            SetInterprocessEvent(_turnOffEventName + portNumber);
            SetInterprocessEvent(_turnOffLegacyEventName + portNumber);
        }

        /// <summary>
        /// Deletes only top-level files; other exception types pass through. The first call allows
        /// a retry and the retry call does not, so a second IOException or
        /// UnauthorizedAccessException becomes an InstrumentCommunicationException with
        /// SimulatorFileInUse or SimulatorFileAccessDenied.
        /// </summary>
        private static void CleanDirectory(string directory, bool allowRetry)
        {
            bool retry = false;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            try
            {
                foreach (string fileName in Directory.GetFiles(directory, "*.*"))
                {
                    File.Delete(fileName);
                }
            }
            catch (IOException)
            {
                if (allowRetry)
                {
                    retry = true;
                }
                else
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.SimulatorFileInUse);
                }

            }
            catch (UnauthorizedAccessException)
            {
                if (allowRetry)
                {
                    retry = true;
                }
                else
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.SimulatorFileAccessDenied);
                }
            }

            if (retry)
            {
                // Simulators may hold the files open, so all are asked to quit and given 4 s
                // before the last attempt.
                ExitAllRunningSimulators();
                Thread.Sleep(4000);
                CleanDirectory(directory, false);
            }
        }

        /// <summary>
        /// Entry point for the bootstrap; allows exactly one retry.
        /// </summary>
        internal static void CleanDirectory(string directory)
        {
            CleanDirectory(directory, true);
        }
    }
}
