/*
 * Row recording one action-history event for a run, with kind, time, identity, before/after values
 * and folders, and the IsGxpMode and IsImported flags. It points to an ActivityHistory, whose
 * ActionHistoryRuns collection lists the events for that activity.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryRun
	{
		public int Id { get; set; }
		public Guid RunId { get; set; }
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

		public virtual ActivityHistory ActivityHistory { get; set; }
	}
}
