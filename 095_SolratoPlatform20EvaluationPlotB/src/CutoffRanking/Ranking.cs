/*
 * Wraps a DAL ranking entity, passing Name and Value reads and writes straight through, so edits
 * change the entity itself; Id is read-only.
 */
using DalRanking = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.RankingCutOff.RankingEntity;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public class Ranking
    {
        private readonly DalRanking _entity;

        public int Id => _entity.Id;

        public string Name
        {
            get => _entity.Name;
            set => _entity.Name = value; 
        }

        public int Value
        {
            get => _entity.Value;
            set => _entity.Value = value; 
        }

        public Ranking(DalRanking entity)
        {
            _entity = entity;
        }

        public override string ToString()
        {
            // Formats the ranking as its name and value separated by a semicolon, for example
            // "Gold; 5".
            return $"{Name}; {Value}"; 
        }
    }
}
