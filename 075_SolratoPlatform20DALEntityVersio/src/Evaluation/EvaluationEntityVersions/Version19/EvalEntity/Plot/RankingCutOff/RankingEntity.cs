/*
 * One ranking cut-off with an integer Id and Value and a Name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.RankingCutOff
{
    public class RankingEntity
    {
        public int Id { get; set; }
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
