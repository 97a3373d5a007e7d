/*
 * Abstract base for alignment details, holding only the AlignmentDetailType that subclasses share.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

public abstract class AlignmentDetailEntity
{
    public AlignmentDetailType AlignmentDetailType { get; set; }
}
