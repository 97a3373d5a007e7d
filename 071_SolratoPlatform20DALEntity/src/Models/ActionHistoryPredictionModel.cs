/*
 * Logs one change to a prediction model and may name a version. Unlike the folder-aware entries,
 * it keeps only before and after values and has no folder fields.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class ActionHistoryPredictionModel
    {
        public int Id { get; set; }
        public Guid PredictionModelId { get; set; }
        public int? VersionNumber { get; set; }
        public string Name { get; set; }
        public ActionHistoryEventType EventType { get; set; }
        public DateTimeOffset Time { get; set; }
        public string BeforeValue { get; set; }
        public string AfterValue { get; set; }
        public string IdentityName { get; set; }
        public bool IsImported { get; set; }
    }
}
