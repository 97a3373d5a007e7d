/*
 * Defines one report point by name, relative time, window and injection position, plus baseline,
 * used and predefined flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportPointDefinition {
    public class ReportPointDefinitionEntity {
        public string Name { get; set; }
        public float RelativeTime { get; set; }
        public int Window { get; set; }
        public bool Baseline { get; set; }
        public InjectionTypeDal InjectionType { get; set; }
        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
        public RelativePositionDal RelativePositionDal { get; set; }
        /// <summary>
        /// A plain string; nothing here links it to the Name of any other definition.
        /// </summary>
        public string RelativeReportPointName { get; set; }
        public bool IsUsed { get; set; }
        public bool IsPredefined { get; set; }
    }
}
