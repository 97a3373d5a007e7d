/*
 * Describes a ranking with an integer id, an integer value and a name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.RankingCutOff
{
    public class RankingEntity
    {
        public int Id { get; set; }

        public int Value { get; set; }

        public string Name { get; set; }
    }
}
