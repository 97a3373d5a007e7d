/*
 * Logs one change to a method template, recording its template type alongside before and after
 * values and the folder id and path on each side.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class ActionHistoryMethodTemplate
    {
        public int Id { get; set; }
        /// <summary>
        /// This is a plain id with no navigation property, so the entry does not depend on the
        /// template row being loaded.
        /// </summary>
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
