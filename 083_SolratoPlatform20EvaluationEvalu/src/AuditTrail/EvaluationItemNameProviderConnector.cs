/*
 * Acts as an item name provider that forwards to a provider connected later, so objects needing a
 * name can be built before its source exists.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class EvaluationItemNameProviderConnector: IEvaluationItemNameProvider
    {
        private IEvaluationItemNameProvider _evaluationItemNameProvider;

        public string Name
        {
            get
            {
                // Reading the name before any connection, or after connecting null, throws instead
                // of returning a default.
                if (_evaluationItemNameProvider == null)
                {
                    throw new InvalidOperationException("No evaluation item name provider function has been connected.");
                }
                
                return _evaluationItemNameProvider.Name;
            }
        }

        public void ConnectEvaluationNameProvider(IEvaluationItemNameProvider evaluationItemNameProvider)
        {
            _evaluationItemNameProvider = evaluationItemNameProvider;
        }
    }
}
