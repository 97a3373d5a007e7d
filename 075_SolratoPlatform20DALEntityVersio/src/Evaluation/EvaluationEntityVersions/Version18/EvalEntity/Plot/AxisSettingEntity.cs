using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class AxisSettingEntity
    {
        /// <summary>
        /// Which type of axis source is set.
        /// </summary>
        public AxisSourceDal AxisSource { get; set; }

        /// <summary>
        /// If ReportPoint is selected.
        /// </summary>
        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        /// <summary>
        /// Response type.
        /// </summary>
        public ResponseTypeDal SelectedResponseType { get; set; }

        /// <summary>
        /// Source of the yValue.
        /// </summary>
        public CurveSourceEntity SelectedColumn { get; set; }

        /// <summary>
        /// The combination order (used for displaying via Axis Setting dialog).
        /// </summary>
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
