using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Report Point Source Entity
    /// </summary>
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets reportPointKey.
        /// </summary>
        /// <value>The report point key entity.</value>
        public ReportPointKeyEntity ReportPointKey { get; set; }

        /// <summary>
        /// Gets or sets responseType.
        /// </summary>
        /// <value>The response type.</value>
        public ResponseTypeDal ResponseType { get; set; }
    }
}
