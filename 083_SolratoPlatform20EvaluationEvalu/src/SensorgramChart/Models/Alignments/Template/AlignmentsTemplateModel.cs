/*
 * Template snapshot of every alignment choice: X, Y zero, Y normalization and its zero alignment,
 * plus the flag that turns normalization on.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public class AlignmentsTemplateModel
    {
        public bool UseYNormalization { get; set; }
        public AlignmentTemplateModel SelectedXAxisAlignmentModel { get; set; }
        public AlignmentTemplateModel SelectedYAxisAlignmentModel { get; set; }
        /// <summary>
        /// Read by the applier and the preview only when UseYNormalization is true.
        /// </summary>
        public AlignmentTemplateModel SelectedYAxisAlignmentModelNormalize { get; set; }
        public AlignmentTemplateModel SelectedYAxisAlignmentModelNormalizeZero { get; set; }
    }
}
