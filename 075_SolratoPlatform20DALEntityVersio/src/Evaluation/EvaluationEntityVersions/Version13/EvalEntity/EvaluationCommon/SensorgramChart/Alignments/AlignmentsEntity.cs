/*
 * Sensorgram alignment state: one alignment for the x axis, separate y-axis alignments for zeroing
 * and for normalizing, and a UseYNormalization flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }

        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
    }
}
