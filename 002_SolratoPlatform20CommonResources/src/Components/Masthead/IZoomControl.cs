/*
 * Exposes a readable and writable zoom level, and an event for zoom changes that uses the delegate
 * declared below.
 */
namespace Solrato.Platform20.Common.Resources.Components.Masthead
{
    public interface IZoomControl
    {
        event ZoomValueChangedHandler ZoomValueChanged;
        double CurrentZoomValue { get; set; }
    }

    public delegate void ZoomValueChangedHandler(object sender, ZoomChangedEventArgs args);
}
