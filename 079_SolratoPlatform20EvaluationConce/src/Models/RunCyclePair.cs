using System.Globalization;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models {
    /// <summary>
    /// Lightweight value type that binds a run number to a cycle number.
    /// </summary>
    internal readonly struct RunCyclePair {
        /// <summary>Run number.</summary>
        public int RunNumber { get; }

        /// <summary>Cycle number.</summary>
        public int CycleNumber { get; }

        /// <summary>
        /// Initialises a new <see cref="RunCyclePair"/>.
        /// </summary>
        /// <param name="runNumber">Run number.</param>
        /// <param name="cycleNumber">Cycle number.</param>
        public RunCyclePair(int runNumber, int cycleNumber) {
            // Pairs are compared field by field. A point continues the previous group only when
            // its run matches and its cycle is exactly one higher. Duplicate or repeated cycle
            // numbers therefore start a new group.
            RunNumber = runNumber;
            CycleNumber = cycleNumber;
        }

        /// <inheritdoc/>
        public override string ToString() =>
            string.Format(CultureInfo.CurrentCulture,
                          "RunNumber={0} CycleNumber={1}", RunNumber, CycleNumber);
    }
}
