/*
 * Defines one report point by name, relative time, window size and injection type, optionally
 * placed relative to another report point named by string. It also carries flags for baseline, use
 * and predefined.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    public class ReportPointDefinitionEntity
    {
        public string Name { get; set; }
        public float RelativeTime { get; set; }
        public int Window { get; set; }
        public bool Baseline { get; set; }
        public InjectionTypeDal InjectionType { get; set; }
        public RelativePositionDal RelativePositionDal { get; set; }
        /// <summary>
        /// Refers to the other report point by name only, so renaming that point leaves this string
        /// unchanged.
        /// </summary>
        public string RelativeReportPointName { get; set; }
        public bool IsUsed { get; set; }
        public bool IsPredefined { get; set; }
    }
}
