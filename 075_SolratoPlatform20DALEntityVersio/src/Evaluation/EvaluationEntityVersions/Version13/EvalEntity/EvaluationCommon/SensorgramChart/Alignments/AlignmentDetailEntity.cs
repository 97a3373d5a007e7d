/*
 * Abstract base of alignment details; AlignmentDetailType records which detail kind an instance
 * is.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
