/*
 * Holds one audit row for a folder. Unlike the template and evaluation entries, it has no imported
 * flag but records whether the folder was published.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Class for storing ActionHistory for a Folder.
    /// </summary>
    public class ActionHistoryFolder
    {
        public int Id { get; set; }
        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public ActionHistoryEventType EventType { get; set; }
        public DateTimeOffset Time { get; set; }
        public string BeforeValue { get; set; }
        /// <summary>
        /// The before and after folder ids are nullable, so either side may have no folder.
        /// </summary>
        public Guid? BeforeFolderId { get; set; }
        public string BeforeFolderPath { get; set; }
        public string AfterValue { get; set; }
        public Guid? AfterFolderId { get; set; }
        public string AfterFolderPath { get; set; }
        public string IdentityName { get; set; }
        public bool IsPublished { get; set; }
    }
}
