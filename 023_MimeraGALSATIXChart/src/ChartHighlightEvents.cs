using System;
using System.Diagnostics.CodeAnalysis;

namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   EventArgs for PointHighlightChangedEvent
   /// </summary>
   public class PointHighlightChangedEventArgs : EventArgs, IDisposable
   {
      #region  UnManaged Resources

      /// <summary>
      ///   the instance of datapoint
      /// </summary>
      private readonly DataPointElement dataPoint;

      /// <summary>
      ///   Indicates whether the object is disposed or not
      /// </summary>
      private bool disposed;

      #endregion  UnManaged Resources

      #region Property

      /// <summary>
      ///   Gets the DataPoint for which event is called
      /// </summary>
      public DataPointElement DataPoint
      {
         get { return dataPoint; }
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this instance is handled.
      /// </summary>
      /// <value>
      ///   <c>true</c> if handled; otherwise, <c>false</c>.
      /// </value>
      public bool Handled { get; set; }

      #endregion Property

      #region Constructor

      /// <summary>
      ///   Initializes a new instance of the
      ///   PointHighlightChangedEventArgs class.
      /// </summary>
      /// <param name="dataPoint">
      ///   Instance of DataPointElement
      /// </param>
      public PointHighlightChangedEventArgs(DataPointElement dataPoint)
      {
         // The point is held by reference, not copied, and disposing these args disposes it.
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
      public void Dispose()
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
   /// <summary>
   ///   EventArgs for bar highlight changed event
   /// </summary>
   public class BarHighlightChangedEventArgs : EventArgs
   {
      #region  UnManaged Resources

      /// <summary>
      ///   the instance of data point
      /// </summary>
      private readonly BarElement dataPoint;

      /// <summary>
      ///   Indicates whether the object is disposed or not
      /// </summary>
      private bool disposed;

      #endregion  UnManaged Resources

      #region Property

      /// <summary>
      ///   Gets the DataPoint for which event is called
      /// </summary>
      public BarElement DataPoint
      {
         get { return dataPoint; }
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this instance is handled.
      /// </summary>
      /// <value>
      ///   <c>true</c> if handled; otherwise, <c>false</c>.
      /// </value>
      public bool Handled { get; set; }

      #endregion Property

      #region Constructor

      /// <summary>
      ///   Initializes a new instance of the
      ///   BarHighlightChangedEventArgs class.
      /// </summary>
      /// <param name="dataPoint">
      ///   dataPoint for which Highlight is changed
      /// </param>
      public BarHighlightChangedEventArgs(BarElement dataPoint)
      {
         // The bar is kept by reference. Dispose is private and called nowhere in the code shown,
         // so the bar is never disposed through these args.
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
