/*
 * Logs one change to an evaluation template as before and after values. It records the folder id
 * and folder path on each side, the acting identity name, and whether the change was imported.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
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
