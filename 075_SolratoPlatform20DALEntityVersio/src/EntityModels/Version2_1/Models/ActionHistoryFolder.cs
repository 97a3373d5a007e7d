/*
 * Row recording one action-history event for a folder: kind, time and identity name, with paired
 * before and after values, folder ids and folder paths; the nullable folder ids allow either side
 * to be absent.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryFolder
	{
		public int Id { get; set; }
		public Guid FolderId { get; set; }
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
	}
}
