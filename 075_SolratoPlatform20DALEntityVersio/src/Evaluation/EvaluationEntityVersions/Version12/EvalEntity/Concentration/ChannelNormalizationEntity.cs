/*
 * Wraps a list of channel normalization points, and the list stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class ChannelNormalizationEntity
    {
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
