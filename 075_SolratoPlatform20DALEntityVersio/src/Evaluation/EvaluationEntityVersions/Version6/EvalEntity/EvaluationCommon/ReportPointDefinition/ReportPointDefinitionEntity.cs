/*
 * Defines one named report point by a relative time, a window, a baseline flag, an injection type
 * and a position relative to another report point named by RelativeReportPointName, plus used and
 * predefined flags.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ReportPointDefinition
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
