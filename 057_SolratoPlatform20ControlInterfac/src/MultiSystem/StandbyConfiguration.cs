using System;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains standby configuration
    /// </summary>
    public sealed class StandbyConfiguration
    {
        /// <summary>
        /// Constructor of standby configuration
        /// </summary>
        /// <param name="idleReminderTime">time of idle reminder</param>
        /// <param name="restartReminderTime">time of restart reminder</param>
        public StandbyConfiguration(TimeSpan idleReminderTime, TimeSpan restartReminderTime)
        {
            // Both times are stored as given. No check is made that they are positive or ordered.
            IdleReminderTime = idleReminderTime;
            RestartReminderTime = restartReminderTime;
        }

        /// <summary>
        /// Time of idle reminder
        /// </summary>
        public TimeSpan IdleReminderTime { get; }

        /// <summary>
        /// Time of restart reminder
        /// </summary>
        public TimeSpan RestartReminderTime { get; }
    }
}
