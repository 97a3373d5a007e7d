/*
 * Groups the boundary settings of a plot: a mode, a list of BoundaryEntity, a list of
 * RankingEntity and three integer setting indexes. The lists start null and the indexes start at
 * zero, since no constructor sets them.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.RankingCutOff;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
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
