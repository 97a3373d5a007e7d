/*
 * Stores a plot's boundary configuration: a mode, a list of boundaries, a list of rankings and
 * three integer setting indices. The indices default to 0, and the lists stay null until they are
 * assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        #region Properties

        public BoundariesModeDal BoundariesMode { get; set; }

        public List<BoundaryEntity> Boundaries { get; set; }

        public List<RankingEntity> Rankings { get; set; }

        public int SlopeSettingIndex { get; set; }

        public int SlowDissociationSettingIndex { get; set; }

        public int RLargerThanRmaxSettingIndex { get; set; }

        #endregion Properties
    }
}
