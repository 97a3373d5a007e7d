namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    /// <summary>
    /// Identifies one cycle's blank lookup by run, cycle and blank definition key.
    /// </summary>
    public class BlankDefinitionCycleKey
    {
        /// <summary>
        /// Gets or sets the evaluation run.
        /// </summary>
        public int Run { get; set; }

        /// <summary>
        /// Gets or sets the evaluation cycle.
        /// </summary>
        public int Cycle { get; set; }

        /// <summary>
        /// Gets or sets the blank definition key.
        /// </summary>
        public BlankDefinitionKey BlankDefinitionKey { get; set; }
    }
}
