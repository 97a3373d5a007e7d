/*
 * Describes where one plot axis takes its values: a source kind, plus the report point, response
 * type, column and combination that source selects. AxisSettingsEntity uses one of these for each
 * axis. Reference properties start null.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class AxisSettingEntity
    {
        public AxisSourceDal AxisSource { get; set; }

        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        public ResponseTypeDal SelectedResponseType { get; set; }

        public CurveSourceEntity SelectedColumn { get; set; }

        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
