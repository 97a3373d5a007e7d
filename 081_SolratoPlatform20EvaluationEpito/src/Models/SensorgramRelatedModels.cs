/*
 * Groups the sensorgram chart settings, alignments and sensorgram models into one read-only
 * holder, so they can be passed around together. The constructor stores each of them once.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class SensorgramRelatedModels
    {
        public SensorgramChartSettingsModel ChartSettingsModel { get; }
        public EpitopeBinningAlignmentsModel AlignmentsModel { get;}
        public EpitopeBinningSensorgramModel SensorgramModel { get; }

        public SensorgramRelatedModels(SensorgramChartSettingsModel chartSettingsModel, EpitopeBinningAlignmentsModel alignmentsModel, EpitopeBinningSensorgramModel sensorgramModel)
        {
            ChartSettingsModel = chartSettingsModel;
            AlignmentsModel = alignmentsModel;
            SensorgramModel = sensorgramModel;
        }
    }
}
