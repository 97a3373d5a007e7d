/*
 * Holds cycle events as a private list. Subclasses can override Values to transform the events as
 * they are read.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using DataModels;

    public class CycleEvents
    {
        private readonly List<CycleEventModel> _cycleEventModels;

        public virtual IEnumerable<CycleEventModel> Values => _cycleEventModels;

        public CycleEvents(IEnumerable<CycleEventModel> cycleEventModels)
        {
            _cycleEventModels = cycleEventModels.ToList();
        }

        /// <summary>
        /// Copies through the virtual Values. Copying an AlignedCycleEvents therefore stores the
        /// events already shifted by the alignment in effect at that moment.
        /// </summary>
        public CycleEvents(CycleEvents cycleEvents)
        {
            _cycleEventModels = cycleEvents.Values.ToList();
        }

        public CycleEvents()
        {
            _cycleEventModels = new List<CycleEventModel>();
        }
    }
}
