/*
 * Row recording one action-history event for an evaluation: its kind, time and identity name, plus
 * paired before and after values, folder ids and folder paths. Nullable folder ids and version
 * number let those parts be absent. IsGxpMode and IsImported are plain flags stored with the row.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryEvaluation
	{
		public int Id { get; set; }
		public Guid EvaluationId { get; set; }
		public int? VersionNumber { get; set; }
		public string Name { get; set; }
		public ActionHistoryEventType EventType { get; set; }

		public DateTimeOffset Time { get; set; }
		public string BeforeValue { get; set; }
		public Guid? BeforeFolderId { get; set; }
		public string BeforeFolderPath { get; set; }
		public string AfterValue { get; set; }
		public Guid? AfterFolderId { get; set; }
		public string AfterFolderPath { get; set; }
		public string IdentityName { get; set; }

		public bool IsGxpMode { get; set; }
		public bool IsImported { get; set; }

		/// <summary>
		/// Optional link to a Signature entity held as a reference, not as copied fields.
		/// </summary>
		public virtual Signature Signature { get; set; }
	}
}
