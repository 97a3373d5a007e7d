namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Model object published status.
    /// </summary>
    public enum PublishedStatus : byte
    {
        /// <summary>
        /// Status not set.
        /// </summary>
        None,

        /// <summary>
        /// Status "cancelled", used when a system object is marked as cancelled in FeedbackCase (Local status)
        /// </summary>
        Cancelled = 4
    }
}
