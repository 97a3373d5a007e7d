/*
 * Identifies, by RequestId, the queued activity that a move request applies to.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersMoveActivity
    {
        public InstrumentActivityParametersMoveActivity(Guid requestId)
        {
            RequestId = requestId;
        }

        public Guid RequestId { get; set; }
    }
}
