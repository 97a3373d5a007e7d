/*
 * Logs one change to an evaluation as before and after values, with the folder id and path on each
 * side. It also carries mode, import and draft flags and an optional signature.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class ActionHistoryEvaluation
    {
        public int Id { get; set; }
        public Guid EvaluationId { get; set; }
        /// <summary>
        /// Nullable, so an entry need not name a version.
        /// </summary>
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
        public bool IsServiceModeRequired { get; set; }
        public bool IsImported { get; set; }
        public bool IsDraft { get; set; }

        public virtual Signature Signature { get; set; }
    }
}
