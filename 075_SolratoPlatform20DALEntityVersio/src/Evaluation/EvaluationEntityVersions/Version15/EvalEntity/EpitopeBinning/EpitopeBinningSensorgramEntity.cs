/*
 * Stores the sensorgram view of an epitope binning evaluation: the shared sensorgram chart
 * settings and an ordered list of per-group limits and integration positions; both start null.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramEntity
    {
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
