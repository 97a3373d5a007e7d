/*
 * Alignment kinds with explicit numbers; NoAlignment is 0 and thus the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentType
    {
        NoAlignment = 0,
        InjectionAlignment = 1,
        ReportPointAlignment = 2
    }
}
