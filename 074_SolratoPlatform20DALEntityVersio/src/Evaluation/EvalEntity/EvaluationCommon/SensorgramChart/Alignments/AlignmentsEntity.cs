namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Alignments Entity. Handles all the alignments information
    /// </summary>
    public class AlignmentsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether useYNormalization
        /// </summary>
        /// <value>The boolean value of normalization</value>
        public bool UseYNormalization { get; set; }
        /// <summary>
        /// Gets or sets selectedXAxisAlignment.
        /// </summary>
        /// <value>The selected x-axis alignment.</value>
        public AlignmentEntity SelectedXAxisAlignment { get; set; }

        /// <summary>
        /// Gets or sets selectedYAxisAlignmentZero.
        /// </summary>
        /// <value>The selected y-axis zero alignment.</value>
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }

        /// <summary>
        /// Gets or sets selectedYAxisAlignmentNormalize.
        /// </summary>
        /// <value>The selected y-axis normalize alignment.</value>
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }

        /// <summary>
        /// Gets or sets selectedYAxisAlignmentNormalizeZero.
        /// </summary>
        /// <value>The selected y-axis normalize zero alignment.</value>
        public AlignmentEntity SelectedYAxisAlignmentNormalizeZero { get; set; }
    }
}
