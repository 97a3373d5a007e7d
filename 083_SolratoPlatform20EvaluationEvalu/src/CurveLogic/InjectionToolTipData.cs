/*
 * Holds one tooltip entry: the injection type, a display name and an ordered list of name/value
 * items filled by AddDataItem and AddDataItemNoName. Two entries are equal when type, name and
 * every item match in the same order. The hash code uses only type and name, so it does not change
 * as items are added, and equal entries still share a hash.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class InjectionToolTipData
    {
        protected bool Equals(InjectionToolTipData other)
        {
            // SequenceEqual compares items pairwise with their own Equals, so the same items in a
            // different order are unequal.
            return AssignableInjectionType == other.AssignableInjectionType && string.Equals(InjectionName, other.InjectionName) && DataItems.SequenceEqual(other.DataItems);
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
            // The exact runtime type must match, so a derived instance never equals a base
            // instance with the same data.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InjectionToolTipData)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 spreads the enum value before the XOR. unchecked lets the
                // product wrap instead of throwing in checked builds.
                return ((int)AssignableInjectionType * 397) ^ (InjectionName != null ? InjectionName.GetHashCode() : 0);
            }
        }

        public static bool operator ==(InjectionToolTipData left, InjectionToolTipData right)
        {
            // This resolves to the static object.Equals, which handles null on either side before
            // calling the virtual Equals.
            return Equals(left, right);
        }

        public static bool operator !=(InjectionToolTipData left, InjectionToolTipData right)
        {
            return !Equals(left, right);
        }

        public InjectionToolTipData(AssignableInjectionType type, string injectionName)
        {
            AssignableInjectionType = type;
            InjectionName = injectionName;
            DataItems = new List<InjectionToolTipDataItem>();
        }

        public AssignableInjectionType AssignableInjectionType { get; }

        public string InjectionName { get; }
        /// <summary>
        /// The list is created empty in the constructor and exposed for reading. Items are appended
        /// in the order the tooltip provider adds them.
        /// </summary>
        public List<InjectionToolTipDataItem> DataItems { get; }

        public void AddDataItem(string name, string value)
        {
            DataItems.Add(new InjectionToolTipDataItem(name, value));
        }

        public void AddDataItemNoName(string value)
        {
            // A null name makes the item's HasName false, so the value stands on its own.
            DataItems.Add(new InjectionToolTipDataItem(null, value));
        }
    }
}
