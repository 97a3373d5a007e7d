/*
 * A ranking with an int Id, an int Value and a Name, all plain properties.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.RankingCutOff
{
    public class RankingEntity
    {
        public int Id { get; set; }

        public int Value { get; set; }

        public string Name { get; set; }
    }
}
