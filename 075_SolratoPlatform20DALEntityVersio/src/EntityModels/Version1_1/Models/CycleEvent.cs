using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    /// <summary>
    /// Class CycleEvent.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    [Serializable]
    public class CycleEvent
    {
        /// <summary>
        /// Gets or sets the event time.
        /// </summary>
        /// <value>The event time.</value>
        public Int32 EventTime { get; set; }

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        /// <value>The event id.</value>
        public Int16 EventId { get; set; }

        /// <summary>
        /// Gets or sets the event parameters.
        /// </summary>
        /// <value>The event parameters.</value>
        public string EventParameters { get; set; }

        /// <summary>
        /// Gets or sets the cycle event id.
        /// </summary>
        /// <value>The cycle event id.</value>
        public Int32 CycleEventId { get; set; }

        /// <summary>
        /// Gets or sets the cycle.
        /// </summary>
        /// <value>The cycle.</value>
        public virtual Cycle Cycle { get; set; }
    }
}
