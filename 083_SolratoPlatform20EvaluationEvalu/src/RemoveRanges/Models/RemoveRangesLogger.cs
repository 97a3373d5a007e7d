/*
 * Writes the audit-trail messages for removing a curve range, restoring it, and switching
 * remove-range-around-inject. Each message names the curve through CurveIdentifierStringProvider,
 * or states the new setting. All messages then go through one helper that prefers the audit-trail
 * logger.
 */
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
    /// <summary>
    /// This class provides logging methods for all informations written in 
    /// curve cleaning audit trail
    /// </summary>
    /// <see cref="IEvaluationItemAuditTrailLogger"/>
    public static class RemoveRangesLogger
    {
        public static void LogRangeRemoved(ICurveModel curve, IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger, ILogger logger)
        {
            LogMessageWithAppendedEvaluationItemName($"Removed range for curve '{CurveIdentifierStringProvider.CurveInfo(curve)}'", evaluationItemAuditTrailLogger, logger);
        }

        public static void LogRemovedRangeCleared(ICurveModel curve, IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger, ILogger logger)
        {
            LogMessageWithAppendedEvaluationItemName($"Restored range for curve '{CurveIdentifierStringProvider.CurveInfo(curve)}'", evaluationItemAuditTrailLogger, logger);
        }

        public static void LogRemoveRangeAroundInjectChanged(bool removeRangeAroundInject, IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger, ILogger logger)
        {
            // The flag becomes a word in the message; for example, true gives "Remove range around
            // inject enabled".
            var onOrOff = removeRangeAroundInject ? "enabled" : "disabled";
            LogMessageWithAppendedEvaluationItemName($"Remove range around inject {onOrOff}", evaluationItemAuditTrailLogger, logger);
        }

        private static void LogMessageWithAppendedEvaluationItemName(string logMessage, IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger, ILogger logger)
        {
            // With an audit-trail logger, the evaluation item name is appended before the entry is
            // added, and the general logger is not used.
            if (evaluationItemAuditTrailLogger != null)
            {
                logMessage = evaluationItemAuditTrailLogger.AppendEvalItemName(logMessage);
                evaluationItemAuditTrailLogger.AddLogEntry(logMessage);
                return;
            }
            // Without one, the message is not lost: it goes to the general logger as a warning,
            // with no item name appended.
            logger.Warn($"Audit trail logger not set. Message that should be logged: {logMessage}");
        }
    }
}
