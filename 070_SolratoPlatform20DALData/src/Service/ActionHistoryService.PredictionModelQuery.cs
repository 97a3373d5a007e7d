/*
 * Turns prediction-model audit records into the common ActionHistoryResult row and appends them to
 * an existing action-history query, so that different audit sources can be read as one sequence.
 * The service's data context is used inside that projection to look up each row's user, and is
 * released by Dispose.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
	public partial class ActionHistoryService : IDisposable, IActionHistoryService
	{
		/// <summary>
		/// Every field the shared row has but a prediction model lacks is set to null, false or
		/// None. This keeps the projection's shape the same as the other sources joined by Concat.
		/// </summary>
		private IQueryable<ActionHistoryResult> ConcatPredictionModelQuery(IQueryable<ActionHistoryResult> mergedQuery,
			IQueryable<ActionHistoryPredictionModel> predictionModelQuery)
		{
			return mergedQuery
				.Concat(predictionModelQuery.Select(e => new ActionHistoryResult
				{
					RunType = null,
					Name = e.Name,
					ItemId = e.PredictionModelId,
					ItemType = AuditResultItemType.PredictionModel,
					EventType = ((int)e.EventType == 1 && e.IsImported) ? AuditEventResultType.Imported : (AuditEventResultType)e.EventType,
					Time = e.Time,
					BeforeValue = e.BeforeValue,
					AfterValue = e.AfterValue,
					BeforeFolderId = null,
					AfterFolderId = null,
					IdentityName = e.IdentityName,
					BeforeFolderPath = null,
					AfterFolderPath = null,
					ActivityHistory = null,
					Instrument = null,
					Chip = null,
					UnDockedChip = null,
					MethodTemplateType = null,
					IsGxpMode = false,
					VersionNumber = e.VersionNumber,
					IsDraft = false,
					IsImported = e.IsImported,
					User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
					ClientType = null,
					MachineName = null,
					AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
					Signature = null,
				}));
		}
		
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases the context. Setting the field to null makes a
			// second call do nothing.
			if (!disposing) return;
			if (_context == null) return;
			_context.Dispose();
			_context = null;
		}

	}

	public class ActionHistoryResult
	{
		public RunType RunType { get; set; }
		public string Name { get; set; }
		public Guid ItemId { get; set; }
		public AuditResultItemType ItemType { get; set; }
		public AuditEventResultType EventType { get; set; }
		public DateTimeOffset Time { get; set; }
		public string BeforeValue { get; set; }
		public string AfterValue { get; set; }
		public Guid? BeforeFolderId { get; set; }
		public Guid? AfterFolderId { get; set; }
		public string BeforeFolderPath { get; set; }
		public string AfterFolderPath { get; set; }
		public string IdentityName { get; set; }

		public ActivityHistory ActivityHistory { get; set; }
		public Instrument Instrument { get; set; }
		public Chip Chip { get; set; }
		public Chip UnDockedChip { get; set; }
		public MethodTemplateType? MethodTemplateType { get; set; }
		public bool IsGxpMode { get; set; }
		public bool IsImported { get; set; }
		public int? VersionNumber { get; set; }
		public bool IsDraft { get; set; }
		public SolratoUser User { get; set; }
		public ClientType? ClientType { get; set; } 
		public string MachineName  { get; set; }
		public AuditAllowedClientResultEventType AuditAllowedClientEventType { get; set; }
		public Signature Signature { get; set; }
	}
}
