/*
 * Alignment detail source: report point (0, the default) or injection (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentDetailType
    {
        ReportPointDetail,
        InjectionDetail,
    }
}
