/*
 * Row recording one action-history event for a method template, including its MethodTemplateType,
 * with the usual kind, time and identity fields and paired before and after values, folder ids and
 * folder paths. IsImported marks rows that came in through an import.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	public class ActionHistoryMethodTemplate
	{
		public int Id { get; set; }
		public Guid MethodTemplateId { get; set; }
		public string Name { get; set; }
		public ActionHistoryEventType EventType { get; set; }
		public MethodTemplateType MethodTemplateType { get; set; }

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
