/*
 * Alignment detail kinds: ReportPointDetail 0, the default, and InjectionDetail 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentDetailType
    {
        ReportPointDetail,
        InjectionDetail
    }
}
