/*
 * Stores the on/off rate view, which has a kinetics chart and an affinity chart, each with its own
 * settings, caption and data label source. SelectedColorByChoice picks a result column, of any
 * ResultColumnEntity subclass, to color by.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class OnOffRateEntity
    {
        public ChartSettingsEntity KineticsChartSettings { get; set; }
        public ChartCaptionEntity KineticsChartCaption { get; set; }
        public DataLabelsEntity KineticsDataLabels { get; set; }

        public ChartSettingsEntity AffinityChartSettings { get; set; }
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        public DataLabelsEntity AffinityDataLabels { get; set; }

        public ResultColumnEntity SelectedColorByChoice { get; set; }

    }
}
