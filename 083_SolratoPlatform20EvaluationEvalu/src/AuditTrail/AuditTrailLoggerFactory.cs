/*
 * Creates one audit trail logger lazily and returns that same instance on every later access. All
 * consumers therefore share one log that starts empty, and the factory's GxP flag switches its
 * recording on or off.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class AuditTrailLoggerFactory
    {
        private readonly bool _isGxPEvaluation;

        private IAuditTrailLogger _loggerInstance;

        public AuditTrailLoggerFactory(bool isGxPEvaluation)
        {
            _isGxPEvaluation = isGxPEvaluation;
        }

        public IAuditTrailLogger LoggerInstance => _loggerInstance ?? (_loggerInstance = CreateAuditTrailLogger());

        private IAuditTrailLogger CreateAuditTrailLogger()
        {
            return new AuditTrailLogger(
                new AuditTrailLogModel(new List<AuditTrailLogEntryModel>()),
                _isGxPEvaluation);
        }
    }
}
