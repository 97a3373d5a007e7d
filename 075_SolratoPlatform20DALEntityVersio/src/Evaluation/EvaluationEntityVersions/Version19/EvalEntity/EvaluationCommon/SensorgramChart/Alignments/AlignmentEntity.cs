/*
 * Pairs an alignment type with the selected detail, such as an injection or report point detail.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentEntity
    {
        public AlignmentType AlignmentType { get; set; }

        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
