namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Severity of an alert
    /// </summary>
    public enum AlertSeverity
    {
        /// <summary>
        /// Indicates a high alert severity.
        /// </summary>
        High,

        /// <summary>
        /// Indicates a medium alert severity.
        /// </summary>
        Medium
    }
}
