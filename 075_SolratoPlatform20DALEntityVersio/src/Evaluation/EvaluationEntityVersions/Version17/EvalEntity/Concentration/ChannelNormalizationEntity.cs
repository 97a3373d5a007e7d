using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the ChannelNormalization.
    /// </summary>
    public class ChannelNormalizationEntity
    {
        /// <summary>
        /// Gets or sets the ChannelNormalizationPoints of the ChannelNormalization.
        /// </summary>
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
