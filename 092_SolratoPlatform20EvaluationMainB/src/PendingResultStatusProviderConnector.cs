/*
 * Forwards HasPendingResultUpdates to a provider that is set through Connect, which must be called
 * before the property is read.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    internal class PendingResultStatusProviderConnector : IPendingResultStatusProvider
    {
        private IPendingResultStatusProvider _provider;

        public bool HasPendingResultUpdates
        {
            get { return _provider.HasPendingResultUpdates; }
        }

        public void Connect(IPendingResultStatusProvider provider)
        {
            // A later call replaces the provider.
            _provider = provider;
        }
    }
}
