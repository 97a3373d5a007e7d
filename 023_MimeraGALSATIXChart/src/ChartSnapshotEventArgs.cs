using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Event Argument Definition for Chart Snap Shot.
    /// </summary>
    public class ChartSnapshotEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="snapshotType">type of snapshot type</param>
        public ChartSnapshotEventArgs(SnapshotTypes snapshotType)
        {
            SnapshotType = snapshotType;
            // Spacing is left at its default value when the caller supplies no spacing arguments.
            Spacing = default(Spacing);
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="snapshotType">type of snapshot type</param>
        /// <param name="spacingArgs">spacing event argument</param>
        public ChartSnapshotEventArgs(SnapshotTypes snapshotType, Spacing spacingArgs)
        {
            SnapshotType = snapshotType;
            Spacing = spacingArgs;
        }
        #endregion //Constructors

        /// <summary>
        /// Set by a handler to mark the snapshot request as dealt with, so later handlers can skip
        /// it.
        /// </summary>
        public bool Handled { get; set; }
        public SnapshotTypes SnapshotType { get; set; }
        public Spacing Spacing { get; private set; }
    }
}
