/*
 * Groups the stored options of one concentration chart: axis and grid settings, caption choices
 * and the column used for data labels.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class ConcentrationChartEntity
    {
        public ChartSettingsEntity Settings { get; set; }

        public ChartCaptionEntity Caption { get; set; }

        /// <summary>
        /// Typed as the base CurveSourceEntity, so any subclass such as
        /// ConcentrationColumnSourceEntity fits here.
        /// </summary>
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
