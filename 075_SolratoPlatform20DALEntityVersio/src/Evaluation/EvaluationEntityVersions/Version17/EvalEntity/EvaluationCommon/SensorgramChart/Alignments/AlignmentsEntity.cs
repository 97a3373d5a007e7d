/*
 * Holds a chart's alignment choices: one for the X axis, three for the Y axis covering zeroing,
 * normalizing and both, and whether Y normalization is used.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
