namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Alignment Detail Entity. Handles all types of aligns
    /// </summary>
    public abstract class AlignmentDetailEntity
    {
        /// <summary>
        /// Gets or sets alignmentDetailType.
        /// </summary>
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
