/*
 * Wraps the list of channel normalization points; the list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ChannelNormalizationEntity
    {
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }
}
