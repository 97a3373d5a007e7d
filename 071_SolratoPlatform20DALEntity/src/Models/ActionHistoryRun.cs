/*
 * Logs one change to a run with before and after values, the folder id and path on each side, and
 * the IsGxpMode and IsImported flags, and links back to the run's activity record.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Action history run class
    /// </summary>
    public class ActionHistoryRun
    {
        public int Id { get; set; }

        /// <summary>
        /// Id of Run
        /// </summary>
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

        /// <summary>
        /// ActivityHistory holds a collection of these entries, so this is each entry's link back
        /// to that record.
        /// </summary>
        public virtual ActivityHistory ActivityHistory { get; set; }
    }
}
