/*
 * Defines one report point by name, float relative time and integer window. It adds a baseline
 * flag, an injection type, a position relative to the report point named in
 * RelativeReportPointName, and used and predefined flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    public class ReportPointDefinitionEntity
    {
        public string Name { get; set; }
        public float RelativeTime { get; set; }
        public int Window { get; set; }
        public bool Baseline { get; set; }
        public InjectionTypeDal InjectionType { get; set; }
        public RelativePositionDal RelativePositionDal { get; set; }
        public string RelativeReportPointName { get; set; }
        public bool IsUsed { get; set; }
        public bool IsPredefined { get; set; }
    }
}
