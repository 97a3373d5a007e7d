/*
 * Pairs the sensorgram chart settings of epitope binning with a list of sensorgram groups, each
 * holding its own limits and integration positions.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramEntity
    {
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
