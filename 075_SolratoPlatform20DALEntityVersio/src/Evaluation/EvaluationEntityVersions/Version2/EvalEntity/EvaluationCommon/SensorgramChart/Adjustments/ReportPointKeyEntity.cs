using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    /// <summary>
    ///     Report point key entity
    /// </summary>
    public class ReportPointKeyEntity
    {
        /// <summary>
        /// Gets or sets the key of the injection, including complement injection index
        /// </summary>
        /// <value>The key of the injection, including complement injection index</value>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets the type of the report point
        /// </summary>
        /// <value>The type of a report point, it can be predefined or manual</value>
        public string ReportPointType { get; set; }
    }
}
