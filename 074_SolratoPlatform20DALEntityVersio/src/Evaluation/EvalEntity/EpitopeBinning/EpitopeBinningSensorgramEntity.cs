/*
 * Sensorgram chart settings for epitope binning, together with a list of sensorgram groups that
 * each carry their own limits, integration positions and id.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramEntity
    {
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
