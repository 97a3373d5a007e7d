/*
 * Defines a report point: its name, its time relative to an injection type and position, its
 * window and baseline flag, an optional reference to another report point by name, and flags for
 * whether it is used and predefined.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ReportPointDefinition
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
