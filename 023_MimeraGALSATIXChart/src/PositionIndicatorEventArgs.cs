using System;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///   EventArgs for a position indicator change
    /// </summary>
    public class PositionIndicatorEventArgs : EventArgs
    {
        /// <summary>
        ///   the new position of the indicator
        /// </summary>
        private readonly Point? newPosition;

        /// <summary>
        ///   Gets or sets a value indicating whether this instance is
        ///   handled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if handled; otherwise, <c>false</c>.
        /// </value>
        public bool Handled { get; set; }

        /// <summary>
        ///   Initializes a new instance of the
        ///   <see cref="PositionIndicatorEventArgs" /> class.
        /// </summary>
        /// <param name="newPosition"> The new position.</param>
        public PositionIndicatorEventArgs(Point? newPosition)
        {
            // A null position is kept as null; handlers must check HasValue before reading it.
            this.newPosition = newPosition;
        }

        /// <summary>
        ///   Gets the new position of the Indicator
        /// </summary>
        public Point? NewPosition
        {
            get { return newPosition; }
        }
    }
}
