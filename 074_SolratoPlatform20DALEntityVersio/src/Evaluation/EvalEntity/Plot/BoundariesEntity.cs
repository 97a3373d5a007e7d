/*
 * Holds a plot's boundary mode together with its boundary and ranking lists, plus three int
 * setting indexes.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }

        public List<BoundaryEntity> Boundaries { get; set; }

        public List<RankingEntity> Rankings { get; set; }

        /// <summary>
        /// The three indexes start at 0. Nothing here keeps them inside the length of any list.
        /// </summary>
        public int SlopeSettingIndex { get; set; }

        public int SlowDissociationSettingIndex { get; set; }

        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
