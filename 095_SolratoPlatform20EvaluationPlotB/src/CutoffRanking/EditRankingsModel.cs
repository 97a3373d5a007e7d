/*
 * Stages edits to the rankings of a BoundariesSettings so that nothing is written to it until
 * SaveChanges. Existing rankings are wrapped as UpdatedRanking copies of their name and value,
 * added ones are NewRanking instances, and removed ones move to a separate list. SaveChanges
 * writes every remaining entry back, updating or adding it, and then asks each removed entry to
 * delete itself from the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public class EditRankingsModel
    {
        private readonly BoundariesSettings _model;
        private readonly List<EditableRanking> _removed = new List<EditableRanking>();

        public List<EditableRanking> Rankings { get; }

        public EditRankingsModel(BoundariesSettings model)
        {
            _model = model;
            Rankings = new List<EditableRanking>(from r in model.Rankings() select new UpdatedRanking(r));
        }

        public void AddNewRanking(NewRanking newRanking)
        {
            Rankings.Add(newRanking);
        }

        public void RemoveRanking(EditableRanking ranking)
        {
            Rankings.Remove(ranking);
            // A removed NewRanking also lands here, but its Remove does nothing, so it never
            // reaches the model.
            _removed.Add(ranking);
        }

        public void SaveChanges()
        {
            Rankings.ForEach(r => r.SaveChanges(_model));
            _removed.ForEach(r => r.Remove(_model));
        }

        public bool IsDataValid()
        {
            // Call this before SaveChanges, because ConvertValue throws ArgumentException for a
            // missing Value; an empty list counts as valid.
            return Rankings.All(r => r.Value.HasValue && !string.IsNullOrEmpty(r.Name));
        }
    }

    public abstract class EditableRanking
    {
        public string Name { get; set; }
        public int? Value { get; set; }

        public abstract void SaveChanges(BoundariesSettings model);

        protected int ConvertValue()
        {
            if (Value != null)
            {
                return Value.Value;
            }
            else
            {
                throw new ArgumentException("Value not given", nameof(Value));
            }
        }

        public abstract void Remove(BoundariesSettings model);
    }

    internal class UpdatedRanking : EditableRanking
    {
        private readonly Ranking _ranking;

        public UpdatedRanking(Ranking ranking)
        {
            Name = ranking.Name;
            // Name and value are copied, so edits stay off the underlying ranking until
            // SaveChanges writes them back.
            Value = ranking.Value;
            _ranking = ranking;
        }

        public override void SaveChanges(BoundariesSettings model)
        {
            _ranking.Name = Name;
            _ranking.Value = ConvertValue();
        }

        public override void Remove(BoundariesSettings model)
        {
            model.RemoveRanking(_ranking);
        }
    }

    public class NewRanking : EditableRanking
    {
        public override void SaveChanges(BoundariesSettings model)
        {
            model.AddRanking(Name, ConvertValue());
        }

        public override void Remove(BoundariesSettings model)
        {
            // NOP
        }
    }
}
