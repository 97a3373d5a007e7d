/*
 * Abstract base for alignment details, where AlignmentDetailType is a tag naming the concrete kind
 * and is set by subclass constructors.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    [KnownType(typeof(InjectionDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
