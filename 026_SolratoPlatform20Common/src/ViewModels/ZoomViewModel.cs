using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.ViewModels
{
    /// <summary>
    /// The zoom factor a shell window applies to its content and to the dialogs it opens (1.0 is
    /// unzoomed).
    /// </summary>
    public class ZoomViewModel : PropertyChangedNotifier
    {
        private double _zoomValue = 1.0;

        public double ZoomValue
        {
            get => _zoomValue;
            set => SetAndRaise(value, () => ZoomValue, ref _zoomValue);
        }
    }
}
