/*
 * Carries the owners that have pending global updates to an event handler, which can set
 * IsConfirmed so the code raising the event can read the answer back afterwards; the list is
 * stored as passed.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager
{
    public class GlobalUpdatesConfirmationRequestEventArgs : EventArgs
    {
        public List<IMarkerModelOwner> PendingGlobalUpdatesOwners { get; private set; }

        public bool IsConfirmed { get; set; }

        public GlobalUpdatesConfirmationRequestEventArgs(List<IMarkerModelOwner> pendingGlobalUpdatesOwners)
        {
            PendingGlobalUpdatesOwners = pendingGlobalUpdatesOwners;
        }
    }
}
