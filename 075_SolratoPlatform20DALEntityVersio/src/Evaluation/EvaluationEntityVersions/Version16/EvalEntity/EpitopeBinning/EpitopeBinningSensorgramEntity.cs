/*
 * Pairs the epitope binning sensorgram chart with its list of analysis range groups. Each group is
 * an EpitopeBinningSensorgramGroupEntity holding limits, integration positions and an id.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramEntity
    {
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
