using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// ViewModel wrapper for properties about an individual cycle/row for the run cycle list.
    /// </summary>
    public class CycleRowViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Cycle number, as seen in run.
        /// </summary>
        public int CycleNumber { get; private set; }

        /// <summary>
        /// Current injection channel (e.g. 0, 1, 2 or 3).
        /// </summary>
        public int Channel { get; private set; }

        /// <summary>
        /// The current assay step instance for this cycle.
        /// </summary>
        public AssayStep AssayStep { get; private set; }

        /// <summary>
        /// Cycle being run.
        /// </summary>
        public CycleInstance CycleInstance { get; private set; }

        /// <summary>
        /// True if the first channel for the cycle.
        /// </summary>
        public bool FirstChannel { get; private set; }

        /// <summary>
        /// One row exists per channel of a cycle. The value of first tells the columns which row
        /// carries the per-cycle data.
        /// </summary>
        public CycleRowViewModel(int cycleNumber, int channel, bool first, AssayStep assayStep, CycleInstance cycleInstance)
        {
            CycleNumber = cycleNumber;
            Channel = channel;
            FirstChannel = first;
            AssayStep = assayStep;
            CycleInstance = cycleInstance;
        }
    }
}
