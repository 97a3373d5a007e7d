/*
 * Reads HasPendingResultUpdates from the provider attached through Connect on each access, so
 * reading it before Connect throws NullReferenceException.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    class PendingResultStatusProviderConnector : IPendingResultStatusProvider
    {
        private IPendingResultStatusProvider _provider;

        public bool HasPendingResultUpdates => _provider.HasPendingResultUpdates;

        public void Connect(IPendingResultStatusProvider provider)
        {
            _provider = provider;
        }
    }
}
