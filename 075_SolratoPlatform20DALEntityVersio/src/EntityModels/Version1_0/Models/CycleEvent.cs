/*
 * Serializable record of one event in a cycle: an event time, a short event id, its parameters as
 * a string, its own key and a link back to the owning Cycle.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class CycleEvent
    {
        #region Public properties

        public int EventTime { get; set; }
        public short EventId { get; set; }
        public string EventParameters { get; set; }
        public int CycleEventId { get; set; }

        #region navigation properties
        public virtual Cycle Cycle { get; set; }
        #endregion
        #endregion
    }
}
