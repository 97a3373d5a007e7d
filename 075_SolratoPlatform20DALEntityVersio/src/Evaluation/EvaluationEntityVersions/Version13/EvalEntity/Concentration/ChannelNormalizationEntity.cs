/*
 * Wraps a single list of channel normalization points, which stays null until assigned.
 */
using System.Collections.Generic;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
    public class ChannelNormalizationEntity
    {
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
