/*
 * Groups the chosen alignment for the x axis and for three y-axis modes (zero, normalize,
 * normalize-zero), plus a flag for y normalization.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
