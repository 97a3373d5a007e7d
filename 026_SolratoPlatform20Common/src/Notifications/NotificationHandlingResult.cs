/*
 * Outcome of handling a notification; Success starts as true and ErrorText stays null unless set.
 */
namespace Solrato.Platform20.Common.Notifications
{
    public class NotificationHandlingResult
    {
        public bool Success { get; set; }
        public string? ErrorText { get; set; }

        public NotificationHandlingResult()
        {
            Success = true;
        }
    }
}
