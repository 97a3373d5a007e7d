using System;

namespace Mimera.GALSATIX.Chart
{
    public class ZoomInEventArgs : EventArgs, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Intializes parameterized Zoom In Event Args class
        /// </summary>
        /// <param name="rangeX"> x axis zoom region </param>
        /// <param name="rangeY"> y axis zoom region </param>
        public ZoomInEventArgs(PointMinMax rangeX, PointMinMax rangeY)
        {
            // Both ranges are held as given; a minimum above its maximum is not checked here.
            this.XRange = rangeX;
            this.YRange = rangeY;
        }
        #endregion

        #region Properties
        public bool Handled { get; set; }
        public PointMinMax XRange { get; set; }
        public PointMinMax YRange { get; set; }
        #endregion //Properties

        private bool disposed;

        protected bool Disposed {
            get { return disposed; }
            set { disposed = value; }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the disposed flag, under a lock so that concurrent calls set it once; nothing
        /// else is released, and repeat calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock (this) {
                if (Disposed)
                    return;
                Disposed = true;
            }
        }
    }
}
