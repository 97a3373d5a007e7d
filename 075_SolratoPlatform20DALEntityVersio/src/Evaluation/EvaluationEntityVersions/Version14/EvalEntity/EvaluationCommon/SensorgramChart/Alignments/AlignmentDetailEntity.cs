/*
 * Abstract base for alignment details, carrying a type tag that subclass constructors may set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {        
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
