/*
 * Public zoom state for a chart that forwards zoom-out requests to an internal ZoomHandler. A
 * ZoomOutToShowMax call made before a handler is attached is remembered and replayed when Zooming
 * is assigned, so callers need not wait for the handler to exist. IsZoomed raises PropertyChanged
 * only when its value actually changes.
 */
using Solrato.Platform20.Common.JalviRo.Component.SubViews;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public sealed class ChartZooming : INotifyPropertyChanged
    {
        private ZoomHandler _zooming;
        private bool _isZoomed;
        private bool _autoscalePending;

        internal ZoomHandler Zooming
        {
            get { return _zooming; }
            set
            {
                _zooming = value;
                if (_autoscalePending)
                {
                    ZoomOutToShowMax();
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether chart is zoomed in.
        /// </summary>
        public bool IsZoomed 
        {
            get { return _isZoomed; }
            internal set
            {
                if (_isZoomed != value)
                {
                    _isZoomed = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Zoom out so the plot fits in 
        /// </summary>
        public void ZoomOutToShowMax()
        {
            // The pending flag is set only when no handler exists and is cleared otherwise. A
            // later assignment of Zooming therefore replays only a request that was never served.
            _autoscalePending = (Zooming == null);
            Zooming?.ZoomOutToShowMax();
            // IsZoomed is reset to false at once, even when the zoom-out itself is deferred.
            IsZoomed = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
