namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// A termination criterion that just terminates after a fixed number of iterations
    /// </summary>
    public class FixedIterationCountEndCriterion : IEndCriterion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedIterationCountEndCriterion"/> class.
        /// </summary>
        /// <param name="iterations">How many times to iterate the graph drawing algorithm</param>
        public FixedIterationCountEndCriterion(int iterations)
        {
            this.Iterations = iterations;
        }

        /// <summary>
        /// Gets the number of iterations that this criterion calls for.
        /// </summary>
        public int Iterations { get; }

        /// <summary>
        /// Determines whether the given iteration has reached the fixed iteration count.
        /// </summary>
        /// <param name="data">Data about the current state of the layout</param>
        /// <returns>True if process should terminate, false otherwise</returns>
        public bool ShouldTerminateIteration(EndCriterionData data)
        {
            // Iteration counts from whatever value the caller supplies. With 0 or a negative
            // count, this returns true on the first call.
            return data.Iteration >= this.Iterations;
        }
    }
}
