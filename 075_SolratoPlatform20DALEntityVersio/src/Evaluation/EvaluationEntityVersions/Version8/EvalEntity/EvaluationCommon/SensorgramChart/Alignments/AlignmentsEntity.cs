/*
 * Groups the chosen X-axis alignment with two Y-axis alignments, one for zeroing and one for
 * normalizing, plus a Y normalization flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
    }
}
