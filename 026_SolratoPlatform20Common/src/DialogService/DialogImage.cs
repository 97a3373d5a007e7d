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
        Warning
    }
}
