/*
 * Wraps a marker-manager confirmation request so that a user's answer can be written back to it.
 * The wrapper also carries the names of the evaluation items that have pending global marker
 * updates.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class GlobalMarkerUpdatesConfirmationRequestEventArgs : EventArgs
    {
        private GlobalUpdatesConfirmationRequestEventArgs InnerEventArgs { get; set; }
        public List<string> PendingGlobalMarkerUpdatesEvalItemNames { get; private set; }
        /// <summary>
        /// This property stores no value of its own. Reads and writes go straight to the wrapped
        /// request's IsConfirmed, so setting it here is what the original requester sees.
        /// </summary>
        public bool IsConfirmed
        {
            get => InnerEventArgs.IsConfirmed;

            set => InnerEventArgs.IsConfirmed = value;
        }

        public GlobalMarkerUpdatesConfirmationRequestEventArgs(List<string> pendingGlobalMarkerUpdatesEvalItemNames, GlobalUpdatesConfirmationRequestEventArgs innerEventArgs)
        {
            PendingGlobalMarkerUpdatesEvalItemNames = pendingGlobalMarkerUpdatesEvalItemNames;
            InnerEventArgs = innerEventArgs;
        }
    }
}
