/*
 * Row recording one action-history event for an evaluation template, with the same kind, time,
 * identity and before/after value and folder fields as ActionHistoryEvaluation, but with no
 * version number, GxP flag or signature; only IsImported is kept.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryEvaluationTemplate
	{
		public int Id { get; set; }
		public Guid EvaluationTemplateId { get; set; }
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

        public bool IsImported { get; set; }
	}
}
