/*
 * Runs instrument activities on a thread-pool task without making the caller wait, and tracks
 * which ones are still running. RunInstantActivity returns at once, and the private async method
 * adds the activity to a shared list, then awaits Start. Whether Start finishes or throws, it then
 * calls the optional finished handler, removes the activity, reports any Error and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Class with the responsibility to run and keep track of the InstrumentActivities that run instantanously and/or in the 
    /// background.
    /// </summary>
    public class InstantInstrumentActivityManager
    {
        /// <summary>
        /// Holds each activity from before Start until its cleanup, and is read by
        /// ContainsActivityType and the read-only view.
        /// </summary>
        private List<IInstrumentActivity> _activeActivities;

        public InstantInstrumentActivityManager()
        {
            _activeActivities = new List<IInstrumentActivity>();
        }

        private async void RunInstantActivityFromBackground(IInstrumentActivityInternals instrumentActivity, TaskFinishedHandler taskFinishedHandler)
        {
            try
            {
                _activeActivities.Add(instrumentActivity);
                await Task.Run(() => instrumentActivity.Start());

            }
            finally
            {
                // The handler runs before removal and disposal, so it still sees a live, listed
                // activity.
                if (taskFinishedHandler != null)
                {
                    taskFinishedHandler(instrumentActivity);
                }

                _activeActivities.Remove(instrumentActivity);
                if (instrumentActivity.Error != null)
                {
                    RunTimeError.ReportError(instrumentActivity);
                }

                // Disposal comes last because the handler and error reporting still read the
                // activity.
                instrumentActivity.Dispose();
            }
        }

        public void RunInstantActivity(IInstrumentActivityInternals instrumentActivity, TaskFinishedHandler taskFinishedHandler)
        {
            RunInstantActivityFromBackground(instrumentActivity, taskFinishedHandler);
        }

        public bool ContainsActivityType(IInstrumentActivity instrumentActivity)
        {
            // Matches by ActivityType only, so another instance of the same type counts as
            // present.
            return _activeActivities.Any((IInstrumentActivity ia) => ia.ActivityType.Equals(instrumentActivity.ActivityType));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IReadOnlyList<IInstrumentActivity> GetReadOnlyInstantInstrumentActivityList()
        {
            // Wraps the live list rather than a copy, so later adds and removals show through.
            return _activeActivities.AsReadOnly();
        }
    }
}
