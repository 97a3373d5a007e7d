/*
 * Identifies a report point by the injection, index and sub-injection it belongs to, plus a report
 * point type that is held as a string rather than an enum.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointKeyEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string ReportPointType{ get; set; }
    }
}
