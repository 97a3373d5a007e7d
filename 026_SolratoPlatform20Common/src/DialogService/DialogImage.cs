namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// The icon shown in a message box dialog.
    /// </summary>
    public enum DialogImage
    {
        Error,
        Information,
        None,
        Question,
        Warning,

        /// <summary>
        /// Other names callers use for the images above.
        /// </summary>
        Notification = Warning,
        Exclamation = Warning,
        Alert = Error,
        Stop = Error,
        Passed = Question
    }
}
