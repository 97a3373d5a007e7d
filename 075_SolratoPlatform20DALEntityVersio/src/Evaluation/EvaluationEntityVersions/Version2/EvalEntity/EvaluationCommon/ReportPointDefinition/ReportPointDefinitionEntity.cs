using Enums = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ReportPointDefinition
{
    /// <summary>
    ///     This class defines a report point for a specific type of injection
    /// </summary>
    public class ReportPointDefinitionEntity
    {
        /// <summary>
        /// Gets or sets the name that identifies report point
        /// </summary>
        /// <value>The name of the report point.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the t relative.
        /// </summary>
        /// <value>The t relative.</value>
        public float RelativeTime { get; set; }

        /// <summary>
        /// Gets or sets the window.
        /// </summary>
        /// <value>The window.</value>
        public int Window { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="ReportPointDefinitionEntity" /> is baseline.
        /// </summary>
        /// <value>
        ///     <c>true</c> if baseline; otherwise, <c>false</c>.
        /// </value>
        public bool Baseline { get; set; }

        /// <summary>
        /// Gets or sets the type of the injection, for which this report point is defined
        /// </summary>
        /// <value>The type of the injection.</value>
        public Enums.InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets the relative position
        /// </summary>
        /// <value>The position of the Absolute or Relative window on the sensorgram.</value>
        public Enums.RelativePositionDal RelativePositionDal { get; set; }

        /// <summary>
        /// Gets or sets the name of the report point, to which this window is relative
        /// </summary>
        /// <value>
        /// The name of the relative report point.
        /// </value>
        public string RelativeReportPointName { get; set; }

        /// <summary>
        /// If the report point is part of report point preset
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// If the report point is defined in the report point definition list or
        /// it is used in any report point table
        /// </summary>
        public bool IsPredefined { get; set; }
    }
}
