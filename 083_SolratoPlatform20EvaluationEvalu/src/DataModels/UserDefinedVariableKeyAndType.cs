/*
 * The key of a user-defined variable paired with whether its value is numerical. Both parts are
 * compared by value, with ordinal string comparison, so ("x", true) and ("x", false) are distinct.
 * The exact type check makes subclass instances unequal to this class.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class UserDefinedVariableKeyAndType
    {
        public UserDefinedVariableKeyAndType(string key, bool isNumericalValue)
        {
            Key = key;
            IsNumericalValue = isNumericalValue;
        }

        public string Key { get; }
        public bool IsNumericalValue { get; }

        protected bool Equals(UserDefinedVariableKeyAndType other)
        {
            return string.Equals(Key, other.Key) && IsNumericalValue == other.IsNumericalValue;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((UserDefinedVariableKeyAndType) obj);
        }

        public override int GetHashCode()
        {
            // A null key hashes as 0 before the multiply by 397 and the XOR with the flag's hash.
            return ((Key != null ? Key.GetHashCode() : 0) * 397) ^ IsNumericalValue.GetHashCode();
        }
    }
}
