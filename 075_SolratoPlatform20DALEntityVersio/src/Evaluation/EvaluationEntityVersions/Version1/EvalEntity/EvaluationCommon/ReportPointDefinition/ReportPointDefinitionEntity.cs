/*
 * Defines a named report point by its relative time, window, baseline flag and injection type. It
 * also holds a relative position and the name of the report point it is placed against, which is
 * stored as text. Flags record whether the point is used and whether it is predefined.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ReportPointDefinition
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
