/*
 * Immutable name/value pair for one tooltip line. Equality compares both strings ordinally,
 * treating nulls as equal to each other. The hash combines the same two fields, so equal items
 * hash alike, and the == and != operators are null-safe through object.Equals.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class InjectionToolTipDataItem
    {
        protected bool Equals(InjectionToolTipDataItem other)
        {
            return string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InjectionToolTipDataItem)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null field contributes 0. The name's hash is scaled by 397 before the XOR so
                // that swapping name and value usually changes the result.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Value != null ? Value.GetHashCode() : 0);
            }
        }

        public static bool operator ==(InjectionToolTipDataItem left, InjectionToolTipDataItem right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(InjectionToolTipDataItem left, InjectionToolTipDataItem right)
        {
            return !Equals(left, right);
        }

        public InjectionToolTipDataItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }

        /// <summary>
        /// An empty name counts as no name, just like a null one from AddDataItemNoName.
        /// </summary>
        public bool HasName => !string.IsNullOrEmpty(Name);

    }
}
