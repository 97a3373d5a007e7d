using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    /// <summary>
    /// Report Point Definition Entity
    /// </summary>
    public class ReportPointDefinitionEntity
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets relativeTime.
        /// </summary>
        public float RelativeTime { get; set; }

        /// <summary>
        /// Gets or sets window.
        /// </summary>
        public int Window { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether baseline.
        /// </summary>
        public bool Baseline { get; set; }

        /// <summary>
        /// Gets or sets injectionType.
        /// </summary>
        public InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets namedSubInjection.
        /// </summary>
        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }

        /// <summary>
        /// Gets or sets relativePosition.
        /// </summary>
        public RelativePositionDal RelativePositionDal { get; set; }
        /// <summary>
        /// Gets or sets relativeReportPointName.
        /// </summary>
        public string RelativeReportPointName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether isUsed.
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether isPredefined.
        /// </summary>
        public bool IsPredefined { get; set; }
    }
}
