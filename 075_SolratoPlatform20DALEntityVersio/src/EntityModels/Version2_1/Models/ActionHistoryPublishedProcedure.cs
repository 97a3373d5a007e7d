/*
 * Row recording one action-history event for a published procedure: a nullable version number,
 * event kind, name, time, identity name, and paired before and after values, folder ids and folder
 * paths. It carries the IsGxpMode and IsImported flags and an optional Signature reference, the
 * same extra fields as ActionHistoryEvaluation.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    public class ActionHistoryPublishedProcedure
    {
        public int Id { get; set; }
        public Guid PublishedProcedureId { get; set; }
        public int? VersionNumber { get; set; }
        public ActionHistoryEventType EventType { get; set; }
        public string Name { get; set; }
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

        public virtual Signature Signature { get; set; }
    }
}
