/*
 * Alignment choices for a sensorgram chart: one X-axis alignment and three Y-axis alignments for
 * zero, normalize and normalize-zero, plus a flag for using Y normalization.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
