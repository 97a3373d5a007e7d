/*
 * Groups the stored state of a concentration chart: its axis, grid and scale settings, its caption
 * options, and the curve source that supplies the data labels.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    public class ConcentrationChartEntity
    {
        public ChartSettingsEntity Settings{ get; set; }
        public ChartCaptionEntity Caption { get; set; }

        /// <summary>
        /// Typed as the base CurveSourceEntity, so a derived source such as
        /// ConcentrationColumnSourceEntity can be stored here.
        /// </summary>
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
