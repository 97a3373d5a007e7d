/*
 * Defines a report point by its name, a float relative time, an integer window, a baseline flag
 * and an injection type. It also holds its position relative to another named report point, and
 * flags marking whether it is used and whether it is predefined.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportPointDefinition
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
        /// Refers to the other report point by a string name, not by an object reference, so the
        /// two are matched only by text.
        /// </summary>
        public string RelativeReportPointName { get; set; }
        public bool IsUsed { get; set;}        
        public bool IsPredefined { get; set; }
    }    
}
