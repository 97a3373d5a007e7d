/*
 * Abstract base for alignment details. The protected constructor lets only subclasses create it,
 * and the subclasses set AlignmentDetailType to name their kind.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }

        protected AlignmentDetailEntity()
        {
        }
    }
}
