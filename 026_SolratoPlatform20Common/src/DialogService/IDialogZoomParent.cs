namespace Solrato.Platform20.Common.DialogService
{
    // This interface allows dialog windows (or view models) which support zoom but don't have toolbars to
    // receive the current zoom value from their parent windows.
    public interface IDialogZoomParent
    {
        /// <summary>
        /// The zoom level that child dialogs copy.
        /// </summary>
        double ZoomValue { get; }
    }
}
