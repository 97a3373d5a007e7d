using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class holds the selection changed event arguments.
    /// </summary>
    public class CurveSelectionChangedEventArgs : EventArgs, IDisposable
    {
        #region Fields
        //This object holds the clicked position.
        readonly private Point clickedPosition;

        /// <summary>
        /// This object holds the curve whose content is selected.
        /// </summary>
        private readonly CurveBase curve;
        /// <summary>
        /// True by default through the two-argument constructor. False only when the caller passes
        /// it.
        /// </summary>
        private readonly bool isValidClickPosition;
        private bool disposed;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// This constructor holds the curve object to which the highlight event is triggered.
        /// </summary>
        /// <param name="curve">This object holds the curves</param>
        /// <param name="clickedPosition">This holds the clicked position</param>
        public CurveSelectionChangedEventArgs(CurveBase curve, Point clickedPosition)
        {
            this.curve = curve;
            this.clickedPosition = clickedPosition;
            // The short constructor always treats the click as valid.
            this.isValidClickPosition = true;
        }

        /// <summary>
        /// This constructor holds the curve object to which the highlight event is triggered.
        /// </summary>
        /// <param name="curve">This object holds the curves</param>
        /// <param name="clickedPosition">This holds the clicked position</param>
        /// <param name="isValidClickPosition">Whether the event is for valid click or not</param>
        public CurveSelectionChangedEventArgs(CurveBase curve, Point clickedPosition, bool isValidClickPosition)
        {
            this.curve = curve;
            this.clickedPosition = clickedPosition;
            this.isValidClickPosition = isValidClickPosition;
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

        /// <summary>
        /// This object holds the clicked position.
        /// </summary>
        public Point ClickedPosition
        {
            get
            {
                return this.clickedPosition;
            }
        }

        public bool IsValidClickPosition
        {
            get
            {
                return this.isValidClickPosition;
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
            // Locking on this instance makes a second or concurrent Dispose a no-op, so the curve
            // is disposed at most once.
            lock (this)
            {
                if (this.Disposed)
                {
                    return;
                }

                // Disposing these arguments also disposes the curve they carry. A handler that
                // keeps the curve must not dispose the arguments.
                if ((disposing == true) && (this.curve != null))
                {
                    this.curve.Dispose();
                }
                this.Disposed = true;
            }
        }

        #endregion PublicMethods
    }
}
