/*
 * A ranking entry: an integer Id and Value plus a Name string, with no checks.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RankingCutOff
{
    public class RankingEntity
    {
        public int Id { get; set; }
        
        public int Value { get; set; }

        public string Name { get; set; }
    }
}
