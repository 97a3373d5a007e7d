using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Providers = Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    /// <summary>
    /// One evaluation's audit trail log behind both logger interfaces of EvaluationManagement: the
    /// evaluation model and its items log through the Providers interface (which can be disabled while
    /// a template is applied), the data manager saves and clears the same log through the other.
    /// </summary>
    internal sealed class EvaluationAuditTrailLogger : AuditTrailLogger, Providers.IAuditTrailLogger
    {
        private readonly bool _isGxPEvaluation;
        private bool _enabled = true;

        public EvaluationAuditTrailLogger(bool isGxPEvaluation)
            : base(new AuditTrailLogModel(new List<AuditTrailLogEntryModel>()), isGxPEvaluation)
        {
            _isGxPEvaluation = isGxPEvaluation;
        }

        public bool IsLoggerActive() => _isGxPEvaluation && _enabled;

        void Providers.IAuditTrailLogger.AddLogEntry(string action)
        {
            if (_enabled) AddLogEntry(action);
        }

        public void EnableLogging() => _enabled = true;

        public void DisableLogging() => _enabled = false;
    }

    /// <summary>
    /// The audit trail of saved versions plus the unsaved draft, offered under the Providers interface
    /// the evaluation model takes.
    /// </summary>
    internal sealed class EvaluationAuditTrailModel : AuditTrailModel, Providers.IAuditTrailProvider
    {
        public EvaluationAuditTrailModel(IAuditTrailDataProvider auditTrailDataProvider, IAuditTrailLogger auditTrailLogger)
            : base(auditTrailDataProvider, auditTrailLogger)
        {
        }
    }
}
