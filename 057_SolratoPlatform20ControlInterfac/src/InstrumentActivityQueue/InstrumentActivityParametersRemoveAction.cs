/*
 * Names the queued activity to remove by its request id, and says how to remove it. Three flags
 * cover removal on a reorder toward a lower index, moving the removed object to a lower index, and
 * removing one step of a multistep run.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersRemoveAction
    {
        public InstrumentActivityParametersRemoveAction(Guid requestId, bool removeOnReorderToLowerIndex, bool moveRemovedObjectToLowerIndex, bool removeMultistepRunStep)
        {
            RequestIdToRemove = requestId;
            RemoveOnReorderToLowerIndex = removeOnReorderToLowerIndex;
            MoveRemovedObjectToLowerIndex = moveRemovedObjectToLowerIndex;
            RemoveMultistepRunStep = removeMultistepRunStep;
        }

        public Guid RequestIdToRemove { get; set; }
        public bool RemoveOnReorderToLowerIndex { get; set; }
        public bool MoveRemovedObjectToLowerIndex { get; set; }
        public bool RemoveMultistepRunStep { get; set; }
    }
}
