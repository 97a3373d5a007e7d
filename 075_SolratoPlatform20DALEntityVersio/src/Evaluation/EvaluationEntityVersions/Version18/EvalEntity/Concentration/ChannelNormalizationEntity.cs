/*
 * Holds the list of points used for channel normalization, as one plain settable property with no
 * logic.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    public class ChannelNormalizationEntity
    {
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
