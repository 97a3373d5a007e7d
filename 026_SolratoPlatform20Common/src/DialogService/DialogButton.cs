namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// The buttons offered in a message box, either single buttons or pairs.
    /// </summary>
    public enum DialogButton
    {
        OK,
        Yes,
        No,
        Cancel,
        YesNo,
        OkCancel,

        /// <summary>
        /// Other spelling of OK.
        /// </summary>
        Ok = OK
    }
}
