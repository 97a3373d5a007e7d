/*
 * Stored chart state for a concentration view: chart settings, caption, and the curve source
 * chosen for data labels. ConcentrationEntity holds three of these, one each for calibration,
 * control sample and sample charts.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ConcentrationChartEntity
    {
        public ChartSettingsEntity Settings { get; set; }

        public ChartCaptionEntity Caption { get; set; }

        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
