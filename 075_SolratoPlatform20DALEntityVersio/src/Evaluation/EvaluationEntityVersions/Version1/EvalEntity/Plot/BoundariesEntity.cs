/*
 * Holds boundary settings for a plot: a mode, the list of boundaries, ranking definitions and
 * three index settings.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }

        public List<BoundaryEntity> Boundaries { get; set; }

        public List<RankingEntity> Rankings { get; set; }

        /// <summary>
        /// These three integer indexes are kept separately from the Boundaries list and default to
        /// zero.
        /// </summary>
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
