/*
 * Represents one choice in the prediction model list: its name, its Guid and its description,
 * which is used as the tooltip. Equality and the hash use only the Guid, so two entries with the
 * same ID are equal even if their names differ.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public class PredictionModelSettingViewModel
    {
        public PredictionModelSettingViewModel(string name, Guid value, string description)
        {
            Name = name;
            Value = value;
            ToolTip = description;
        }

        public string Name { get; }

        public Guid Value { get; }

        public string ToolTip { get; }

        protected bool Equals(PredictionModelSettingViewModel other)
        {
            return Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime types must match, so derived instances never equal base instances.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PredictionModelSettingViewModel)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses Value, matching equality.
            return Value.GetHashCode();
        }
    }
}
