/*
 * Logs actions on one evaluation item. Every entry goes to the application info log, and also to
 * the shared audit trail when the item is GxP locked. Callers can first append the item's name to
 * an entry's text.
 */
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class EvaluationItemAuditTrailLogger : IEvaluationItemAuditTrailLogger
    {
        private readonly ILogger _logger;
        private readonly IAuditTrailLogger _auditTrailLogger;
        private readonly IEvaluationItemNameProvider _evaluationItemNameProvider;
        private readonly bool _isGxPLockedEvaluationItem;

        public EvaluationItemAuditTrailLogger(
            IEvaluationItemNameProvider evaluationItemNameProvider,
            bool isGxPLockedEvaluationItem,
            IAuditTrailLogger auditTrailLogger)
        {
            _evaluationItemNameProvider = evaluationItemNameProvider;
            _isGxPLockedEvaluationItem = isGxPLockedEvaluationItem;
            _auditTrailLogger = auditTrailLogger;
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        /// <summary>
        /// Read on every use, so the current name is taken; through
        /// EvaluationItemNameProviderConnector this throws until a provider is connected.
        /// </summary>
        private string EvaluationItemName => _evaluationItemNameProvider.Name;

        public string AppendEvalItemName(string entry)
        {
            // Example: "Curve excluded" for item "Run 1" gives "Curve excluded in item 'Run 1'".
            return entry + " in item '" + EvaluationItemName + "'";
        }

        public void AddLogEntry(string entry)
        {
            if (_isGxPLockedEvaluationItem)
            {
                _auditTrailLogger.AddLogEntry(entry);
            }

            _logger.Info(entry);
        }
    }
}
