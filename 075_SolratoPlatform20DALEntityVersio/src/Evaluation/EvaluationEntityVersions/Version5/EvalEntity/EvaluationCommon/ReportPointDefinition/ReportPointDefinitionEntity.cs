/*
 * Describes a report point: its name, relative time and window, the injection type and relative
 * position it is placed by, and the name of another report point it refers to. It also carries
 * baseline, used and predefined flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    public class ReportPointDefinitionEntity
    {
        public string Name { get; set; }

        /// <summary>
        /// RelativeTime is a float and Window an int; no unit is fixed here.
        /// </summary>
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
