/*
 * Identifies a report point by the sub-injection it belongs to and a report point type given as a
 * string.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class ReportPointKeyEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        public string ReportPointType { get; set; }
    }
}
