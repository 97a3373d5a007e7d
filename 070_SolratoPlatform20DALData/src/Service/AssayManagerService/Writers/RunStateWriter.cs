/*
 * Marks a run as failed: it looks up the run by its id and the activity history whose ExternalId
 * equals that id, and sets State to Failed on whichever of the two is found.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    public class RunStateWriter
    {
        private readonly ContextManager _contextManager;

        private DatabaseContext Context => _contextManager.Context;

        internal RunStateWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Each lookup stands on its own, so a missing run does not stop the history update. No
        /// save call is made here, so the new states stay pending in the shared context until it is
        /// saved.
        /// </summary>
        public void ChangeRunToFailedState(Guid runId)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => Context.Runs.FirstOrDefault(r => r.RunId == runId));
            if (run != null)
            {
                run.State = RunState.Failed;
            }

            var activityHistoryForRun = ContextExceptionHandling.CatchKnownExceptions(() => Context.ActivityHistories.FirstOrDefault(r => r.ExternalId == runId));
            if (activityHistoryForRun != null)
            {
                activityHistoryForRun.State = RunState.Failed;
            }
        }
    }
}
