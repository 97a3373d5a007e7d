using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing automatic channel normalization performed for a group   
    /// </summary>
    public class ChannelNormalizationEntity
    {
        /// <summary>
        /// Gets or sets a point entity for each point being normalized
        /// Note: This is points both from calibration curves and control samples
        /// </summary>
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
