/*
 * A plot's boundary set: a mode, a boundary list, ranking cut-offs and three integer setting
 * indexes. Neither list is created here, so both start null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }

        public List<BoundaryEntity> Boundaries { get; set; }

        public List<RankingCutOff.RankingEntity> Rankings { get; set; }

        public int SlopeSettingIndex { get; set; }

        public int SlowDissociationSettingIndex { get; set; }

        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
