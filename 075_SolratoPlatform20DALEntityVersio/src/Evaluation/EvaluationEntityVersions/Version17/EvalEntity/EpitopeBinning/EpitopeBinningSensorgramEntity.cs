using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents the entity for the epitope binning sensorgram chart.
    /// </summary>
    public class EpitopeBinningSensorgramEntity
    {
        /// <summary>
        /// Gets or sets the sensorgram chart entity.
        /// </summary>
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        /// <summary>
        /// Gets or sets the groups of the sensorgram chart.
        /// </summary>
        public List<EpitopeBinningSensorgramGroupEntity> Groups { get; set; }
    }
}
