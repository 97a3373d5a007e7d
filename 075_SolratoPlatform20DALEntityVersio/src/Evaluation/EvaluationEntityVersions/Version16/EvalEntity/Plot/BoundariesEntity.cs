/*
 * Holds a plot's boundary setup: a boundaries mode, a list of BoundaryEntity items, a list of
 * RankingEntity items (each an id, an integer value and a name) and three integer setting indexes.
 * With no constructor, both lists are null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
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
