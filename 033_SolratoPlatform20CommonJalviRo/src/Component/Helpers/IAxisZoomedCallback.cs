/*
 * Callback with separate notifications for zooming and for translation.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    public interface IAxisZoomedCallback {
        void Zoomed();

        void Translated();
    }
}
