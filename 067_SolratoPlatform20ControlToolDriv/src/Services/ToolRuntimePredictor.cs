/*
 * Predicts a tool's runtime from the experiment times it collects and tracks the buffer position
 * the tool needs. EstimatedRuntime treats the summed times as seconds and adds the extra time when
 * the buffer must first be switched. Update records the incoming activity context and passes on a
 * copy with the buffer set to the one this tool uses, so the next activity sees it.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using System;

namespace  Solrato.Platform20.Control.ToolDriver.Services
{
    /// <summary>
    /// Controls the time for the activities inside the tool code
    /// </summary>
    public class ToolRuntimePredictor : IRuntimePredictor
    {
        /// <summary>
        /// Holds the last context given to Update (initially the constructor's) and is compared
        /// against UseBufferPosition.
        /// </summary>
        private InstrumentActivityContext _context;
        private readonly int _extraTimeToAdd;
        public BufferPosition UseBufferPosition { get; set; }
        public bool DoNotAutomaticallyPrimeBuffer { get; set; }

        public ExperimentTimeManager TimeOfAllSteps { get; }

        public double EstimatedExperimentRuntime => TimeOfAllSteps.GetTotalTime();
        public TimeSpan EstimatedRuntime
        {
            get
            {
                
                // No extra time is added when no buffer is needed, the buffer is already in place,
                // or automatic priming is off. With 120 s of experiments, 30 s extra, buffer A
                // needed and the context on B, the estimate is 150 s.
                if (UseBufferPosition == BufferPosition.None || _context.BufferPosition == UseBufferPosition ||
                    DoNotAutomaticallyPrimeBuffer)
                {
                    return TimeSpan.FromSeconds(EstimatedExperimentRuntime);
                }
                return TimeSpan.FromSeconds(EstimatedExperimentRuntime + _extraTimeToAdd);
            }
        }

        public ToolRuntimePredictor(InstrumentActivityContext context, BufferPosition useBufferPosition, int extraTimeToAdd)
        {
            _context = context;
            UseBufferPosition = useBufferPosition;
            _extraTimeToAdd = extraTimeToAdd;
            TimeOfAllSteps = new ExperimentTimeManager();
            DoNotAutomaticallyPrimeBuffer = false;
        }

        public InstrumentActivityContext Update(InstrumentActivityContext inContext)
        {
            _context = inContext;
            // The incoming context is left unchanged; only the clone carries the new buffer
            // position.
            var changedContext = inContext.Clone();

            if (UseBufferPosition != BufferPosition.None)
            {
                changedContext.BufferPosition = UseBufferPosition;
            }

            return changedContext;
        }

        public void RemoveAllExperiments()
        {
            TimeOfAllSteps.RemoveAllExperiments();
        }
    }
}
