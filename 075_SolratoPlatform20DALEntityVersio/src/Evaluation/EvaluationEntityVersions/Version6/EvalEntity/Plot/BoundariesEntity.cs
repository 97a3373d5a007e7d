/*
 * Holds the boundary mode, the boundary and ranking lists, and three integer setting indexes. The
 * lists start null and the indexes start at 0 until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.RankingCutOff;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }
        public List<BoundaryEntity> Boundaries { get; set; }
        public List<RankingEntity> Rankings { get; set; }
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
