/*
 * Lazily creates one AuditTrailLogger per factory instance, backed by a new, empty log model and
 * carrying the GxP flag passed to the constructor. Every later read of LoggerInstance returns that
 * same logger, so all code sharing one factory writes into a single log.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Factories
{
    public class AuditTrailLoggerFactory
    {
        private readonly bool _isGxPEvaluation;
        private IAuditTrailLogger? _loggerInstance;

        public AuditTrailLoggerFactory(bool isGxPEvaluation)
        {
            _isGxPEvaluation = isGxPEvaluation;
        }

        public IAuditTrailLogger LoggerInstance => _loggerInstance ?? (_loggerInstance = CreateAuditTrailLogger());

        private IAuditTrailLogger CreateAuditTrailLogger()
        {
            return new AuditTrailLogger(new AuditTrailLogModel(new List<AuditTrailLogEntryModel>()), _isGxPEvaluation);
        }
    }
}
