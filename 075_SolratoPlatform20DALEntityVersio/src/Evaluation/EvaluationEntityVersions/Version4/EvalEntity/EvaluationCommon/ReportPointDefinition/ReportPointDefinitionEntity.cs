/*
 * Settings for one report point: a name, a float relative time, an integer window, an injection
 * type, a relative position value with a second report point name, and baseline, used and
 * predefined flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ReportPointDefinition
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
