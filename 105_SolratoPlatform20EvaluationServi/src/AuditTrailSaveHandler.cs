/*
 * Copies the audit logger's pending log entries into an evaluation's audit trail collection when a
 * version is being saved. After the save, Commit clears both the log and the copied entries, while
 * Rollback clears only the copied entries. Callers run UpdateAuditTrailEntities before the save
 * and Commit or Rollback after it. When isSaveVersion is false, all three methods do nothing.
 */
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.Services
{
	public class AuditTrailSaveHandler
	{
		private readonly ICollection<AuditTrailEntry> _evaluationAuditTrailEntrys;
		private readonly bool _isSaveVersion;
		private readonly IAuditTrailLogger _auditTrailLogger;

		public AuditTrailSaveHandler(ICollection<AuditTrailEntry> evaluationAuditTrailEntrys, bool isSaveVersion, IAuditTrailLogger auditTrailLogger)
		{
			_evaluationAuditTrailEntrys = evaluationAuditTrailEntrys;
			_isSaveVersion = isSaveVersion;
			_auditTrailLogger = auditTrailLogger;
		}

		public void UpdateAuditTrailEntities()
		{
			if (_isSaveVersion)
			{
				foreach (AuditTrailLogEntryModel auditTrailLogEntryModel in _auditTrailLogger.AuditTrailLog.LogEntries)
				{
					// Each log entry becomes a new AuditTrailEntry with a fresh sequential Guid,
					// and only its date and action are carried over.
					_evaluationAuditTrailEntrys.Add(new AuditTrailEntry
					{
						AuditTrailEntryId = SequentialGuidGenerator.NewSequentialGuid(),
						ActionDate = auditTrailLogEntryModel.ActionDate,
						Action = auditTrailLogEntryModel.Action
					});
				}
			}
		}

		public void Commit()
		{
			if (_isSaveVersion)
			{
				_auditTrailLogger.AuditTrailLog.Clear();
				_evaluationAuditTrailEntrys.Clear();
			}
		}

		public void Rollback()
		{
			if (_isSaveVersion)
			{
				// The logger's log is left intact, so a retried save copies the same entries
				// again.
				_evaluationAuditTrailEntrys.Clear();
			}
		}
	}
}
