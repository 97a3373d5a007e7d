/*
 * Filter item key holding a boolean inside a CurveFilterSectionItemBooleanKeyEntity, together with
 * a flag marking injections that are missing. Equality compares both the value and that flag. The
 * hash uses only the value, so a missing-injection key and a plain false key share a hash but are
 * not equal. Sorting puts true before false, and text shows "Yes", "No" or the base class's
 * missing-injection string.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterSectionItemBooleanKey : CurveFilterSectionItemKey
    {
        public CurveFilterSectionItemBooleanKey(CurveFilterSectionItemBooleanKeyEntity entity) : base(entity)
        {
        }

        public CurveFilterSectionItemBooleanKey(bool key) : this(key, false)
        {
        }

        private CurveFilterSectionItemBooleanKey(bool key, bool isMissingInjection) : this(
            CurveFilterSectionItemBooleanKeyEntity.CreateCurveFilterSectionItemBooleanKeyEntity(key,
                isMissingInjection))
        {
        }

        /// <summary>
        /// The missing-injection key stores false as its value, so Value alone cannot tell it from
        /// a real "No". Check IsMissingInjection instead.
        /// </summary>
        public static CurveFilterSectionItemBooleanKey CreateMissingInjectionKey()
        {
            return new CurveFilterSectionItemBooleanKey(false, true);
        }

        /// <summary>
        /// The cast holds because each constructor hands the base only a
        /// CurveFilterSectionItemBooleanKeyEntity.
        /// </summary>
        private CurveFilterSectionItemBooleanKeyEntity BooleanEntity =>
            (CurveFilterSectionItemBooleanKeyEntity)Entity;

        public override bool IsMissingValue => false;

        public bool Value => BooleanEntity.Value;

        protected bool Equals(CurveFilterSectionItemBooleanKey other)
        {
            return other != null && Value == other.Value && IsMissingInjection == other.IsMissingInjection;
        }

        public override bool Equals(object obj)
        {
            return obj is CurveFilterSectionItemBooleanKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override int CompareTo(CurveFilterSectionItemKey other)
        {
            // The comparison is reversed to sort in descending order. For example, this = true and
            // other = false gives false.CompareTo(true) = -1, so true comes first. Keys of any
            // other type compare as equal (0).
            return other is not CurveFilterSectionItemBooleanKey castedOther ? 0 : castedOther.Value.CompareTo(Value);
        }

        public override string ToString()
        {
            return IsMissingInjection
                ? MissingInjectionDisplayString : Value
                    ? "Yes"
                    : "No";
        }
    }
}
