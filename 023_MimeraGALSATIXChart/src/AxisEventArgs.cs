using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Event args for Axis events.
    /// </summary>
    public class AxisEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AxisEventArgs(
            PlacementPosition axisPlacementPosition,
            AxisInformation axisInformation)
        {
            // Placement and axis information are fixed at construction; only Handled may change
            // afterwards, so handlers share the same axis data.
            this.AxisPlacementPosition = axisPlacementPosition;
            this.AxisInformation = axisInformation;
        }

        /// <summary>
        /// Axis placement position(top, bottom, left or right).
        /// </summary>
        public PlacementPosition AxisPlacementPosition
        {
            get;
            private set;
        }

        /// <summary>
        /// Axis information.
        /// </summary>
        public AxisInformation AxisInformation
        {
            get;
            private set;
        }

        /// <summary>
        /// Flag to indicate whether the event is handled. Default is false.
        /// </summary>
        public bool Handled
        {
            // Stays false until a handler sets it; the same instance is passed to every handler,
            // so later handlers see the flag.
            get;
            set;
        }
    }
}
