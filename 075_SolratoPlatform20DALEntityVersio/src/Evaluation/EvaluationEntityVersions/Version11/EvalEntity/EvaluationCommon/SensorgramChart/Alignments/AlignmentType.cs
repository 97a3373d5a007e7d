/*
 * Chooses no alignment, alignment on an injection, or alignment on a report point.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentType
    {
        NoAlignment=0,
        InjectionAlignment=1,
        ReportPointAlignment=2
    }
}
