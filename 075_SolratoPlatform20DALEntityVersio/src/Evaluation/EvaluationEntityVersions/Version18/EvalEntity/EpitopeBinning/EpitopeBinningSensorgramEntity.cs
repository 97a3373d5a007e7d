/*
 * Combines the sensorgram chart settings with a list of sensorgram groups, each group carrying its
 * own limits and integration positions.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramEntity
    {
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
