using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Report Point Key Entity. Handles all types of report point key
    /// </summary>
    public class ReportPointKeyEntity
    {
        /// <summary>
        /// Gets or sets injectionTypeAndIndexAndSubIndexEntity.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets reportPointType.
        /// </summary>
        public string ReportPointType { get; set; }

        /// <summary>
        /// Gets or sets namedSubInjection.
        /// </summary>
        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
    }
}
