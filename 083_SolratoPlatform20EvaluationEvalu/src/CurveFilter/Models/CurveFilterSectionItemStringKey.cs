/*
 * Wraps a string filter key from its entity and gives it value equality and ordering for curve
 * filter section items. A key is built from an entity, from a bare string, or as a
 * missing-injection key with a null value. Comparison leaves missing-injection cases to the base
 * class and orders the rest with NaturalSortComparer on the string values.
 */
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterSectionItemStringKey : CurveFilterSectionItemKey
    {
        public CurveFilterSectionItemStringKey(CurveFilterSectionItemStringKeyEntity entity) : base(entity)
        {
        }

        public CurveFilterSectionItemStringKey(string key) : this(new CurveFilterSectionItemStringKeyEntity(key))
        {
        }

        private CurveFilterSectionItemStringKey(string key, bool isMissingInjection) : this(CurveFilterSectionItemStringKeyEntity.CreateCurveFilterSectionItemStringKeyEntity(key, isMissingInjection))
        {
        }

        public static CurveFilterSectionItemStringKey CreateMissingInjectionKey()
        {
            return new CurveFilterSectionItemStringKey(null, isMissingInjection: true);
        }

        private CurveFilterSectionItemStringKeyEntity EnumEntity => (CurveFilterSectionItemStringKeyEntity)Entity;

        private string Value => EnumEntity.Value;

        /// <summary>
        /// Null and empty both count as missing, and both display as an empty string.
        /// </summary>
        public override bool IsMissingValue => string.IsNullOrEmpty(Value);

        protected bool Equals(CurveFilterSectionItemStringKey other)
        {
            if (other == null)
            {
                return false;
            }

            // string.Equals is ordinal here and tells null from empty, so two keys that both have
            // missing values can still be unequal.
            return string.Equals(Value, other.Value) && IsMissingInjection == other.IsMissingInjection;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((CurveFilterSectionItemStringKey)obj);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps keys that Equals treats as equal on the same hash code.
            return 0;
        }

        public override int CompareTo(CurveFilterSectionItemKey other)
        {
            // NOTE : this implementation expects that all comparisons are either with other CurveFilterSectionItemStringKeys
            // or with the MissingKey types.Casting to these types will fail with an InvalidCastException if this comparison contract is violated.
            if (IsAnyMissingInjection(other))
            {
                return CompareIsMissingInjection(other);
            }
            var otherConcentrationKey = (CurveFilterSectionItemStringKey)other;       

            // Either value may be null or empty here; how those order is left to
            // NaturalSortComparer.
            return NaturalSortComparer.Default.Compare(this.Value, otherConcentrationKey.Value);
        }

        public override string ToString()
        {
            if (this.IsMissingInjection)
            {
                return MissingInjectionDisplayString;
            }

            // Missing-injection keys return before this point, so a missing value alone gives an
            // empty string.
            return this.IsMissingValue ? String.Empty : this.Value;
        }
    }
}
