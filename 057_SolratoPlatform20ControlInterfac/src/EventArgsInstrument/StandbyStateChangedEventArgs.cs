using System;
using Solrato.Platform20.Control.Interfaces.Defines;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the standby state changed event.
    /// </summary>
    public class StandbyStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for a stdby state change
        /// </summary>
        /// <param name="state">New standby state</param>
        /// <param name="remainingTime">Remaining timer time for backlight</param>
        /// <param name="stoppedByUser">Indicate if stop was confirmed in MCC or in the instrument itself.</param>
        public StandbyStateChangedEventArgs(StandbyState state, TimeSpan remainingTime, bool stoppedByUser)
        {
            // The remaining time is stored as given, with no check against negative values.
            State = state;
            RemainingTime = remainingTime;
            StoppedByUser = stoppedByUser;
        }

        /// <summary>
        /// New Standby state
        /// </summary>
        public StandbyState State { get; private set; }

        /// <summary>
        /// Remaining timer time for standby state
        /// </summary>
        public TimeSpan RemainingTime { get; private set; }

        /// <summary>
        /// Standby stop confirmed by user in instrument or in MCC;
        /// </summary>
        public bool StoppedByUser { get; private set; }
    }
}
