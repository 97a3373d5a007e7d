/*
 * Defines a report point: its name, relative time and window, whether it is a baseline, the
 * injection type and relative position it is measured from, an optional other report point it is
 * relative to, and flags for whether it is used and whether it is predefined.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ReportPointDefinition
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
