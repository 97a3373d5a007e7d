/*
 * Abstract base for alignment details; AlignmentDetailType records which kind of detail an
 * instance is, and the injection and report point subclasses set it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }

        protected AlignmentDetailEntity() { }

    }
}
