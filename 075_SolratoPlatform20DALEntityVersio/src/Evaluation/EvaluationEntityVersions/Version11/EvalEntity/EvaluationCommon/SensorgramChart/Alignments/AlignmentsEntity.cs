/*
 * Chart alignment settings: one X-axis alignment, separate Y alignments for zeroing and for
 * normalizing, and whether Y normalization is used.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
    }
}
