using System;
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Controls.Primitives;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Provides data for a change of the legend placement.
    /// </summary>
    public class LegendPlacementChangedEventArgs : EventArgs, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of LegendPlacedChangedEventArgs.
        /// </summary>
        /// <param name="legend">Parent legend for which placement property changed.</param>
        /// <param name="newValue">New value for the placement of the parent legend.</param>
        /// <param name="oldValue">Old value of the placement for the parent legend.</param>
        public LegendPlacementChangedEventArgs(Legend legend, LegendPlacementLocation newValue, LegendPlacementLocation oldValue)
        {
            // Legend may be null; it is only cleared again on Dispose.
            Legend = legend;
            NewValue = newValue;
            OldValue = oldValue;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Legend.
        /// </summary>
        public Legend Legend { get; private set; }

        /// <summary>
        /// Gets the new placement value of the Legend.
        /// </summary>
        public LegendPlacementLocation NewValue { get; private set; }

        /// <summary>
        /// Gets the old placement value of the Legend.
        /// </summary>
        public LegendPlacementLocation OldValue { get; private set; }

        /// <summary>
        /// Property to cancel the event firing.
        /// </summary>
        public bool Handled { get; set; }

        #endregion

        #region Methods

        #region Disposable Members
        #region IDisposable Members

        /// <summary>
        /// The flag for disposing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Gets a value indicating whether the instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Disposes the event data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the event data.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only drops the Legend reference; the legend itself is not disposed.
            lock (this)
            {
                if (Disposed) return;
                if (disposing)
                {
                    Legend = null;
                }

                Disposed = true;
            }
        }
        #endregion IDisposable Members
        #endregion
        #endregion
    }

    /// <summary>
    /// Provides data for a pending change of the legend placement.
    /// </summary>
    public class LegendPlacementChangingEventArgs : LegendPlacementChangedEventArgs
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of LegendPlacementChangingEventArgs.
        /// </summary>
        /// <param name="legend">Parent legend for which placement property changing.</param>
        /// <param name="newValue">New value for the placement of the parent legend.</param>
        /// <param name="oldValue">Old value of the placement for the parent legend.</param>
        public LegendPlacementChangingEventArgs(Legend legend, LegendPlacementLocation newValue, LegendPlacementLocation oldValue)
            : base(legend, newValue, oldValue) { }
        #endregion
    }

    #region Legend Item Mouse Event
    /// <summary>
    /// Shared args for legend item selection and highlighting; setting Handled stops the rest of
    /// the change in CustomLegendItem.
    /// </summary>
    public class LegendItemMouseEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Gets/Sets whether the event is handled.
        /// </summary>
        public bool Handled { get; set; }

        #endregion
    }

    #endregion Legend Item Mouse Event
}
