namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    ///An enumeration of all run states.
    /// </summary>
    public enum RunState : byte
    {
        /// <summary>
        /// This flag indicates that no run state was set.
        /// </summary>
        None,

        /// <summary>
        /// This flag indicates that the system is ready for starting of a run. 
        /// </summary>
        Unstarted,

        /// <summary>
        /// This flag indicates that a run has been paused.
        /// </summary>
        Paused,

        /// <summary>
        /// This flag indicates that a run is running.
        /// </summary>
        Running,

        /// <summary>
        /// This flag indicates that the current run has ended and sensor chip is ready for analysis.
        /// </summary>
        Ready,

        /// <summary>
        /// This flag indicates that run has been aborted.
        /// </summary>
        Aborted,

        /// <summary>
        /// This flag indicates that run has failed.
        /// </summary>
        Failed
    }
}
