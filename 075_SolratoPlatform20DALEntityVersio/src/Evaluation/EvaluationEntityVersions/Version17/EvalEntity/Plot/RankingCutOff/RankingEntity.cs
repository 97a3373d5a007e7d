/*
 * One ranking level for plot boundaries, with an integer id, an integer value and a display name.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.RankingCutOff
{
    public class RankingEntity
    {
        public int Id { get; set; }
        public int Value { get; set; }
        public string Name { get; set; }
    }

}
