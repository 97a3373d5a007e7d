/*
 * Records one event on an allowed client version: which row it concerns, the client type and
 * version text, what happened, when, and under which identity name.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class ActionHistoryAllowedClientVersion
    {
        public int Id { get; set; }
        public Guid AllowedClientVersionId { get; set; }
        public ClientType ClientType { get; set; }
        public ActionHistoryAllowedClientEventType ActionHistoryAllowedClientEventType { get; set; }
        public string Version { get; set; }
        public DateTimeOffset Time { get; set; }
        public string IdentityName { get; set; }
    }
}
