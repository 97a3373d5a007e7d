/*
 * Stores a plot's boundary settings: a mode, lists of BoundaryEntity and RankingEntity, and three
 * integer setting indices. The indices are plain ints with no range check here, so any value,
 * including negative ones, is kept as given.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.RankingCutOff;

    using System.Collections.Generic;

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
