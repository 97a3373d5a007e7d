using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   EventArgs for bar selection changed event
   /// </summary>
   public class BarSelectionChangedEventArgs : EventArgs
   {
        #region  UnManaged Resources
        /// <summary>
        ///   the position of the clicked pointer in the
        ///   Selection operation
        /// </summary>
        private readonly Point clickedPosition;

        /// <summary>
        ///   the instance for the point for which the event has been
        /// </summary>
        private readonly BarElement dataPoint;

        /// <summary>
        ///   Indicates whether the position of clicked pointer is valid
        /// </summary>
        private readonly bool isValidClickPosition;

        /// <summary>
        ///   the indicator to check whether the object has been disposed
        /// </summary>
        private bool disposed;
        #endregion  UnManaged Resources

        #region Properties
        /// <summary>
        ///   Gets the DataPoint for which event is called
        /// </summary>
        public BarElement DataPoint
        {
            get { return dataPoint; }
        }

        /// <summary>
        ///   Gets the Clicked position of pointer in Selection operation
        /// </summary>
        public Point ClickedPosition
        {
            get { return clickedPosition; }
        }

        /// <summary>
        ///   Gets a value indicating whether this instance is valid
        ///   click
        ///   position.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid click position;
        ///   otherwise, <c>false</c>.
        /// </value>
        public bool IsValidClickPosition
        {
            get { return isValidClickPosition; }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether this instance is
        ///   handled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if handled; otherwise, <c>false</c>.
        /// </value>
        public bool Handled { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        ///   Initializes a new instance of the
        ///   <see cref="BarSelectionChangedEventArgs" />
        ///   class.
        /// </summary>
        /// <param name="dataPoint">
        ///   dataPoint for which Selection is changed
        /// </param>
        /// <param name="clickedPosition">
        ///   Position of Pointer while clicked
        /// </param>
        /// <param name="isValidClickPosition">
        ///   is Position of Pointer while clicked is valid
        /// </param>
        public BarSelectionChangedEventArgs(
            BarElement dataPoint,
            Point clickedPosition,
            bool isValidClickPosition)
        {
            this.dataPoint = dataPoint;
            this.clickedPosition = clickedPosition;
            this.isValidClickPosition = isValidClickPosition;
        }

        /// <summary>
        ///   Initializes a new instance of the
        ///   <see cref="BarSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="dataPoint"> The data point.</param>
        public BarSelectionChangedEventArgs(BarElement dataPoint)
        {
            // The click position stays at the default (0,0) and is flagged as not valid.
            this.dataPoint = dataPoint;
        }
        #endregion Constructor

        #region IDisposable Members
        ///<summary>
        /// Gets or sets a value indicating whether Object is disposed or not
        ///</summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        ///   Releases unmanaged and - optionally - managed resources
        ///   Override this method in inherited classes to dispose those objects
        /// </summary>
        [SuppressMessage(
           "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode")]
        private void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// The disposing flag passed from IDisposable.Dispose method
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                if (disposing)
                {
                    if (dataPoint != null)
                    {
                        dataPoint.Dispose();
                    }
                }

                Disposed = true;
            }
        }
        #endregion IDisposable Members

   }
}
