using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Class for storing data about action history user changes.
    /// </summary>
    public class ActionHistoryUser
    {
        /// <summary>
        /// History entry for a user event. It stores the client type and machine name so the place
        /// the event came from is kept with the entry.
        /// </summary>
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public ActionHistoryUserEventType EventType { get; set; }
        public ClientType ClientType { get; set; }
        public DateTimeOffset Time { get; set; }
        public string IdentityName { get; set; }
        public string MachineName { get; set; }
    }
}
