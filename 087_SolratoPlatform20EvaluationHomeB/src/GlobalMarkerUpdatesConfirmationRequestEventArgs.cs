/*
 * Event arguments that wrap a marker-manager GlobalUpdatesConfirmationRequestEventArgs and add the
 * names of evaluation items that have pending global marker updates, so a handler can list them
 * when answering the request.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class GlobalMarkerUpdatesConfirmationRequestEventArgs : System.EventArgs
    {
        private GlobalUpdatesConfirmationRequestEventArgs InnerEventArgs { get; set; }

        public List<string> PendingGlobalMarkerUpdatesEvalItemNames { get; private set; }

        /// <summary>
        /// Reads and writes through to the wrapped arguments, so a handler that sets IsConfirmed
        /// answers the original request directly.
        /// </summary>
        public bool IsConfirmed { get { return InnerEventArgs.IsConfirmed; } set { InnerEventArgs.IsConfirmed = value; } }

        public GlobalMarkerUpdatesConfirmationRequestEventArgs(List<string> pendingGlobalMarkerUpdatesEvalItemNames, GlobalUpdatesConfirmationRequestEventArgs innerEventArgs)
        {
            PendingGlobalMarkerUpdatesEvalItemNames = pendingGlobalMarkerUpdatesEvalItemNames;
            InnerEventArgs = innerEventArgs;
        }
    }
}
