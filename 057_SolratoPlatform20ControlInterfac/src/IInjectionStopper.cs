using System;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Handle stopping injections in server
    /// </summary>
    public interface IInjectionStopper
    {

        /// <summary>
        /// Event to emit changes to stopEnabled state
        /// </summary>
        event EventHandler<EventArgs> StopEnabledChanged;
        /// <summary>
        /// Event to emit changes to pauseEnabled state.
        /// </summary>
        event EventHandler<EventArgs> PauseEnabledChanged;
        /// <summary>
        /// Event to emit changes to resumeEnabled state
        /// </summary>
        event EventHandler<EventArgs> ResumeEnabledChanged;
        /// <summary>
        /// Event to emit changes to injection
        /// </summary>
        event EventHandler<EventArgs> InjectionChanged;

        /// <summary>
        /// Whether stopping is possible
        /// </summary>
        bool StopEnabled { get;  }

        /// <summary>
        /// Whether pause is possible
        /// </summary>
        bool PauseEnabled { get;  }

        /// <summary>
        /// Whether resume is possible
        /// </summary>
        bool ResumeEnabled { get;  }
        /// <summary>
        /// Automatic resume duration.
        /// </summary>
        TimeSpan PauseAutomaticStopTime { get; }

        /// <summary>
        /// Injection being stopped or paused. null if none
        /// </summary>
        string InjectionName { get; }

        /// <summary>
        /// Stop current injection
        /// </summary>
        void StopInjection();
        /// <summary>
        /// Pause current injection
        /// </summary>
        void PauseInjection();
        /// <summary>
        /// Resume current injection
        /// </summary>
        void ResumeInjection();

    }
}
