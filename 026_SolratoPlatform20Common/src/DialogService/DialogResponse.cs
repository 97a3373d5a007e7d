namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// The button the user chose; None means no choice was made.
    /// </summary>
    public enum DialogResponse
    {
        Cancel,
        No,
        None,
        OK,
        Yes
    }
}
