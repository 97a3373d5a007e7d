/*
 * Sends each log entry for one evaluation item to two places. The application logger always
 * receives it at Info level. The shared audit trail logger receives it only when the item was
 * marked GxP locked at construction, and that logger can still drop the entry if it is inactive.
 * The item name is not stored; it is read from the name provider on every call.
 */
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public class EvaluationItemAuditTrailLogger : IEvaluationItemAuditTrailLogger
    {
        private readonly ILogger _logger;
        private readonly IAuditTrailLogger _auditTrailLogger;
        private readonly IEvaluationItemNameProvider _evaluationItemNameProvider;
        private readonly bool _isGxPLockedEvaluationItem;

        private string? EvaluationItemName => _evaluationItemNameProvider.Name;

        public EvaluationItemAuditTrailLogger(IEvaluationItemNameProvider evaluationItemNameProvider, bool isGxPLockedEvaluationItem, IAuditTrailLogger auditTrailLogger)
        {
            this._evaluationItemNameProvider = evaluationItemNameProvider;
            this._isGxPLockedEvaluationItem = isGxPLockedEvaluationItem;
            _auditTrailLogger = auditTrailLogger;

            // The application logger is resolved per concrete type, so subclasses log under their
            // own type.
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        public string? EvalItemName()
        {
            return EvaluationItemName;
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
