/*
 * Groups the settings, caption and chosen data label source of one concentration chart.
 * ConcentrationEntity holds three of these: for the calibration, control sample and sample charts.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    public class ConcentrationChartEntity
    {
        public ChartSettingsEntity Settings { get; set; }
        public ChartCaptionEntity Caption { get; set; }
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
