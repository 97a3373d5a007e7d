/*
 * Lets a name provider be handed out before the real name source exists. Reading Name throws
 * InvalidOperationException until ConnectEvaluationNameProvider is called; after that, every read
 * forwards to the connected provider. Connecting again replaces the previous provider.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public class EvaluationItemNameProviderConnector : IEvaluationItemNameProvider
    {
        private IEvaluationItemNameProvider? _evaluationItemNameProvider;

        public string Name => _evaluationItemNameProvider == null
            ? throw new InvalidOperationException("No evaluation item name provider function has been connected.")
            : _evaluationItemNameProvider.Name;

        public void ConnectEvaluationNameProvider(IEvaluationItemNameProvider evaluationItemNameProvider)
        {
            this._evaluationItemNameProvider = evaluationItemNameProvider;
        }
    }
}
