/*
 * Stores one audit row for a published procedure: before and after values, the folder id and path
 * on each side, the IsGxpMode and IsImported flags, and a linked signature.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Action history PublishedProcedure class
    /// </summary>
    public class ActionHistoryPublishedProcedure
    {
        public int Id { get; set; }

        /// <summary>
        /// Id of PublishedProcedure
        /// </summary>
        public Guid PublishedProcedureId { get; set; }

        /// <summary>
        /// Version number of PublishedProcedure
        /// </summary>
        public int? VersionNumber { get; set; }

        public string Name { get; set; }
        public ActionHistoryEventType EventType { get; set; }
        public DateTimeOffset Time { get; set; }
        public string BeforeValue { get; set; }
        /// <summary>
        /// Nullable folder ids let either side of the change have no folder.
        /// </summary>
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
