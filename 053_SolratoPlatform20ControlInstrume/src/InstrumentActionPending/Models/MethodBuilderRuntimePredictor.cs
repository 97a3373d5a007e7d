/*
 * Estimates how long a run will take by asking the control software to pre-run the stored MDL
 * code, and passes an adjusted activity context on down the queue. Update records the incoming
 * context, which later estimates read their buffer position from. It then returns a clone whose
 * buffer position is replaced by UseBufferPosition, so the next step sees this run's buffer choice
 * while the caller's own instance is left unassigned.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.Models
{
    public class MethodBuilderRuntimePredictor : IRuntimePredictor
    {
        private InstrumentActivityContext _context;
        private readonly IControlSoftware _controlSoftware;
        private TimeSpan _estimatedRunTime;
        public MethodBuilderRuntimePredictor(IControlSoftware controlSoftware
                                            , InstrumentActivityContext context
                                            , BufferPosition useBufferPosition
                                            , string mdlCode)
        {
            _controlSoftware = controlSoftware;
            _context = context;
            UseBufferPosition = useBufferPosition;
            MdlCode = mdlCode;
        }

        internal BufferPosition UseBufferPosition { get; set; }
        internal string MdlCode { get; set; }

        private bool _recalc = true;

        public TimeSpan EstimatedRuntime
        {
            get
            {
                // Each read while _recalc is set calls PreRunMethod again. It uses the buffer
                // position of the context last given to the constructor or Update, not
                // UseBufferPosition.
                if (_recalc)
                    _estimatedRunTime = _controlSoftware.PreRunMethod(MdlCode, new MdlPrerunSetup(_context.BufferPosition)).EstimatedRuntime;

                return _estimatedRunTime;
            }
        }

        public InstrumentActivityContext Update(InstrumentActivityContext inContext)
        {
            _context = inContext;

            var ctx = inContext.Clone();
            ctx.BufferPosition = UseBufferPosition;
            // Marks the estimate for recomputation, because the context its buffer position comes
            // from has just been replaced.
            _recalc = true;
            return ctx;
        }
    }
}
