/*
 * Groups the chosen X-axis alignment with three Y-axis alignments (zero, normalize, and normalize
 * with zero) and a flag for Y normalization. Each alignment is a separate AlignmentEntity that may
 * be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalizeZero { get; set; }
    }
}
