using System;
using System.Diagnostics.CodeAnalysis;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class holds the highlight changed event arguments.
    /// </summary>
    public class CurveHighlightChangedEventArgs : EventArgs, IDisposable
    {
        #region Fields
        /// <summary>
        /// This object holds the curve whose highlight is changed.
        /// </summary>
        private readonly CurveBase curve;
        /// <summary>
        /// Once set, later Dispose calls return without disposing the curve again.
        /// </summary>
        private bool disposed;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// This constructor has the curve object to which the highlight event is triggered.
        /// </summary>
        /// <param name="curve">This object holds the curves</param>
        public CurveHighlightChangedEventArgs(CurveBase curve)
        {
            // The curve is held by reference. Disposing these arguments disposes this curve.
            this.curve = curve;
        }
        #endregion Constructors

        #region PublicProperties
        /// <summary>
        /// This object holds the curve object.
        /// </summary>
        public CurveBase Curve
        {
            get
            {
                return this.curve;
            }
        }
        #endregion PublicProperties

        #region ProtectedProperties
        /// <summary>
        /// This property holds the disposed state of the object.
        /// </summary>
        protected bool Disposed
        {
            set
            {
                this.disposed = value;
            }

            get
            {
                return this.disposed;
            }
        }
        #endregion ProtectedProperties

        #region PublicMethods

        /// <summary>
        /// This method releases the allocated unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method releases the allocated unmanaged resources.
        /// </summary>
        /// <param name="disposing">This indicates the object has to dispose resources if it is set as true.</param>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "GC.SuppressFinalize is being called in the inherited Dispose methodwithout the disposing flag")]
        protected virtual void Dispose(bool disposing)
        {
            // Locking on this instance keeps two concurrent Dispose calls from disposing the curve
            // twice.
            lock (this)
            {
                if (this.Disposed)
                {
                    return;
                }

                // The curve is disposed only on an explicit Dispose. It is skipped when disposing
                // is false, since another managed object may already have been finalized.
                if (disposing == true)
                {
                    if (this.curve != null)
                    {
                        this.curve.Dispose();
                    }
                }
                this.Disposed = true;
            }
        }

        #endregion PublicMethods
    }
}
