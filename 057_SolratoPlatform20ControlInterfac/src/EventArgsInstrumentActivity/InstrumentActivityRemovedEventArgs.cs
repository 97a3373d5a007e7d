using System;



namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// The event is fired by the queue immediately, because the removing has no inpact, like an invocation of an interface.
    /// </summary>
    public class InstrumentActivityRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Reason, why an activity has been removed
        /// </summary>
        public enum ActivityRemoveType
        {
            /// <summary>
            /// Bootcode has not been removed by a bootcode of instrument activity, because the activity has been commanded to be removed via interface.
            /// </summary>
            RemovedOnRequest,

            /// <summary>
            /// Bootcode has not been removed by a bootcode of instrument activity, because the activity has been commanded to another lowerIndex via reorder interface.
            /// </summary>
            RemovedOnReorderToLowerIndex,

            /// <summary>
            /// Bootcode has not been removed by a bootcode of instrument activity, because the activity has been commanded to another higher Index via reorder interface.
            /// </summary>
            RemovedOnReorderToHigherIndex,
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="removeType">Detailed information about reason of removing an activity, because also the client will use the same event for different places</param>
        /// <param name="moveRemovedObjectToLowerIndex">Flag to indicate, if the removed object should be moved to an lower index after an higher index entry has been deleted.</param>
        /// <param name="requestId">Id is used to match the event with a specific request object.</param>
        /// <param name="activity">Reference to the removed activity</param>
        /// <param name="removeMultistepActivityRunStep">Flag to indicate, if the next multistep runstep shoudl be removed, when the own runstep has been removed.</param>
        public InstrumentActivityRemovedEventArgs(ActivityRemoveType removeType, bool moveRemovedObjectToLowerIndex, Guid requestId, IInstrumentActivity activity, bool removeMultistepActivityRunStep)
        {
            // All properties have public setters, so a subscriber can change them for later
            // subscribers. The removal type says whether this was an explicit removal or part of a
            // reorder in a given direction. The two flags are stored independently of the removal
            // type and are not checked against it.
            RemoveType = removeType;
            RequestId = requestId;
            Activity = activity;
            MoveRemovedObjectToLowerIndex = moveRemovedObjectToLowerIndex;
            RemoveMultistepActivityRunStep = removeMultistepActivityRunStep;
        }
        /// <summary>
        /// Id is used to match the event with a specific request object.
        /// </summary>
        public Guid RequestId { get; set; }


        /// <summary>
        /// Reference to the removed activity
        /// </summary>
        public IInstrumentActivity Activity { get; set; }

        /// <summary>
        /// Detailed information about reason of removing an activity, because also the client will use the same event for different places
        /// </summary>
        public ActivityRemoveType RemoveType { get; set; }

        /// <summary>
        /// Flag to indicate, if the removed object should be moved to an lower index after an higher index entry has been deleted.
        /// </summary>
        public bool MoveRemovedObjectToLowerIndex { get; set; }

        /// <summary>
        /// Flag to indicate, if the next multistep runstep shoudl be removed, when the own runstep has been removed.
        /// </summary>
        public bool RemoveMultistepActivityRunStep { get; set; }
    }
}
