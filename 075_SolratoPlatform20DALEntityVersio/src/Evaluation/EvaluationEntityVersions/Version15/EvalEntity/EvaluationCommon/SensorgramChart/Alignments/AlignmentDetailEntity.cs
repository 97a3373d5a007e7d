/*
 * Abstract base for alignment details; the type property tells which concrete detail kind an
 * instance is.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
