/*
 * Defines a report point: a name, a relative time with a relative position and the name of the
 * point it relates to, an integer window, an injection type, and flags for baseline, use and
 * predefined status.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    public class ReportPointDefinitionEntity
    {
        #region Properties

        public string Name { get; set; } 
        public float RelativeTime { get; set; } 
        public int Window { get; set; } 
        public bool Baseline { get; set; } 
        public InjectionTypeDal InjectionType { get; set; } 
        public RelativePositionDal RelativePositionDal { get; set; } 
        /// <summary>
        /// Refers to another definition by its Name string, so renaming that definition means
        /// updating this value as well.
        /// </summary>
        public string RelativeReportPointName { get; set; } 
        public bool IsUsed { get; set; }
        public bool IsPredefined { get; set; }

        #endregion
    }
}
