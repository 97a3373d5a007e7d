using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Chart render status changed event args.
    /// </summary>
    public class ChartRenderingStatusChanged : EventArgs, IDisposable
    {
        private bool disposed = false;

        /// <summary>
        /// .... C.tor ....
        /// </summary>
        /// <param name="renderingStarArgs">state of chart render</param>
        /// <param name="progressValueArgs">progress value dependency property</param>
        public ChartRenderingStatusChanged(RenderingStatus renderingStarArgs, double progressValueArgs)
        { 
            this.RenderingStatus = renderingStarArgs;
            this.ProgressValue = progressValueArgs;
        }

        /// <summary>
        /// Exposes the disposed flag to subclasses, and its setter can reset it without taking the
        /// lock used in Dispose(bool).
        /// </summary>
        protected bool Disposed
        {
            get
            {
                return this.disposed;
            }
            set
            {
                this.disposed = value;
            }
        }

        /// <summary>
        /// chart render status
        /// </summary>
        public RenderingStatus RenderingStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// progress value dependency property
        /// </summary>
        public double ProgressValue
        {
            get;
            private set;
        }

        public void Dispose()
        {
            // Suppressing finalization is harmless here since no finalizer is declared in this
            // class.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Locking makes the check and set atomic, so concurrent Dispose calls mark disposal
            // once; repeated calls return early.
            lock (this)
            {
                if (this.disposed)
                {
                    return;
                }

                // Only the flag changes; no resources are released here.
                this.disposed = true;
            }
        }
    }
}
